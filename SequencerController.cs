/*
 * Drives the sequencer menu: button presses toggle between play and sequencer mode or step through
 * level clusters. Every panel move goes through activateNewPanel, which chooses how the music
 * changes, animates the panel in, saves the cluster to prefs and raises WorldChangeEvent. Clusters
 * are found once in Awake under the panel manager and looked up by enum. Moves made with the full
 * game owned clear isInteractable until the audio controller raises UICompletionEvent, and until
 * then play, forward and back presses only give the failure sound.
 */
using UnityEngine;

public class SequencerController : MonoBehaviour
{
	public enum SequencerStateEnum
	{
		PlayMode,
		SequencerMode		
	}
	
	public delegate void SequencerSwitchHandler (SequencerStateEnum state);
	public delegate void WorldChangeEventHandler (SequencerLevelCluster.ClusterEnum newWorld);
	
	public static event SequencerSwitchHandler SequencerSwitchEvent;
	public static event WorldChangeEventHandler WorldChangeEvent;
		
	private SequencerLevelCluster[] levelClusters;
	private PersistentAudioController myAudioController;
	/// <summary>
	/// Starts as PlayMode, and Start broadcasts this value so listeners begin in play mode.
	/// </summary>
	private SequencerStateEnum MyState = SequencerStateEnum.PlayMode;
    /// <summary>
    /// Cluster currently shown. Forward and back navigate relative to it, and activateNewPanel
    /// reads its old value before overwriting it.
    /// </summary>
    private SequencerLevelCluster.ClusterEnum currentCluster;
	private PanelAnimController myPanelAnimController;
	public UIPanelManager PanelManager;
	public AudioClip BtnPressSucces;
	public AudioClip BtnPressFailed;
	private AudioSource myAudioSource;
	
	public Color GameStateColor;
	public Color MusicStateColor;
	private Camera myCam;
	
	/// <summary>
	/// Cleared only by full-game forward and back moves, and set again only by
	/// PersistentAudioController_UICompletionEvent.
	/// </summary>
	private bool isInteractable = true;
	
	#region initialization
	
	void Awake()
	{		
		myCam = GetComponent<Camera>();
		ShopController.PurchaseEvent += PurchaseEvent;
		myAudioSource = GetComponent (typeof(AudioSource)) as AudioSource;
		myPanelAnimController = gameObject.GetComponent (typeof(PanelAnimController)) as PanelAnimController;
		myAudioController = PersistentAudioController.Instance;
				
		// Every SequencerLevelCluster under the panel manager; getCluster searches only this
		// array, so an enum with no matching child resolves to null.
		levelClusters = PanelManager.gameObject.GetComponentsInChildren<SequencerLevelCluster> 
										();
		myCam.backgroundColor = GameStateColor;
	}
	
	/// <summary>
	/// Only a successful fullgame purchase acts: it jumps to LevelCluster2 without fade, though
	/// activateNewPanel still swaps the music if the purchase panel was current.
	/// </summary>
	private void PurchaseEvent(ShopController.PurchaseType purchase, bool success)
	{
		Debug.Log("purchase " + purchase + " - " + success);
		if (success)
		{
			if (purchase == ShopController.PurchaseType.fullgame)
			{
				Debug.Log("Fullgame purchase success, call panel direction forward");
				activateNewPanel(SequencerLevelCluster.ClusterEnum.LevelCluster2, false, UIPanelManager.MENU_DIRECTION.FORWARD);
			}
		}
	}
	
	void Start ()
	{
		// Restores the last cluster written by activateNewPanel, which never writes the purchase
		// panel.
		SequencerLevelCluster.ClusterEnum currentCluster = StateController.GetSavedInitialCluster();
		activateNewPanel (currentCluster, false, UIPanelManager.MENU_DIRECTION.FORWARD);
		
		//start in play mode
		SequencerSwitchEvent (MyState);		
	}

