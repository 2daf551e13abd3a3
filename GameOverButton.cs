/*
 * Loads the scene named by SceneName whenever ButtonPres is called.
 */
using UnityEngine;

public class GameOverButton : MonoBehaviour
{
	public string SceneName;

	internal void ButtonPres()
	{
		Application.LoadLevel(SceneName);
	}
}
