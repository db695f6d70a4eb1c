// Stand-in for the iOSHapticFeedback plug-in: there is no haptic engine here.
using UnityEngine;

public class iOSHapticFeedback
{
    public enum iOSFeedbackType { ImpactLight, ImpactMedium, ImpactHeavy }

    public static iOSHapticFeedback Instance { get; } = new iOSHapticFeedback();

    public bool IsSupported() => false;

    public void Trigger(iOSFeedbackType feedbackType) => Engine.Log("haptic: " + feedbackType);
}