	/// <summary>
	/// Linear search returning the first cluster whose MyCluster matches, or null if none does.
	/// </summary>
	private SequencerLevelCluster getCluster (SequencerLevelCluster.ClusterEnum clusterEnum)
	{
		foreach (SequencerLevelCluster cluster in levelClusters)
		{
			if (cluster.MyCluster == clusterEnum)
			{
				return cluster;
			}
		}
		
		return null;
	}
	
	#endregion
	
	#region button-handlers
	
	/// <summary>
	/// Flips between the two states, recolours the camera to match and broadcasts the new state;
	/// isInteractable is not checked here.
	/// </summary>
	internal void SwitchButtonPressed()
	{
		playAudio(BtnPressSucces);
		
		if (MyState == SequencerStateEnum.PlayMode)
		{
			MyState = SequencerStateEnum.SequencerMode;
			myCam.backgroundColor = MusicStateColor;
		}
		else if (MyState == SequencerStateEnum.SequencerMode)
		{
			MyState = SequencerStateEnum.PlayMode;
			myCam.backgroundColor = GameStateColor;
		}

		SequencerSwitchEvent(MyState);
	}
	
	internal void PlayButtonPressed()
	{
		if (isInteractable)
		{
			playAudio(BtnPressSucces);
			
			myAudioController.PlayButtonPressed();
		}
		else
		{
			Debug.Log("CANT PRESS PLAY, WAITING FOR EVENT");
			
			playAudio(BtnPressFailed);
		}
	}
	
	internal void ForwardButtonPressed()
	{
		if (isInteractable)
		{
			if (StateController.GetPurchaseState(ShopController.PurchaseType.fullgame))
			{
				// Wraps round: when the current cluster's NextCluster is None, the move goes to
				// LevelCluster1 instead.
				SequencerLevelCluster.ClusterEnum nextCluster = 
					getCluster(currentCluster).NextCluster;
				isInteractable = false;
				playAudio(BtnPressSucces);
				if (nextCluster != SequencerLevelCluster.ClusterEnum.None)
				{
				    activateNewPanel(nextCluster, true, 
				    									UIPanelManager.MENU_DIRECTION.FORWARD);
				}
				else
				{
					activateNewPanel(SequencerLevelCluster.ClusterEnum.LevelCluster1, true,
											    UIPanelManager.MENU_DIRECTION.FORWARD);
				}
			}
			else
			{
				// Without the full game, forward only alternates between the purchase panel and
				// LevelCluster1, and isInteractable stays set.
				if (currentCluster == SequencerLevelCluster.ClusterEnum.PurchaseFullGamePanel)
				{
					activateNewPanel(SequencerLevelCluster.ClusterEnum.LevelCluster1, true,
												UIPanelManager.MENU_DIRECTION.FORWARD);
				}
				else
				{
					activateNewPanel(SequencerLevelCluster.ClusterEnum.PurchaseFullGamePanel, true, 
												UIPanelManager.MENU_DIRECTION.FORWARD);
				}	
			}
		}
		else
		{
			Debug.Log("CANT PRESS FORWARD, WAITING FOR EVENT");
			playAudio(BtnPressFailed);
		}
	}
	
	private void playAudio(AudioClip clipToPlay)
	{
		myAudioSource.clip = clipToPlay;
		myAudioSource.Play();
	}
	
