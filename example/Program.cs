using System;
using UnityEngine;

/// <summary>
/// The world menu scene as the engine would load it: the menu camera, the panel manager with the
/// three worlds and the purchase panel, each world with its music and level icons, and the splash.
/// </summary>
public class MenuScene
{
	public readonly Camera MenuCam;
	public readonly SequencerController Sequencer;
	/// <summary>
	/// One slot per panel: LevelCluster1 to LevelCluster3 at 0 to 2 and PurchaseFullGamePanel at 3,
	/// as LevelCluster1 + i gives.
	/// </summary>
	public readonly SequencerLevelCluster[] Clusters = new SequencerLevelCluster[4];
	public readonly ShopController Shop;

	public MenuScene()
	{
		Engine.NewScene();
		GameObject cam = new GameObject("MenuCamera");
		cam.transform.position = new Vector3(0, 0, -10);
		MenuCam = cam.AddComponent<Camera>();
		cam.AddComponent<AudioSource>();
		Sequencer = cam.AddComponent<SequencerController>();
		cam.AddComponent<PanelAnimController>();
		Sequencer.GameStateColor = new Color(0.2f, 0.6f, 1);
		Sequencer.MusicStateColor = new Color(1, 0.5f, 0.2f);
		Sequencer.BtnPressSucces = new AudioClip { name = "BtnPressSucces" };
		Sequencer.BtnPressFailed = new AudioClip { name = "BtnPressFailed" };
		Sequencer.PanelManager = new GameObject("UIPanelManager").AddComponent<UIPanelManager>();
		for (int i = 0; i < 4; i++)
		{
			SequencerLevelCluster.ClusterEnum world = SequencerLevelCluster.ClusterEnum.LevelCluster1 + i;
			GameObject panel = new GameObject(world.ToString());
			panel.transform.parent = Sequencer.PanelManager.transform;
			SequencerLevelCluster cluster = Clusters[i] = panel.AddComponent<SequencerLevelCluster>();
			cluster.MyCluster = world;
			if (world == SequencerLevelCluster.ClusterEnum.PurchaseFullGamePanel)
			{
				Shop = panel.AddComponent<ShopController>();
				continue;
			}
			// LevelCluster1 has None before it and LevelCluster3 None after it: the menu wraps.
			cluster.NextCluster = i < 2 ? world + 1 : SequencerLevelCluster.ClusterEnum.None;
			cluster.PreviousCluster = world - 1;
			cluster.ClusterMusic = new AudioClip { name = world + "Music" };
			MultiControlEvent scroll = panel.AddComponent<MultiControlEvent>();
			scroll.MyCam = MenuCam;
			scroll.gridEnd = -24;
			for (int j = 0; j < 3; j++)
			{
				// Icons are named Level1 to Level9, three per world and eight units apart; for i =
				// 1, j = 2 the name is Level6, and SequencerLevelCluster loads the tapped icon's
				// name as the level.
				GameObject icon = new GameObject("Level" + (i * 3 + j + 1));
				icon.transform.parent = panel.transform;
				icon.transform.localPosition = new Vector3(j * 8, 0, 0);
				icon.AddComponent<BoxCollider>().size = new Vector3(4, 4, 1);
			}
		}
		new GameObject("Splash").AddComponent<Splash>();
	}

	public SequencerLevelCluster ShownWorld
	{
		// The first panel whose object is active in the hierarchy, or null when none is.
		get { return Array.Find(Clusters, c => c.gameObject.activeInHierarchy); }
	}

	public AudioSource Music
	{
		// Reads through Instance, which makes the persistent audio object on first use.
		get { return PersistentAudioController.Instance.GetComponent<AudioSource>(); }
	}

	/// <summary>
	/// Taps the screen where the shown world's icon stands.
	/// </summary>
	public void TapIcon(int index)
	{
		// Only the icons carry BoxColliders and they come back in child order, so index 1 is the
		// middle icon of the shown world.
		Vector3 point = MenuCam.WorldToScreenPoint(ShownWorld.GetComponentsInChildren<BoxCollider>()[index].transform.position);
		Engine.Touch(point, TouchPhase.Began);
		Engine.Touch(point, TouchPhase.Ended);
	}
}

/// <summary>
/// Plays the host's part for the world menu: frames, a player's touches and the menu's buttons.
/// </summary>
public static class Program
{
	static MenuScene menu;

	static void Report(string step)
	{
		Console.WriteLine("> {0}: world {1}, music {2} {3}, menu x {4:F2}", step, menu.ShownWorld.MyCluster, 
			menu.Music.clip.name, menu.Music.isPlaying ? "playing" : "stopped", menu.ShownWorld.transform.position.x);
	}

	public static void Main()
	{
		// Subscribed before the scene is built, so events raised on the first frame are printed
		// too.
		SequencerController.WorldChangeEvent += world => Console.WriteLine("> world changed to " + world);
		SequencerController.SequencerSwitchEvent += mode => Console.WriteLine("> mode " + mode);
		menu = new MenuScene();
		Engine.Frame();
		Report("menu started");
		Engine.Frames(1);
		Report("splash showing, input waits");
		Engine.Frames(3);
		Report("splash done, menu slid in");

		// Eight moves of 40 pixels take the finger from x 900 to 580, a 320-pixel drag to the
		// left.
		Vector3 finger = new Vector3(900, 360, 0);
		Engine.Touch(finger, TouchPhase.Began);
		for (int step = 0; step < 8; step++)
		{
			finger.x -= 40;
			Engine.Touch(finger, TouchPhase.Moved);
		}
		Report("dragged left");
		Engine.Touch(finger, TouchPhase.Ended);
		Engine.Frames(2);
		Report("flung and slowed down");

		menu.TapIcon(1);
		Console.WriteLine("> level opened: " + Application.loadedLevelName);

		menu.Sequencer.ForwardButtonPressed();
		Report("forward");
		menu.Shop.BuyFullGamePressed();
		Console.WriteLine("> full game bought: " + StateController.GetPurchaseState(ShopController.PurchaseType.fullgame));
		menu.Sequencer.BackButtonPressed();
		Engine.Frames(1.5f);
		Report("back");

		menu.Sequencer.SwitchButtonPressed();
		// Cleared so the next line shows whether a tap in sequencer mode loads anything.
		Application.loadedLevelName = null;
		menu.TapIcon(0);
		Console.WriteLine("> icon tapped in sequencer mode, level opened: " + (Application.loadedLevelName ?? "none"));
		menu.Sequencer.SwitchButtonPressed();

		menu.Sequencer.PlayButtonPressed();
		Report("play pressed");
		menu.Sequencer.PlayButtonPressed();
		Report("play pressed again");
	}
}
