using UnityEngine;
using DG.Tweening;

/// <summary>
/// Skip button after a failed dive: it stays for skipDuration while its bar runs down, and a touch
/// plays a rewarded video that, once watched, levels up.
/// </summary>
public class On_SkipLevel : MonoBehaviour
{
	[HideInInspector] public float skipDuration;
	GM GM;

	void OnEnable()
	{
		GM = GameObject.FindGameObjectWithTag("GM").GetComponent<GM>();
		GM.skipLevelProgress.localScale = Vector3.one;
		GM.skipLevelProgress.DOScaleX(0, skipDuration).SetEase(Ease.Linear).OnComplete(() =>
		{
			gameObject.SetActive(false);
		});
	}

	public void OnTouch()
	{
		GM.skipLevelProgress.DOKill();
		gameObject.SetActive(false);
		VoodooSauce.ShowRewardedVideo((bool _isWatched) =>
		{
			if(_isWatched)
			{
				GM.LevelUpOnRewardVideoFinished();
			}
		});
	}
}
