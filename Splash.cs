/*
 * Waits SplashTime seconds from Start, then marks the splash as shown in StateController and
 * raises SplashCompleteEvent if anyone subscribed.
 */
using UnityEngine;
using System.Collections;

public class Splash : MonoBehaviour
{
	public delegate void SplashCompleteHandler ();
	public static event SplashCompleteHandler SplashCompleteEvent;

	public float SplashTime = 2.0f;

	IEnumerator Start()
	{
		yield return new WaitForSeconds(SplashTime);
		StateController.HasShownSplash = true;
		if (SplashCompleteEvent != null)
		{
			SplashCompleteEvent();
		}
	}
}
