/*
 * Tests the main menu scene: the saved world and its music, the purchase panel for an unpaid game,
 * cycling worlds with fade lockout, mode switching, touch dragging with resistance and snap-back,
 * the splash timer, and icon taps. `Open` resets the static state each test shares, saves an
 * optional world, builds the `MenuScene` and runs one frame. Each test then drives the sequencer
 * buttons, touches and frames through that scene.
 */
using UnityEngine;
using Xunit;

public class MenuTests {
	// A first run of the menu scene, or one with a world saved, after its first frame.
	internal static MenuScene Open(SequencerLevelCluster.ClusterEnum saved = SequencerLevelCluster.ClusterEnum.None) {
		// Prefs, splash flag, purchase answer and loaded scene are static, so each is reset to
		// keep tests independent of order.
		PlayerPrefs.DeleteAll();
		// -15 is the starting x that the drag test expects to hold until the splash ends.
		StateController.SetMainMenuX(-15);
		StateController.HasShownSplash = false;
		// Purchases are refused unless a test sets this to true.
		Store.AnswersPaid = false;
		Application.loadedLevelName = null;
		if (saved != SequencerLevelCluster.ClusterEnum.None) {
			StateController.SaveToPrefs(StateController.PlayerPrefsEnum.InitialCluster, saved);
		}
		MenuScene menu = new MenuScene();
		Engine.Frame();
		return menu;
	}

	static float MenuX(MenuScene menu) {
		return menu.ShownWorld.transform.position.x;
	}

	[Fact]
	public void MenuOpensTheSavedWorldWithItsMusicInPlayMode() {
		MenuScene menu = Open(SequencerLevelCluster.ClusterEnum.LevelCluster2);
		Assert.Equal(SequencerLevelCluster.ClusterEnum.LevelCluster2, menu.ShownWorld.MyCluster);
		// Exactly one cluster is active. `Clusters[1]` is LevelCluster2, whose music must already
		// play after one frame.
		Assert.Single(menu.Clusters, c => c.gameObject.activeInHierarchy);
		Assert.Same(menu.Clusters[1].ClusterMusic, menu.Music.clip);
		Assert.True(menu.Music.isPlaying);
		Assert.Equal(menu.Sequencer.GameStateColor, menu.MenuCam.backgroundColor);
	}

	[Fact]
	public void UnpaidArrowsToggleThePurchasePanelWhichIsNeverSaved() {
		MenuScene menu = Open();
		// Unpaid, forward from LevelCluster1 shows the purchase panel. Forward again wraps to
		// LevelCluster1, and back returns to the panel.
		menu.Sequencer.ForwardButtonPressed();
		Assert.Equal(SequencerLevelCluster.ClusterEnum.PurchaseFullGamePanel, menu.ShownWorld.MyCluster);
		// The current cluster is the saved world, so the purchase panel reports LevelCluster1.
		Assert.Same(menu.Clusters[0], menu.Sequencer.GetCurrentCluster());
		menu.Sequencer.ForwardButtonPressed();
		Assert.Equal(SequencerLevelCluster.ClusterEnum.LevelCluster1, menu.ShownWorld.MyCluster);
		menu.Sequencer.BackButtonPressed();
		Assert.Equal(SequencerLevelCluster.ClusterEnum.PurchaseFullGamePanel, menu.ShownWorld.MyCluster);
		// The saved world still reads LevelCluster1 after the panel was shown.
		Assert.Equal(SequencerLevelCluster.ClusterEnum.LevelCluster1, StateController.GetSavedInitialCluster());
	}

	[Fact]
	public void RefusedPurchaseLeavesTheGameUnbought() {
		MenuScene menu = Open();
		menu.Sequencer.ForwardButtonPressed();
		// With the purchase refused, nothing is bought and the panel stays shown.
		menu.Shop.BuyFullGamePressed();
		Assert.False(StateController.GetPurchaseState(ShopController.PurchaseType.fullgame));
		Assert.Equal(SequencerLevelCluster.ClusterEnum.PurchaseFullGamePanel, menu.ShownWorld.MyCluster);
	}

	[Fact]
	public void PaidGameCyclesTheWorldsAndRefusesPressesUntilTheFadeEnds() {
		MenuScene menu = Open();
		menu.Sequencer.ForwardButtonPressed();
		// A paid purchase moves on to LevelCluster2. The 1.2 seconds let its fade end before the
		// next press.
		Store.AnswersPaid = true;
		menu.Shop.BuyFullGamePressed();
		Assert.True(StateController.GetPurchaseState(ShopController.PurchaseType.fullgame));
		Assert.Equal(SequencerLevelCluster.ClusterEnum.LevelCluster2, menu.ShownWorld.MyCluster);
		Engine.Frames(1.2f);

		menu.Sequencer.ForwardButtonPressed();
		Assert.Equal(SequencerLevelCluster.ClusterEnum.LevelCluster3, menu.ShownWorld.MyCluster);
		// This forward press falls inside the LevelCluster3 fade and is ignored. The play press is
		// refused too: it plays `BtnPressFailed` on the camera's `AudioSource` and leaves the
		// music running.
		menu.Sequencer.ForwardButtonPressed();
		menu.Sequencer.PlayButtonPressed();
		Assert.Equal(SequencerLevelCluster.ClusterEnum.LevelCluster3, menu.ShownWorld.MyCluster);
		Assert.Same(menu.Sequencer.BtnPressFailed, menu.MenuCam.GetComponent<AudioSource>().clip);
		Assert.True(menu.Music.isPlaying);

		// Once paid, forward from LevelCluster3 wraps to LevelCluster1 without the panel, and back
		// from LevelCluster1 returns to LevelCluster3.
		Engine.Frames(1.2f);
		Assert.Same(menu.Clusters[2].ClusterMusic, menu.Music.clip);
		menu.Sequencer.ForwardButtonPressed();
		Assert.Equal(SequencerLevelCluster.ClusterEnum.LevelCluster1, menu.ShownWorld.MyCluster);
		Engine.Frames(1.2f);
		menu.Sequencer.BackButtonPressed();
		Assert.Equal(SequencerLevelCluster.ClusterEnum.LevelCluster3, menu.ShownWorld.MyCluster);
		Assert.Same(menu.Clusters[2], menu.Sequencer.GetCurrentCluster());
	}

