/*
 * Holds the monkey's audio clips, set in the inspector. The getters pick a uniformly random clip
 * from each array or return the single zap and skate-loop clips.
 */
using UnityEngine;

[System.Serializable]
public class MonkeySounds 
{
	public AudioClip[] LandingSounds;
	public AudioClip[] JumpSounds;
	public AudioClip SkateLoopSound;

	public AudioClip[] SkateDownSounds;
	public AudioClip[] SkateUpSounds;

	public AudioClip[] FootstepSounds;
	public AudioClip ZapSound;

	//------------------
	// Random Getters
	//------------------

	AudioClip getRandom(AudioClip[] soundArray)
	{
		// The int overload of Random.Range excludes its upper bound, so the index runs from 0 to
		// Length-1. An empty array gives index 0 and throws.
		int randomInt = Random.Range (0, soundArray.Length);
		
		return soundArray[randomInt];
	}

	internal AudioClip GetRandomWalk()
	{
		return getRandom( FootstepSounds );
	}

	internal AudioClip GetRandomLand()
	{
		return getRandom( LandingSounds );
	}

	internal AudioClip GetRandomJump()
	{
		return getRandom( JumpSounds );
	}

	/// <summary>
	/// This draws from the same FootstepSounds array as GetRandomWalk.
	/// </summary>
	internal AudioClip GetRandomFootStep()
	{
		return getRandom( FootstepSounds );
	}

	internal AudioClip GetZap()
	{
		return ZapSound;
	}

	internal AudioClip GetRandomSkateUp()
	{
		return getRandom( SkateUpSounds );
	}

	internal AudioClip GetRandomSkateDown()
	{
		return getRandom( SkateDownSounds );
	}

	internal AudioClip GetSkateLoop()
	{
		return SkateLoopSound;
	}

}
