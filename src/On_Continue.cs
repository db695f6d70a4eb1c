/*
 * Resumes from pause: slides the no-ads and settings panels to y -400, shows the pause button
 * again, calls GM.CollapseSettings and sets the time scale back to 1.
 */
using UnityEngine;
using TMPro;
using BayatGames.SaveGameFree;
using DG.Tweening;

public class On_Continue : MonoBehaviour
{
	public GM GM;
	public RectTransform pause, pauseButton;
	public RectTransform settings, noAds;
	void OnEnable()
	{
		// SetUpdate(true) runs these tweens on unscaled time, so they still animate while the time
		// scale is 0.
		noAds.DOAnchorPosY(219f, 0.5f).SetUpdate(true);
		settings.DOAnchorPosY(394f, 0.5f).SetUpdate(true);
	}
    public void OnTouch()
    {
		noAds.DOAnchorPosY(-400f, 0.5f).SetUpdate(true);
		settings.DOAnchorPosY(-400f, 0.5f).SetUpdate(true);
		pauseButton.gameObject.SetActive(true);
		GM.CollapseSettings();
        Time.timeScale = 1;
        pause.gameObject.SetActive(false);
    }
}
