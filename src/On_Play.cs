/*
 * Calls StartGame(0.75) on the GM component of the object tagged GM.
 */
using UnityEngine;

public class On_Play : MonoBehaviour
{
    public void OnTouch()
    {
        GameObject.FindGameObjectWithTag("GM").GetComponent<GM>().StartGame(.75f);
    }
}
