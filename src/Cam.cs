using UnityEngine;

/// <summary>
/// Follows the diver at the offset (deltaX, deltaY, deltaZ), looking at it while lookAt is set.
/// </summary>
public class Cam : MonoBehaviour
{
    [HideInInspector] public bool lookAt = true;
    public float deltaX, deltaY, deltaZ;
    public GameObject underwaterLook;
    Transform diver;
    bool follow = true;

    void Start()
    {
        diver = GameObject.FindGameObjectWithTag("GM").GetComponent<GM>().diver_cs.transform;
    }

    void LateUpdate()
    {
        if (!follow) return;
        transform.position = diver.position + new Vector3(deltaX, deltaY, deltaZ);
        if (lookAt) transform.LookAt(diver);
    }

    public void Underwater()
    {
        underwaterLook.SetActive(true);
    }

    /// <summary>
    /// The diver broke apart underwater, so there is nothing left to follow.
    /// </summary>
    public void OnDestroyInWater()
    {
        follow = false;
    }
}
