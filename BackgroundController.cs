using UnityEngine;

/// <summary>
/// Scrolls the game's background along x at ScrollSpeed units a second until paused.
/// </summary>
public class BackgroundController : MonoBehaviour
{
	public float ScrollSpeed = 1.0f;
	private bool isPaused = false;

	void Update()
	{
		if (!isPaused)
		{
			Vector3 pos = transform.position;
			pos.x -= ScrollSpeed * Time.deltaTime;
			transform.position = pos;
		}
	}

	internal void Pause(bool value)
	{
		isPaused = value;
	}
}
