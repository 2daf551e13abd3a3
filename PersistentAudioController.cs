using UnityEngine;

/// <summary>
/// Plays the worlds' music for the whole run, through its own AudioSource.
/// </summary>
public class PersistentAudioController : MonoBehaviour
{
	public delegate void UICompletionHandler (GameEnum.UIEventEnum uiEvent);
	public static event UICompletionHandler UICompletionEvent;

	private static PersistentAudioController instance;

	public float FadeTime = 1.0f;
	private AudioSource myAudioSource;
	private AudioClip nextClip;
	private float fadeTimer;
	private bool isFading = false;

	public static PersistentAudioController Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject go = new GameObject("PersistentAudioController");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<PersistentAudioController>();
				instance.myAudioSource = go.AddComponent<AudioSource>();
			}
			return instance;
		}
	}

	internal void StartSequencerMusic(SequencerLevelCluster cluster)
	{
		play(cluster.ClusterMusic);
	}

	/// <summary>
	/// Fades out over the first half of FadeTime, in with the cluster's music over the second,
	/// then raises UICompletionEvent.
	/// </summary>
	internal void SwapAudioCluster(SequencerLevelCluster cluster)
	{
		nextClip = cluster.ClusterMusic;
		fadeTimer = 0;
		isFading = true;
	}

	internal void PlayButtonPressed()
	{
		if (myAudioSource.isPlaying)
		{
			myAudioSource.Stop();
		}
		else
		{
			myAudioSource.Play();
		}
	}

	internal void PopulateSequencerFromOutsideAndPlay()
	{
		// The source still holds the music of the last world started.
		play(myAudioSource.clip);
	}

	private void play(AudioClip clip)
	{
		myAudioSource.clip = clip;
		myAudioSource.volume = 1;
		myAudioSource.Play();
	}

	void Update()
	{
		if (isFading)
		{
			float half = FadeTime / 2;
			fadeTimer += Time.deltaTime;
			if (fadeTimer >= half && nextClip != null)
			{
				play(nextClip);
				nextClip = null;
			}
			myAudioSource.volume = Mathf.Min(1, Mathf.Abs(fadeTimer - half) / half);
			if (fadeTimer >= FadeTime)
			{
				isFading = false;
				if (UICompletionEvent != null)
				{
					UICompletionEvent(GameEnum.UIEventEnum.AudioSwapComplete);
				}
			}
		}
	}
}