	internal void BackButtonPressed()
	{
		if (isInteractable)
		{
			if (StateController.GetPurchaseState(ShopController.PurchaseType.fullgame))
			{
				// Mirror of forward, but a PreviousCluster of None wraps to LevelCluster3.
				SequencerLevelCluster.ClusterEnum nextCluster = 
					getCluster(currentCluster).PreviousCluster;
				isInteractable = false;
				playAudio(BtnPressSucces);
                
                Debug.Log("NEXT SHOULD BE " + nextCluster.ToString());
				if (nextCluster != SequencerLevelCluster.ClusterEnum.None)
				{
				    activateNewPanel(nextCluster, true, 
				    										UIPanelManager.MENU_DIRECTION.BACKWARD);
				}
				else
				{
					activateNewPanel(SequencerLevelCluster.ClusterEnum.LevelCluster3, true,
				    											UIPanelManager.MENU_DIRECTION.BACKWARD);
				}
			}
			else
			{
				// Same alternation as forward, only animated in the backward direction.
				if (currentCluster == SequencerLevelCluster.ClusterEnum.PurchaseFullGamePanel)
				{
					activateNewPanel(SequencerLevelCluster.ClusterEnum.LevelCluster1, true, 
												UIPanelManager.MENU_DIRECTION.BACKWARD);
				}
				else
				{
					activateNewPanel(SequencerLevelCluster.ClusterEnum.PurchaseFullGamePanel, true, 
												UIPanelManager.MENU_DIRECTION.BACKWARD);
				}
			}			
		}
		else
		{
			Debug.Log("CANT PRESS FORWARD, WAITING FOR EVENT");
			playAudio(BtnPressFailed);
		}
	
	}

	/// <summary>
	/// The music choice compares against the old currentCluster before it is replaced, so leaving
	/// the purchase panel uses SwapAudioCluster even when shouldFade is false. A move onto the
	/// purchase panel leaves the music playing and is not saved to prefs.
	/// </summary>
	private void activateNewPanel(SequencerLevelCluster.ClusterEnum cluster, bool shouldFade, UIPanelManager.MENU_DIRECTION 
																							direction)
	{
		// Subscribed on every move; the handler below removes one subscription and re-enables
		// input once the audio controller reports a UI event finished.
		PersistentAudioController.UICompletionEvent +=
									 PersistentAudioController_UICompletionEvent;
		
		//dont change music for "purchase cluster"
		if (cluster != SequencerLevelCluster.ClusterEnum.PurchaseFullGamePanel)
		{
			if (shouldFade || 
				currentCluster == SequencerLevelCluster.ClusterEnum.PurchaseFullGamePanel)
			{
				myAudioController.SwapAudioCluster(getCluster(cluster));
			}
			else
			{
				myAudioController.StartSequencerMusic(getCluster(cluster));
			}
			
		}
				
		// Animation starts before currentCluster changes, and listeners of WorldChangeEvent see
		// the new value.
		myPanelAnimController.BringIn(cluster, direction);
		currentCluster = cluster;
		
		if (currentCluster != SequencerLevelCluster.ClusterEnum.PurchaseFullGamePanel)
		{
			StateController.SaveToPrefs(StateController.PlayerPrefsEnum.InitialCluster, 
																					currentCluster);
		}


		WorldChangeEvent(currentCluster);
		
		
	}
	
	void PersistentAudioController_UICompletionEvent (GameEnum.UIEventEnum uiEvent)
	{
		PersistentAudioController.UICompletionEvent -=
									 PersistentAudioController_UICompletionEvent;
		isInteractable = true;
	}
	
	/// <summary>
	/// Removes the completion subscription so a disabled controller is not called back; any
	/// exception is only logged.
	/// </summary>
	void OnDisable()
	{
		try
		{
			PersistentAudioController.UICompletionEvent -=
											 PersistentAudioController_UICompletionEvent;
		}
		catch (System.Exception)
		{
			Debug.Log("Could not remove UICompletionEvent");
		}
	}
		
	
		
	/// <summary>
	/// Reads the saved cluster instead of currentCluster, so while the purchase panel is shown this
	/// returns the last level cluster that was saved.
	/// </summary>
	internal SequencerLevelCluster GetCurrentCluster ()
	{
		SequencerLevelCluster.ClusterEnum cluster = 
										StateController.GetSavedInitialCluster();
		return getCluster(cluster);
	}
	
	#endregion
}
