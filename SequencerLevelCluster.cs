using UnityEngine;

/// <summary>
/// A world panel of the menu, named after its ClusterEnum value; its level icons are its children.
/// </summary>
public class SequencerLevelCluster : MonoBehaviour
{
	public enum ClusterEnum
	{
		None,
		LevelCluster1,
		LevelCluster2,
		LevelCluster3,
		PurchaseFullGamePanel
	}

	public ClusterEnum MyCluster;
	public ClusterEnum NextCluster;
	public ClusterEnum PreviousCluster;
	public AudioClip ClusterMusic;

	private SequencerController.SequencerStateEnum currentState;
	private bool isShown = false;

	void Awake()
	{
		// Subscribed before any Start, as SequencerController.Start raises both menu events.
		SequencerController.SequencerSwitchEvent += SequencerSwitch;
		SequencerController.WorldChangeEvent += WorldChange;
		MultiControlEvent.IconPressedEvent += IconPressed;
	}

	private void SequencerSwitch(SequencerController.SequencerStateEnum state)
	{
		currentState = state;
	}

	private void WorldChange(ClusterEnum newWorld)
	{
		isShown = newWorld == MyCluster;
	}

	private void IconPressed(GameObject icon)
	{
		if (isShown && currentState == SequencerController.SequencerStateEnum.PlayMode && 
			icon.transform.IsChildOf(transform))
		{
			Application.LoadLevel(icon.name);
		}
	}
}
