using UnityEngine;

/// <summary>
/// A pool of the scene. Level 6 reads its five goal sets, one per sub-level, from pool4's.
/// </summary>
public class Pool : MonoBehaviour
{
    public Tasks[] tasks1;
    public Tasks[] tasks2;
    public Tasks[] tasks3;
    public Tasks[] tasks4;
    public Tasks[] tasks5;
}
