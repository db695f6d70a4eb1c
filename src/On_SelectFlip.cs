/*
 * Flip choice in the main scene: a flip that is bought, or unlocked and affordable, becomes the
 * saved selection. It is paid for only once, and then the scene reloads to the start screen.
 */
using UnityEngine;
using TMPro;
using BayatGames.SaveGameFree;

public class On_SelectFlip : MonoBehaviour
{
	public int flipIndex, price, levelUnlock;
	public GameObject priceText, unlockText, checkmark;
	public GM GM;

	bool isBought, isSelected;
	void Start()
	{
		isBought = SaveGame.Load<bool>("flip_"+flipIndex+"_bought");
		isSelected = GM.flipIndex == flipIndex;

		// A selected or bought flip hides its price and unlock labels; only the selected one shows
		// its checkmark.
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
		// A flip needs both the unlock level and enough score unless it is already bought; for
		// example, with price 500 and scoreTotal 700 the saved score becomes 200.
		if((GM.maxLevel >= levelUnlock && GM.scoreTotal >= price) || isBought == true)
		{
			if(isSelected == false)
			{
				priceText.SetActive(false);
				unlockText.SetActive(false);
				checkmark.SetActive(true);

				GM.SetFlipCheckmark(flipIndex);

				SaveGame.Save<int>("flip", flipIndex);//save the flip picker
				if(isBought == false)
				{
					SaveGame.Save<int>("score", GM.scoreTotal - price);
					SaveGame.Save<bool>("flip_"+flipIndex+"_bought", true);
				}
				SaveGame.Save<bool>("show_start_screen", true);
				UnityEngine.SceneManagement.SceneManager.LoadScene("s0");
			}
		}
	}
}
