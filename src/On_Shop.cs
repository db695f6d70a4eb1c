/*
 * Loads the shop scene sShop on touch.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class On_Shop : MonoBehaviour
{
	public void OnTouch()
	{
		SceneManager.LoadScene("sShop");
	}
}
