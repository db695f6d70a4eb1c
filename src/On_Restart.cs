/*
 * Calls ShowInterstitial on the MyAds component of the tagged object, then reloads scene s0.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class On_Restart : MonoBehaviour
{
	public void touch()
	{
        GameObject.FindGameObjectWithTag("MyAds").GetComponent<MyAds>().ShowInterstitial();//show Ad on restart
        SceneManager.LoadScene("s0");
	}
}
