using UnityEngine;
using TMPro;
using BayatGames.SaveGameFree;
using DG.Tweening;

/// <summary>
/// Shop version of flip select: stays in the scene and animates the score instead of reloading.
/// </summary>
public class On_ShopSelectFlip : MonoBehaviour
{
	public int flipIndex, price, levelUnlock;
	public GameObject priceText, unlockText, checkmark;
	public GM_Shop GM;

	bool isBought, isSelected;
	void Start()
	{
		isBought = SaveGame.Load<bool>("flip_"+flipIndex+"_bought");
		isSelected = GM.flipIndex == flipIndex;

		if(isSelected == true || isBought == true)
		{
			priceText.SetActive(false);
			unlockText.SetActive(false);
			if(isSelected == true)
			{
				checkmark.SetActive(true);
			}
		}
	}

	public void OnTouch()
	{
		// A bought flip can always be selected; a new one needs the unlock level and enough
		// points. The saved score is the one to pay from: the shown one may still be counting down.
		int score = SaveGame.Load<int>("score");
		if((GM.maxLevel >= levelUnlock && score >= price) || isBought == true)
		{
			if(GM.flipIndex != flipIndex)
			{
				priceText.SetActive(false);
				unlockText.SetActive(false);
				checkmark.SetActive(true);

				GM.SetFlipCheckmark(flipIndex);
				GM.flipIndex = flipIndex;

				SaveGame.Save<int>("flip", flipIndex);//save the flip picker
				if(isBought == false)
				{
					// The save gets the final score at once, e.g. 5000 − 1200 = 3800, while the
					// tween counts the display down over 0.75 s.
					int scoreLeft = score - price;
					SaveGame.Save<int>("score", scoreLeft);
					SaveGame.Save<bool>("flip_"+flipIndex+"_bought", true);
					isBought = true;
					DOTween.To(()=> GM.scoreTotal, x=> GM.scoreTotal = x, scoreLeft, .75f).OnUpdate(()=>{GM.scoreText.text = "" + GM.scoreTotal;});
				}
				// Makes the start screen show on the next load of the main scene.
				SaveGame.Save<bool>("show_start_screen", true);
			}
		}
	}
}
