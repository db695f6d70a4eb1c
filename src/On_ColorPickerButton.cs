/*
 * Ok or close button of the shop's colour picker: close puts the diver's current colours back on
 * the preview images, and ok copies the preview colours onto the diver and calls
 * ChangeScore(-10000).
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class On_ColorPickerButton : MonoBehaviour
{
	public GM_Shop shop_cs;
	public bool isOk, isClose;
	public Image img;
	void Start()
	{
		shop_cs = GameObject.Find("GM_Shop").GetComponent<GM_Shop>();
		// Below the 10000 price the ok button fades to 0.15 alpha over one second; OnTouch checks
		// the total again.
		if(isOk == true && shop_cs.scoreTotal < 10000)
		{
			img.DOFade(.15f, 1f);
		}
	}
	public void OnTouch()
	{
		if(isClose == true)
		{
			shop_cs.diverBodyShop.color = shop_cs.diver.color;
			shop_cs.changeBody_img.color = shop_cs.diver.color;
			shop_cs.diverSuiteShop.color = shop_cs.diverSuite.color;
			shop_cs.changeSuite_img.color = shop_cs.diverSuite.color;
			shop_cs.HideColorPicker();
		}
		else if(isOk == true)
		{
			if(shop_cs.scoreTotal >= 10000)
			{
				shop_cs.diver.color = shop_cs.diverBodyShop.color;
				shop_cs.diverSuite.color = shop_cs.diverSuiteShop.color;
				shop_cs.HideColorPicker();

				shop_cs.ChangeScore(-10000);
			}
		}
	}
}
