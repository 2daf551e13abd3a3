/*
 * Plays the named movie full screen with full controls on Show, ignoring calls made within half a
 * second of Start.
 */
using UnityEngine;
using System.Collections;

public class LinkToVideo : MonoBehaviour {

	public string MovieToPlay;
	private bool isLocked = true;

	private void Start() {
		StartCoroutine(Unlock());
	}
	private IEnumerator Unlock(){
		yield return new WaitForSeconds(0.5f);
		Debug.Log("NOW UNLOCKED INFO");
		isLocked = false;
	}
	public void Show () {

		// Calls made before Unlock clears the flag are dropped, not queued.
		if (!isLocked) {
			Handheld.PlayFullScreenMovie (MovieToPlay, Color.black, FullScreenMovieControlMode.Full);
		}
	}

}
