/*
 * Pauses by setting the time scale to 0, opens the pause panel with its first child hidden, and
 * hides this button.
 */
using UnityEngine;

public class On_Pause : MonoBehaviour
{
	public RectTransform pause;
    public void OnTouch()
    {
        Time.timeScale = 0;
        pause.gameObject.SetActive(true);
		pause.GetChild(0).gameObject.SetActive(false);
		gameObject.SetActive(false);
    }
}
