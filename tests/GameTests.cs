/*
 * Checks the in-game panels, the game-over buttons, the level save string and the AR scene switch
 * by building scenes in code, running frames with the `Engine` helpers and asserting on
 * visibility, positions and loaded scene names. `Make` and `Shown` are shared helpers.
 * `OpenARScene` builds the AR scene used by both AR tests. The music test opens the menu first, so
 * the AR scene can pick up the saved world.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests {
	/// <summary>
	/// Creates a named object under `parent` at a world position; a null parent leaves it at the
	/// root.
	/// </summary>
	static GameObject Make(string name, Transform parent, Vector3 position) {
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.position = position;
		return go;
	}

	static string Shown(UIPanelManager panels) {
		// `Skip(1)` drops the manager's own transform, which comes first. Only active children are
		// listed, because the call without `includeInactive` skips inactive objects. With no child
		// shown the result is "".
		return string.Join(",", panels.GetComponentsInChildren<Transform>().Skip(1).Select(t => t.gameObject.name));
	}

	[Fact]
	public void PauseSwitchTogglesThePanelsAndTheBackground() {
		Engine.NewScene();
		UIPanelManager panels = new GameObject("Panels").AddComponent<UIPanelManager>();
		foreach (string name in new[] { "InGame", "InPause", "LevelCluster1" }) {
			Make(name, panels.transform, Vector3.one);
		}
		PanelAnimController anim = new GameObject("GUI").AddComponent<PanelAnimController>();
		anim.MyPanelManager = panels;
		anim.BgController = new GameObject("Background").AddComponent<BackgroundController>();
		// After a tenth of a second only InGame may be active; the pause and cluster panels start
		// hidden.
		Engine.Frames(0.1f);
		Assert.Equal("InGame", Shown(panels));

		// `GamePanelSwitch` returns the panel it switched to.
		Assert.Equal(PanelAnimController.GamePanelEnum.InPause, anim.GamePanelSwitch());
		// The background x is recorded at pause: it must not move during the half second paused,
		// and must move left within one frame of resuming.
		float x = anim.BgController.transform.position.x;
		Engine.Frames(0.5f);
		Assert.Equal("InPause", Shown(panels));
		Assert.Equal(x, anim.BgController.transform.position.x);
		Assert.Equal(PanelAnimController.GamePanelEnum.InGame, anim.GamePanelSwitch());
		Engine.Frame();
		Assert.True(anim.BgController.transform.position.x < x);

		// `BringIn` and `Dismiss` take effect with no frames run; after `Dismiss` no child is
		// active.
		anim.BringIn(SequencerLevelCluster.ClusterEnum.LevelCluster1, UIPanelManager.MENU_DIRECTION.FORWARD);
		Assert.Equal("LevelCluster1", Shown(panels));
		anim.Dismiss(UIPanelManager.MENU_DIRECTION.BACKWARD);
		Assert.Equal("", Shown(panels));
	}

	[Fact]
	public void GameOverButtonsShowThenAClickOpensTheButtonsScene() {
		Engine.NewScene();
		// Cleared so that a click which opens nothing leaves it null.
		Application.loadedLevelName = null;
		GameOverButtonsController controller = new GameObject("GameOver").AddComponent<GameOverButtonsController>();
		controller.GUICam = new GameObject("GUICam").AddComponent<Camera>();
		GameObject retry = Make("Retry", controller.transform, new Vector3(-3, 0, 10));
		GameObject frame = Make("Frame", controller.transform, new Vector3(3, 0, 10));
		foreach (GameObject button in new[] { retry, frame }) {
			// Both buttons start with renderer and collider disabled, so `MakeAvaliable` must turn
			// them on.
			button.AddComponent<MeshRenderer>().enabled = false;
			button.AddComponent<BoxCollider>().enabled = false;
		}
		// Only Retry carries a `GameOverButton`; Frame has none, so clicking it must leave the
		// loaded scene null.
		retry.AddComponent<GameOverButton>().SceneName = "Level1";
		Engine.Frame();

		// 3100 must reach the render queue of every child renderer.
		controller.MakeAvaliable(3100);
		Assert.All(controller.GetComponentsInChildren<MeshRenderer>(), r => Assert.True(r.enabled && r.material.renderQueue == 3100));
		Assert.All(controller.GetComponentsInChildren<BoxCollider>(), c => Assert.True(c.enabled));
		// Frame is clicked first so the null check runs before Retry sets a name. The button is
		// pressed for exactly one frame, then released with -1.
		foreach (GameObject button in new[] { frame, retry }) {
			Input.mousePosition = controller.GUICam.WorldToScreenPoint(button.transform.position);
			Input.mouseButtonDown = 0;
			Engine.Frame();
			Input.mouseButtonDown = -1;
			Assert.Equal(button == retry ? "Level1" : null, Application.loadedLevelName);
		}
	}

	[Fact]
	public void LevelSaveStringGoesBothWaysAndTooFewFieldsThrow() {
		SerializedLevel level = new SerializedLevel { Name = GameEnum.LevelEnum.Level2, FilterStep = 3, IsSoundOn = true, IsCompleted = false };
		// Fields are joined with ';' in the order Name, FilterStep, IsSoundOn, IsCompleted, with
		// bools written "True"/"False".
		Assert.Equal("Level2;3;True;False", GameSerializer.GetSplitStringFromSerializedLevel(level));
		// Parsing accepts lowercase enum and bool text, so "level3" and "false" read back.
		SerializedLevel read = GameSerializer.GetSerializedLevelFromSplitString("level3;7;false;True");
		Assert.Equal(new object[] { GameEnum.LevelEnum.Level3, 7, false, true }, new object[] { read.Name, read.FilterStep, read.IsSoundOn, read.IsCompleted });
		// Three fields are too few: reading the fourth throws `IndexOutOfRangeException`.
		Assert.Throws<IndexOutOfRangeException>(() => GameSerializer.GetSerializedLevelFromSplitString("Level1;3;True"));
	}

	// The AR scene: its two cameras, the tracked model with a child part, and the switch button.
	static SwithARStatic OpenARScene() {
		Engine.NewScene();
		ARScene scene = new GameObject("ARScene").AddComponent<ARScene>();
		scene.ARCam = Make("ARCamera", null, new Vector3(0, 2, -8)).AddComponent<Camera>();
		// Tracking and the trackable handler start disabled, so the first switch press must enable
		// them. (0, 2, -8) is the pose the second press must restore.
		scene.ARCam.gameObject.AddComponent<QCARBehaviour>().enabled = false;
		scene.StaticCam = Make("StaticCamera", null, new Vector3(0, 0, -10)).AddComponent<Camera>();
		scene.ARRenderObject = Make("Monkey", null, new Vector3(0, 0, 0));
		scene.ARRenderObject.AddComponent<DefaultTrackableEventHandler>().enabled = false;
		scene.ARRenderObject.AddComponent<MeshRenderer>();
		// The Board child checks that hiding and showing reach child renderers.
		Make("Board", scene.ARRenderObject.transform, Vector3.one).AddComponent<MeshRenderer>();
		SwithARStatic button = new GameObject("Switch").AddComponent<SwithARStatic>();
		button.MyARScene = scene;
		Engine.Frame();
		return button;
	}

	[Fact]
	public void ARSwitchTurnsTrackingOnThenPutsTheStaticViewBack() {
		SwithARStatic button = OpenARScene();
		ARScene scene = button.MyARScene;
		// First press goes from STATIC to AR. It hides every renderer of the model, enables
		// tracking and swaps to the AR camera.
		button.OnMouseDown();
		Assert.Equal(SwithARStatic.ARState.AR, ARScene.CurrentARState);
		Assert.All(scene.ARRenderObject.GetComponentsInChildren<MeshRenderer>(), r => Assert.False(r.enabled));
		Assert.True(scene.ARCam.GetComponent<QCARBehaviour>().enabled && scene.ARRenderObject.GetComponent<DefaultTrackableEventHandler>().enabled);
		Assert.True(scene.ARCam.enabled && !scene.StaticCam.enabled);

		// The camera is moved and the model scaled so the second press can be shown to restore the
		// starting pose and scale.
		scene.ARCam.transform.position = new Vector3(4, 4, 4);
		scene.ARRenderObject.transform.localScale = new Vector3(3, 3, 3);
		button.OnMouseDown();
		Assert.Equal(SwithARStatic.ARState.STATIC, ARScene.CurrentARState);
		Assert.Equal(new Vector3(0, 2, -8), scene.ARCam.transform.position);
		Assert.Equal(Vector3.one, scene.ARRenderObject.transform.localScale);
		Assert.All(scene.ARRenderObject.GetComponentsInChildren<MeshRenderer>(), r => Assert.True(r.enabled));
		Assert.False(scene.ARCam.GetComponent<QCARBehaviour>().enabled || scene.ARRenderObject.GetComponent<DefaultTrackableEventHandler>().enabled);
		Assert.True(!scene.ARCam.enabled && scene.StaticCam.enabled);
	}

	[Fact]
	public void ARScenePlaysTheLastWorldsMusic() {
		// World 3 is saved and the music stopped first. Opening the AR scene must restart it with
		// `Clusters[2]`'s clip.
		MenuScene menu = MenuTests.Open(SequencerLevelCluster.ClusterEnum.LevelCluster3);
		menu.Music.Stop();
		OpenARScene();
		Assert.Same(menu.Clusters[2].ClusterMusic, menu.Music.clip);
		Assert.True(menu.Music.isPlaying);
	}
}
