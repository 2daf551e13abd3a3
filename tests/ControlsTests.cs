using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in keeps one scene, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ControlsTests {
	// A camera at the origin and the script's object at the given point.
	static T Place<T>(Vector3 position) where T : Component, new() {
		Engine.NewScene();
		new GameObject("Camera").AddComponent<Camera>();
		GameObject go = new GameObject(typeof(T).Name);
		go.transform.position = position;
		return go.AddComponent<T>();
	}

	// The screen point of world x, 10 units in front of the camera.
	static Vector3 At(float x) {
		// The camera looks along +z from the origin, so z 10 is the plane of objects placed at z
		// 10.
		return Camera.main.WorldToScreenPoint(new Vector3(x, 0, 10));
	}

	internal static string Logged(Action action) {
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try {
			action();
		} finally {
			Console.SetOut(console);
		}
		return log.ToString();
	}

	[Fact]
	public void MouseDragResistsPastZeroAndSnapsOneSlotOnAfterRelease() {
		MouseEventsScript3 grid = Place<MouseEventsScript3>(new Vector3(0, 0, 10));
		Engine.Frame();
		Input.mousePosition = At(0);
		grid.OnMouseDown();
		Input.mousePosition = At(-1);
		grid.OnMouseDrag();
		Input.mousePosition = At(16);
		grid.OnMouseDrag();
		// The pointer is 16 units right of where it went down, yet the grid stands at 4: the pull
		// past 0 is damped.
		Assert.Equal(4, grid.transform.position.x, 3);
		Input.mousePosition = At(-20);
		grid.OnMouseDrag();
		grid.OnMouseUp();
		Engine.Frames(1.1f);
		Assert.Equal(-34, grid.transform.position.x, 3);

		grid.OnMouseDown();
		Assert.Contains("Tap!", Logged(grid.OnMouseUp));
		Assert.Equal(-34, grid.transform.position.x, 3);
	}

	[Fact]
	public void TouchDragResistsPastTheFarEndAndSnapsBackAtTouchEnd() {
		TouchEventsScript3 grid = Place<TouchEventsScript3>(new Vector3(0, 0, 10));
		Engine.Touch(At(0), TouchPhase.Began);
		Engine.Touch(At(-1), TouchPhase.Moved);
		Engine.Touch(At(-55), TouchPhase.Moved);
		// The finger is 55 units left of its start, yet the grid stands at -53, damped past the
		// far end.
		Assert.Equal(-53, grid.transform.position.x, 3);
		Engine.Touch(At(-20), TouchPhase.Moved);
		Engine.Touch(At(-20), TouchPhase.Ended);
		Assert.Equal(-20, grid.transform.position.x, 3);
		Engine.Frames(0.9f);
		Assert.Equal(-17, grid.transform.position.x, 3);
	}

	[Fact]
	public void BoxStandsAtTheFingers70UnitsAway() {
		boxmover box = Place<boxmover>(new Vector3(5, 5, 5));
		Engine.Touch(new Vector3(Screen.width / 2f, Screen.height / 2f, 0), TouchPhase.Moved);
		Assert.Equal(new Vector3(0, 0, 70), box.transform.position);
	}

	[Fact]
	public void RotorYawFollowsHeight() {
		rotateRotor rotor = Place<rotateRotor>(new Vector3(0, 3, 0));
		rotor.speed = 10;
		Engine.Frame();
		// The expected 30 is speed 10 times height 3.
		Assert.Equal(30, rotor.transform.localRotation.eulerAngles.y);
	}

	[Fact]
	public void GuiTextureIsACentredSquareAsTallAsTheScreen() {
		unityGUIscaleSqrToHeight square = Place<unityGUIscaleSqrToHeight>(new Vector3(0, 0, 0));
		square.gameObject.AddComponent<GUITexture>();
		Engine.Frame();
		// On the 1280 by 720 screen the square is 720 each way, and an inset of -360 centres it on
		// 0.
		Assert.Equal(new Rect(-360, -360, 720, 720), square.guiTexture.pixelInset);
	}

	[Fact]
	public void VideoLinkDropsPressesInItsFirstHalfSecond() {
		LinkToVideo link = Place<LinkToVideo>(new Vector3(0, 0, 0));
		link.MovieToPlay = "intro.mp4";
		Engine.Frame();
		// This call falls in the first frame, inside the first half second, so no movie line is
		// logged.
		Assert.DoesNotContain("intro.mp4", Logged(link.Show));
		Engine.Frames(0.6f);
		Assert.Contains("PlayFullScreenMovie intro.mp4", Logged(link.Show));
	}

	[Fact]
	public void MonkeySoundsDrawFromTheirOwnClips() {
		AudioClip[] clips = { new AudioClip(), new AudioClip(), new AudioClip(), new AudioClip(), new AudioClip(), new AudioClip(), new AudioClip() };
		MonkeySounds sounds = new MonkeySounds {
			LandingSounds = new[] { clips[0] }, JumpSounds = new[] { clips[1] }, SkateDownSounds = new[] { clips[2] },
			SkateUpSounds = new[] { clips[3] }, FootstepSounds = new[] { clips[4] }, ZapSound = clips[5], SkateLoopSound = clips[6]
		};
		Assert.Equal(clips, new[] { sounds.GetRandomLand(), sounds.GetRandomJump(), sounds.GetRandomSkateDown(),
			sounds.GetRandomSkateUp(), sounds.GetRandomFootStep(), sounds.GetZap(), sounds.GetSkateLoop() });
		// GetRandomWalk is expected to draw from the footstep clips.
		Assert.Same(clips[4], sounds.GetRandomWalk());
	}
}
