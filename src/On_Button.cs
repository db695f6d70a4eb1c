/*
 * Multi-purpose menu button whose inspector flags pick its role; Start and touch test the flags in
 * the same order, so only the first set flag acts. The sound and vibration toggles keep their
 * state in saved bools, copy it into fields on the GM object and into the audio mutes, and swap
 * the icon sprite. The policy and restore actions run at most once per enable, through the
 * isClicked latch that OnEnable resets.
 */
using UnityEngine;
using UnityEngine.UI;
using BayatGames.SaveGameFree;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class On_Button : MonoBehaviour
{
	public bool isRate, isShare, isFB, isSound, isVibrate, isCredits, isPolicy;
	public Image sound;
	public Sprite soundOn, soundOff;
	public Image vibrate;
	public Sprite vibrateOn, vibrateOff;
	public bool isNoAds, isRestoreIAP;
	WaitForSecondsRealtime wait_1;
	/// <summary>
	/// isClicked latches the one-shot actions until the next OnEnable, and isPolicyApplicable
	/// starts true and is cleared only by the applicability callback.
	/// </summary>
	bool isClicked, isPolicyApplicable = true;
 
	void Start()
	{
		if(isSound)
		{
			// Only the saved off state changes anything at startup: every GM audio source is muted
			// and the icon is swapped.
			if(!SaveGame.Load<bool>("sound_on"))
			{
				foreach(AudioSource audio in GameObject.FindGameObjectWithTag("GM").GetComponent<GM>().allAudios)
				{
					audio.mute = true;
				}
				sound.sprite = soundOff;
			}
		}
		else if(isVibrate)
		{
			if(!SaveGame.Load<bool>("vibrate_on"))
			{
				vibrate.sprite = vibrateOff;
			}
		}
		else if(isPolicy)
		{
			// The answer comes in a callback; if it is false the button hides, and the cleared
			// flag keeps OnEnable from showing it again.
			VoodooSauce.RequestGdprApplicability((bool isApplicable) => {
				if(isApplicable == false)
				{
					gameObject.SetActive(false);
					isPolicyApplicable = false;
				}
			});
		}
	}
	void OnEnable()
	{
		isClicked = false;
		if(isPolicy && isPolicyApplicable == false)
		{
			gameObject.SetActive(false);
				return;
		}
		if (isRestoreIAP == true)
		{
			// For premium users the restore button is latched, and its image and its first child's
			// image fade to 0.15 alpha at once (duration 0).
			if (VoodooSauce.IsPremium())
			{
				isClicked = true;
				GetComponent<Image>().DOFade(.15f, 0f);
				transform.GetChild(0).GetComponent<Image>().DOFade(.15f, 0f);
			}
		}
	}

	public void touch()
	{
		if(isRate)
		{
			SaveGame.Save<bool>("rated_already", true);
			Application.OpenURL("http://play.google.com/store/apps/details?id=com.welraria.purplediver");
		}
		else if(isShare)
		{
			NativeShare.Share("PURPLE DIVER game: http://play.google.com/store/apps/details?id=com.welraria.purplediver", null, null, "", "text/html", false, "Select sharing app");
		}
		else if(isFB)
		{
			Application.OpenURL("https://facebook.com/WelraRia");
		}
		else if(isSound)
		{
			// Flips the saved value and keeps the sprite, GM.soundIsOn and each source's mute in
			// step.
			if(SaveGame.Load<bool>("sound_on"))
			{
				sound.sprite = soundOff;
				SaveGame.Save<bool>("sound_on", false);
				GameObject.FindGameObjectWithTag("GM").GetComponent<GM>().soundIsOn = false;
				foreach(AudioSource audio in GameObject.FindGameObjectWithTag("GM").GetComponent<GM>().allAudios)
				{
					audio.mute = true;
				}
			}
			else
			{
				sound.sprite = soundOn;
				SaveGame.Save<bool>("sound_on", true);
				GameObject.FindGameObjectWithTag("GM").GetComponent<GM>().soundIsOn = true;
				foreach(AudioSource audio in GameObject.FindGameObjectWithTag("GM").GetComponent<GM>().allAudios)
				{
					audio.mute = false;
				}
			}
		}
		else if(isVibrate)
		{
			if(SaveGame.Load<bool>("vibrate_on"))
			{
				vibrate.sprite = vibrateOff;
				SaveGame.Save<bool>("vibrate_on", false);
				GameObject.FindGameObjectWithTag("GM").GetComponent<GM>().vibrateIsOn = false;
			}
			else
			{
				vibrate.sprite = vibrateOn;
				SaveGame.Save<bool>("vibrate_on", true);
				GameObject.FindGameObjectWithTag("GM").GetComponent<GM>().vibrateIsOn = true;
			}
		}
		else if(isCredits)
		{
			SceneManager.LoadScene("sCredits");
		}
		else if(isPolicy)
		{
			// Once pressed, further presses do nothing until OnEnable clears the latch.
			if(isClicked == false)
			{
				VoodooSauce.ShowGDPRSettings();
				isClicked = true;
			}
		}
		else if (isRestoreIAP == true)
		{
			if (isClicked == false)
			{
				VoodooSauce.RestorePurchases();
				isClicked = true;
			}
		}
	}
}