	[Fact]
	public void SwitchTogglesTheModeAndTheCameraColour() {
		MenuScene menu = Open();
		// 2.5 seconds lets the splash finish. In the music mode an icon tap opens no level, and a
		// second switch restores the game colour.
		Engine.Frames(2.5f);
		menu.Sequencer.SwitchButtonPressed();
		Assert.Equal(menu.Sequencer.MusicStateColor, menu.MenuCam.backgroundColor);
		menu.TapIcon(0);
		Assert.Null(Application.loadedLevelName);
		menu.Sequencer.SwitchButtonPressed();
		Assert.Equal(menu.Sequencer.GameStateColor, menu.MenuCam.backgroundColor);
	}

	[Fact]
	public void PlayButtonStopsAndRestartsTheMusic() {
		MenuScene menu = Open();
		// Each play press toggles the music: the first stops it, the second restarts it.
		menu.Sequencer.PlayButtonPressed();
		Assert.False(menu.Music.isPlaying);
		menu.Sequencer.PlayButtonPressed();
		Assert.True(menu.Music.isPlaying);
	}

	[Fact]
	public void MenuWaitsForTheSplashThenDragsWithResistanceAndSnapsBack() {
		MenuScene menu = Open();
		// A touch during the splash is ignored: x stays -15 after one second, then reaches -1..0
		// within three more.
		Engine.Touch(new Vector3(600, 360, 0), TouchPhase.Began);
		Engine.Frames(1);
		Assert.Equal(-15, MenuX(menu));
		Engine.Frames(3);
		Assert.InRange(MenuX(menu), -1, 0);

		// Eight moves of 40 pixels drag the finger 320 pixels right.
		Vector3 finger = new Vector3(600, 360, 0);
		Engine.Touch(finger, TouchPhase.Began);
		for (int step = 0; step < 8; step++) {
			finger.x += 40;
			Engine.Touch(finger, TouchPhase.Moved);
		}
		// 320 pixels are 5.1 units at the menu's depth; past 0 only the square root of the overshoot shows.
		Assert.InRange(MenuX(menu), 2, 2.3f);
		// On release the menu slides back to 0, to three decimal places, within two seconds.
		Engine.Touch(finger, TouchPhase.Ended);
		Engine.Frames(2);
		Assert.Equal(0, MenuX(menu), 3);

		// A 320-pixel drag left. After release the menu keeps moving left at least one more unit,
		// but not past -13.34.
		Engine.Touch(finger, TouchPhase.Began);
		for (int step = 0; step < 8; step++) {
			finger.x -= 40;
			Engine.Touch(finger, TouchPhase.Moved);
		}
		float released = MenuX(menu);
		Engine.Touch(finger, TouchPhase.Ended);
		Engine.Frames(2);
		Assert.InRange(MenuX(menu), -13.34f, released - 1);
	}

	[Fact]
	public void SplashEndsAfterItsTime() {
		// Counts raises of the static event, which is unsubscribed before the asserts so other
		// tests are unaffected. The splash must end between 1.9 and 2.1 seconds and raise exactly
		// once.
		Engine.NewScene();
		StateController.HasShownSplash = false;
		int raised = 0;
		Splash.SplashCompleteHandler count = () => raised++;
		Splash.SplashCompleteEvent += count;
		new GameObject("Splash").AddComponent<Splash>();
		Engine.Frames(1.9f);
		Assert.False(StateController.HasShownSplash);
		Engine.Frames(0.2f);
		Splash.SplashCompleteEvent -= count;
		Assert.True(StateController.HasShownSplash);
		Assert.Equal(1, raised);
	}

	[Fact]
	public void TapOpensTheIconsLevelAndKeepsTheMenuXButADragOpensNothing() {
		MenuScene menu = Open();
		Engine.Frames(2.5f);
		// The screen point of the shown world's first icon collider. Pressing, moving 60 pixels
		// and releasing there counts as a drag, so no level opens.
		Vector3 icon = menu.MenuCam.WorldToScreenPoint(menu.ShownWorld.GetComponentsInChildren<BoxCollider>()[0].transform.position);
		Engine.Touch(icon, TouchPhase.Began);
		Engine.Touch(icon + new Vector3(60, 0, 0), TouchPhase.Moved);
		Engine.Touch(icon, TouchPhase.Ended);
		Assert.Null(Application.loadedLevelName);

		// A second finger down for a pinch ends the press without opening the icon.
		Engine.Touch(icon, TouchPhase.Began);
		Engine.Touches(new Touch { position = icon, phase = TouchPhase.Stationary }, new Touch { position = icon, phase = TouchPhase.Began });
		Assert.Null(Application.loadedLevelName);

		// After two seconds `TapIcon(1)` opens "Level2" and saves the menu's current x as the main
		// menu x.
		Engine.Frames(2);
		menu.TapIcon(1);
		Assert.Equal("Level2", Application.loadedLevelName);
		Assert.Equal(MenuX(menu), StateController.GetMainMenuX());
	}
}
