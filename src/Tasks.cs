/// <summary>
/// One goal of a stage: what is measured and the value to reach.
/// </summary>
[System.Serializable]
public class Tasks
{
    public string taskName;
    public float taskTargetValue;
}
