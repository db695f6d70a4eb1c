/*
 * Expandable settings menu: a press grows the background panel and shows the buttons one by one,
 * and the next press reverses this. expand holds the next action and is flipped as soon as a
 * coroutine starts. animationFinished makes a new coroutine wait until the running size tween
 * completes, and the settings button stays disabled during that tween.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class On_Settings : MonoBehaviour
{
	public GameObject[] buttons;
	public RectTransform bg;
	public Button settingsButton;
	public Image settingsImg;
	public Sprite expandSprite, collapseSprite;
	GameObject[] obj;
	bool animationFinished = true, expand = true;
	void Start()
	{
	}
	public void OnTouch()
	{
		if(expand == true)
		{
			// The first time the menu opens, siblings 4 to 6 get a CanvasGroup with alpha 0 that
			// blocks no raycasts, so they are hidden and clicks pass through them.
			for(int i=4; i<7; i++)
			{
				if(transform.parent.GetChild(i).GetComponent<CanvasGroup>() == null)
				{
					transform.parent.GetChild(i).gameObject.AddComponent<CanvasGroup>();
					transform.parent.GetChild(i).GetComponent<CanvasGroup>().alpha = 0;
					transform.parent.GetChild(i).GetComponent<CanvasGroup>().blocksRaycasts = false;
				}
			}
			StartCoroutine(Expand());
		}
		else
		{
			StartCoroutine(Collapse());
		}
	}

	IEnumerator Expand ()
	{
		expand = !expand;
		while(animationFinished == false)
		{
			yield return null;
		}
		animationFinished = false;
		settingsButton.enabled = false;
		settingsImg.sprite = collapseSprite;
		bg.DOSizeDelta(new Vector2(100,600), .5f).SetUpdate(true).OnComplete(OnExpandFinished);
		for(int i=0; i<buttons.Length; i++)
		{
			// Spreads the reveal over the same half second as the size tween: with 4 buttons each
			// wait is 0.125 s, on real time so it also works while paused.
			yield return new WaitForSecondsRealtime(.5f/buttons.Length);
			buttons[i].SetActive(true);
		}
	}
	public IEnumerator Collapse ()
	{
		// A call while the menu is already collapsed does nothing.
		if(expand == true)
		{
			yield break;
		}
		expand = !expand;
		while(animationFinished == false)
		{
			yield return null;
		}
		animationFinished = false;
		settingsButton.enabled = false;
		settingsImg.sprite = expandSprite;
		bg.DOSizeDelta(new Vector2(100,100), .5f).SetUpdate(true).OnComplete(OnCollapseFinished);
		for(int i=buttons.Length-1; i>=0; i--)
		{
			buttons[i].SetActive(false);
			yield return new WaitForSecondsRealtime(.5f/buttons.Length);
		}
	}
	public void Test()
	{
		obj = GameObject.FindObjectsOfType(typeof(GameObject)) as GameObject[];
		foreach(GameObject ob in obj)
		{
			if(ob.GetComponent<Image>())
			{
				Debug.LogError(ob.name);
			}
		}
	}
	void OnExpandFinished()
	{
		animationFinished = true;
		settingsButton.enabled = true;
	}
	void OnCollapseFinished()
	{
		animationFinished = true;
		settingsButton.enabled = true;
	}
}
