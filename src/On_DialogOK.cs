/*
 * Reloads scene s0 without touching any saved flag.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class On_DialogOK : MonoBehaviour
{
	public void OnTouch()
	{
		SceneManager.LoadScene("s0");
	}
}
