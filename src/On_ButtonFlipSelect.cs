/*
 * Saves the show-start-screen flag as true, then reloads scene s0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using BayatGames.SaveGameFree;

public class On_ButtonFlipSelect : MonoBehaviour
{
	public void OnTouch()
	{
		SaveGame.Save<bool>("show_start_screen", true);
		SceneManager.LoadScene("s0");
	}
}
