/*
 * Shows in-game panels through a UIPanelManager, passing an enum value's name as the panel name,
 * and remembers which GamePanelEnum panel is current. GamePanelSwitch toggles between playing and
 * pause and pauses or resumes the background to match. Start waits one frame, then brings in
 * InGame.
 */
using UnityEngine;
using System.Collections;

public class PanelAnimController : MonoBehaviour {

	public enum GamePanelEnum
	{
		InGame,
		InPause,
		InGameWeb
	}

	private GamePanelEnum currentPanel = GamePanelEnum.InGame;

	public UIPanelManager MyPanelManager;
	public BackgroundController BgController;

	// Use this for initialization
	IEnumerator Start () {
		// Slight delay so MyPanelManager has time to do its own Start()
		yield return null;
		BringIn(GamePanelEnum.InGame, UIPanelManager.MENU_DIRECTION.LEFT);
	}

 	public void BringIn(SequencerLevelCluster.ClusterEnum panel, UIPanelManager.MENU_DIRECTION direction)
	{
		// This overload does not update currentPanel, so GamePanelSwitch still acts on the last
		// GamePanelEnum shown.
		BringIn(  panel.ToString(), direction);
	}

	public void BringIn(GamePanelEnum panel, UIPanelManager.MENU_DIRECTION direction)
	{
		BringIn( panel.ToString(), direction);
		currentPanel = panel;
	}

	private void BringIn(string panel, UIPanelManager.MENU_DIRECTION direction)
	{
		// If the manager was not assigned, it is looked up once and cached.
		if (MyPanelManager == null)
		{
			MyPanelManager = FindObjectOfType(typeof(UIPanelManager)) as UIPanelManager;
		}
		MyPanelManager.BringIn( panel, direction );
	}

	internal void Dismiss(UIPanelManager.MENU_DIRECTION direction)
	{
		MyPanelManager.Dismiss( direction );
	}

	/// <summary>
	/// Returns the panel now shown. Both InGame and InGameWeb pause to InPause, but leaving pause
	/// always returns to InGame; any other state is returned unchanged.
	/// </summary>
	internal GamePanelEnum GamePanelSwitch()
	{
		// Switch to Pause Menu for in-game
		if( currentPanel == GamePanelEnum.InGame || currentPanel == GamePanelEnum.InGameWeb )
		{
			currentPanel = GamePanelEnum.InPause;
			this.BringIn(currentPanel, UIPanelManager.MENU_DIRECTION.LEFT);
			BgController.Pause(true);
		}
		// Switch to In-Game menu for Pause
		else if ( currentPanel == GamePanelEnum.InPause )
		{
			currentPanel = GamePanelEnum.InGame;
			this.BringIn(currentPanel, UIPanelManager.MENU_DIRECTION.LEFT);
			BgController.Pause(false);
		}

		return currentPanel;
	}


}
