using UnityEngine;

/// <summary>
/// Interstitial ads are shown by the phone's activity, asked for the same way GM and Diver do.
/// </summary>
public class MyAds : MonoBehaviour
{
    AndroidJavaClass jc;
    AndroidJavaObject jo;

    void Awake()
    {
        jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
    }

    public void ShowInterstitial()
    {
        jo.Call("showInters");
    }
}
