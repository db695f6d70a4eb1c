// Stand-in for the publisher SDK VoodooSauce (ads, consent, purchases, cross promotion, analytics):
// calls are logged. Nothing is bought here: IsPremium answers false unless a test sets it.
using System;
using UnityEngine;

public static class VoodooSauce
{
    static bool premium;

    // For tests only: what the store would answer for a buyer.
    public static void SetPremiumForTest(bool value) => premium = value;

    public static bool IsPremium() => premium;
    public static void OnGameStarted() => Engine.Log("VoodooSauce.OnGameStarted");
    public static void OnGameFinished(float score) => Engine.Log("VoodooSauce.OnGameFinished " + score);
    public static void ShowCrossPromo() => Engine.Log("VoodooSauce.ShowCrossPromo");
    public static void HideCrossPromo() => Engine.Log("VoodooSauce.HideCrossPromo");
    public static void ShowGDPRSettings() => Engine.Log("VoodooSauce.ShowGDPRSettings");
    public static void RestorePurchases() => Engine.Log("VoodooSauce.RestorePurchases");
    public static void RequestGdprApplicability(Action<bool> callback) => callback(true);
    public static bool IsRewardedVideoAvailable() => true;

    public static void ShowRewardedVideo(Action<bool> onComplete)
    {
        Engine.Log("VoodooSauce.ShowRewardedVideo");
        onComplete(true);
    }
}
