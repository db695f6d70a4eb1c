/*
 * Clears the tutorial-shown flag, resets sublevel to 1 and turns off the start screen, then
 * reloads s0 with those saved values.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using BayatGames.SaveGameFree;

public class On_ReplayTutorial : MonoBehaviour
{
	public void OnTouch()
	{
		SaveGame.Save<bool>("tutorial_is_shown", false);
        SaveGame.Save<int>("sublevel", 1);
		SaveGame.Save<bool>("show_start_screen", false);
		
		SceneManager.LoadScene("s0");
	}
}
