/*
 * Swatch button that shows the diver's body or suite colour, and on touch opens the shop's colour
 * picker with flags saying which part to change.
 */
using UnityEngine;
using UnityEngine.UI;

public class On_ShopChangeColor : MonoBehaviour
{
	public GM_Shop shop_cs;
	public Image img;
	public bool isBodyColor, isSuiteColor;

	void Start()
	{
		if(isBodyColor == true)
		{
			img.color = shop_cs.diver.color;
		}
		else if(isSuiteColor == true)
		{
			img.color = shop_cs.diverSuite.color;
		}
	}

	public void OnTouch()
	{
		shop_cs.changeDiverBodyColor = isBodyColor;
		shop_cs.changeDiverSuiteColor = isSuiteColor;

		shop_cs.ShowColorPicker();
	}
}
