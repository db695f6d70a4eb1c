using UnityEngine;

/// <summary>
/// The A/B variants, switched on in the scene on the object tagged "abtests".
/// </summary>
public class ABTests : MonoBehaviour
{
    public bool AB_noOvershoot;
    public bool AB_firstDuckDepth;
    public bool AB_addShop;
    public bool AB_bullsEye;
    public bool AB_extraMoveUnderwater;
    public bool AB_rewardingAnimationScore;
    public bool AB_changeDiverColorOnWin;
    public bool AB_particlesOnFinish;
    public bool AB_skipDuration;
    public bool AB_replayTutorial;
    public bool AB_stopRedRings;
}
