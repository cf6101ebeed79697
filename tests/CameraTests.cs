/*
 * Each test builds the island scene through IslandScene, moves the player character or feeds
 * mouse, wheel and touch input, and steps frames with Engine. It then compares camera position,
 * facing and zoom with numbers worked out by hand. Start must run before character or iso is read;
 * the GetScaleFactor test calls only a static method and needs no scene. The constructor and
 * Dispose both reset the shared static flags, platform and screen size, because xUnit makes a new
 * instance for each test while statics carry over between tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Job 14: the iso follow camera with its zoom and drag, the third-person camera, camera switching.
public class CameraTests : IDisposable
{
	Transform character;
	Camera iso;

	/// <summary>
	/// Screen is set to 1024 by 768 here; the landscape pan expectations divide by that width.
	/// </summary>
	static void ResetStatics()
	{
		IsoCameraFollow.pause = CameraDrag.isDrag = ControlMoveTarget.isDrag = IsoCameraZoom.isZoom = CameraThirdPerson.pause = false;
		Control.enableControl = Control.enableTargetChange = Control.enableCharacterMove = true;
		Control.currentTarget = null;
		GUIUtility.hotControl = 0;
		Application.platform = RuntimePlatform.LinuxPlayer;
		Screen.width = 1024;
		Screen.height = 768;
	}

	/// <summary>
	/// Wait(4) steps four seconds of 0.1 s frames, so the iso camera has settled at its rest before
	/// anything is measured.
	/// </summary>
	void Start(RuntimePlatform platform = RuntimePlatform.LinuxPlayer)
	{
		Application.platform = platform;
		IslandScene.Start();
		character = PlayerCharacter.instance.character.transform;
		character.position = new Vector3(3, 0, -2);
		iso = GameObject.Find("IsoCamera").camera;
		Engine.Wait(4);
	}

	public CameraTests() { ResetStatics(); }
	public void Dispose() { ResetStatics(); }

	static void Near(Vector3 expected, Vector3 actual, float tolerance = 1e-3f)
	{
		Assert.True((expected - actual).magnitude < tolerance, "expected " + expected + " got " + actual);
	}

	// Where the iso camera rests: 10 back on x and z, 5 up, then pulled back along its view by the zoom.
	Vector3 Rest(float zoom) { return character.position + new Vector3(-10, 5, -10) - iso.transform.forward * zoom; }

	[Fact]
	public void IsoCameraFollowsAtDistanceHeightAndZoom()
	{
		Start();
		// With the default zoom of 10, the camera sits 10 units back along its view from the
		// offset point.
		Near(Rest(10), iso.transform.position);
		character.position = new Vector3(-4, 0, 6);
		Engine.Wait(4);
		Near(Rest(10), iso.transform.position);

		// A new target: the camera is at its rest the next frame, with no lerp from the old one
		Transform other = new GameObject("other").transform;
		other.position = new Vector3(6, 0, 6);
		IsoCameraFollow.SetTarget(other);
		Engine.Step();
		Near(other.position + new Vector3(-10, 5, -10) - iso.transform.forward * 10, iso.transform.position);
	}

	[Fact]
	public void SittingSnapsWithoutZoomAndEndsADragPause()
	{
		Start();
		IsoCameraFollow.Pause();
		PlayerCharacter.instance.currentAction = "sit";
		character.position = new Vector3(5, 0, 5);
		Engine.Step();
		Assert.False(IsoCameraFollow.pause);
		Near(character.position + new Vector3(-10, 5, -10), iso.transform.position);
	}

	[Fact]
	public void DragPausesFollowUntilFollowOrCharacterMoveOff()
	{
		Start();
		IslandScene.Drag(100, 0);
		Assert.True(IsoCameraFollow.pause);
		Vector3 dragged = iso.transform.position;
		character.position = new Vector3(8, 0, 8);
		Engine.Wait(2);
		Near(dragged, iso.transform.position);

		IsoCameraFollow.Follow();
		Engine.Wait(4);
		Near(Rest(10), iso.transform.position);

		IslandScene.Drag(100, 0);
		Assert.True(IsoCameraFollow.pause);
		Control.enableCharacterMove = false;
		Engine.Wait(4);
		Assert.False(IsoCameraFollow.pause);
		Near(Rest(10), iso.transform.position);
	}

	[Fact]
	public void WheelZoomsWithinMaxAndMinZoom()
	{
		Start();
		// A positive wheel value lowers zoom: 0.5 takes it from 10 to 7.5, while 10 and -10 end at
		// the limits 5 and 20.
		IslandScene.Scroll(0.5f);
		Assert.Equal(7.5f, IsoCameraZoom.instance.zoom, 3);
		Engine.Wait(4);
		Near(Rest(7.5f), iso.transform.position);
		IslandScene.Scroll(10);
		Assert.Equal(5f, IsoCameraZoom.instance.zoom, 3);
		IslandScene.Scroll(-10);
		Assert.Equal(20f, IsoCameraZoom.instance.zoom, 3);
	}

	/// <summary>
	/// Replaces all touches with Moved ones at the given points and steps one frame; called with no
	/// points, the frame has no touches.
	/// </summary>
	static void Touches(params (float x, float y)[] points)
	{
		Input.touches.Clear();
		foreach (var p in points) Input.touches.Add(new Touch { position = new Vector2(p.x, p.y), phase = TouchPhase.Moved });
		Engine.Step();
	}

	[Fact]
	public void PinchZoomsFromFrameToFrameAndRestartsWithoutAJump()
	{
		Start();
		// The first two-finger frame only records the 100 px spread, so zoom stays 10.
		Touches((400, 300), (500, 300));
		Assert.Equal(10f, IsoCameraZoom.instance.zoom, 3);
		// The spread goes from 100 to 120: the scale factor is 120 / 100 / 10 = 0.12, and zoom
		// drops by 0.12 × 5 to 9.4.
		Touches((400, 300), (520, 300));
		Assert.Equal(10 - 0.12f * 5, IsoCameraZoom.instance.zoom, 3);
		// Back to 100: the factor is -100 / 120 / 10 ≈ -0.0833, so zoom rises by about 0.4167 to
		// about 9.8167.
		Touches((400, 300), (500, 300));
		float zoom = 10 - 0.6f + 100f / 120 / 10 * 5;
		Assert.Equal(zoom, IsoCameraZoom.instance.zoom, 3);
		// Lifting the fingers ends the pinch, so the next 300 px spread starts a new one with
		// nothing to compare and zoom does not jump.
		Touches();
		Touches((400, 300), (700, 300));
		Assert.Equal(zoom, IsoCameraZoom.instance.zoom, 3);
	}

	[Fact]
	public void ScaleFactorIsSignedByDirectionAndZeroWithoutDistance()
	{
		Vector2 a = new Vector2(0, 0), b = new Vector2(100, 0), c = new Vector2(120, 0);
		// GetScaleFactor takes the current pair and then the previous pair: spreading from 100 to
		// 120 gives 120 / 100 / 10, and narrowing gives the current-to-previous ratio over 10,
		// negated.
		Assert.Equal(0.12f, IsoCameraZoom.GetScaleFactor(a, c, a, b), 4);
		Assert.Equal(-100f / 120 / 10, IsoCameraZoom.GetScaleFactor(a, b, a, c), 4);
		Assert.Equal(0f, IsoCameraZoom.GetScaleFactor(a, a, a, b));
	}

	// Viewport fractions weighted by right.x (0.707) and forward.y (-0.5); landscape x by 1.2, portrait y by 1.5.
	[Fact]
	public void MousePanMovesByDragSpeedOnLandscapeAndPortrait()
	{
		Start();
		Vector3 before = iso.transform.position;
		IslandScene.Drag(100, 0);
		// 100 / 1024 × -0.7071 × 5 × 1.2 ≈ -0.414 along the camera's right axis.
		Near(before + iso.transform.right * (-0.7071f * 100 / 1024 * 5 * 1.2f), iso.transform.position);

		// Portrait: the screen is 768 wide and 1024 high, so the vertical drag divides by 1024 and
		// takes the 1.5 factor: 100 / 1024 × -0.5 × 5 × 1.5 ≈ -0.366 along up.
		Screen.width = 768;
		Screen.height = 1024;
		before = iso.transform.position;
		IslandScene.Drag(0, 100);
		Near(before + iso.transform.up * (-0.5f * 100 / 1024 * 5 * 1.5f), iso.transform.position);
	}

	[Fact]
	public void TouchPansWithOneTouchOnPhones()
	{
		Start(RuntimePlatform.Android);
		Vector3 before = iso.transform.position;
		// Six frames of one touch from x 512 to 612 move it 100 px in five steps; the expected
		// shift is 100 / 1024 × -0.7071 × 6 ≈ -0.414 along right, and the empty frame after them
		// ends the drag.
		for (int i = 0; i <= 5; i++) Touches((512 + 20 * i, 384));
		Input.touches.Clear();
		Engine.Step();
		Assert.False(CameraDrag.isDrag);
		Near(before + iso.transform.right * (-0.7071f * 100 / 1024 * 6), iso.transform.position);
	}

	[Fact]
	public void NoPanWhileMovingATargetOrWhileTheGuiHoldsThePointer()
	{
		Start();
		Vector3 before = iso.transform.position;
		// A target drag in progress, and then a GUI control holding the pointer, must each block
		// the pan: neither drag may pause following or move the camera.
		ControlMoveTarget.isDrag = true;
		IslandScene.Drag(100, 50);
		ControlMoveTarget.isDrag = false;
		GUIUtility.hotControl = 1;
		IslandScene.Drag(100, 50);
		Assert.False(IsoCameraFollow.pause);
		Near(before, iso.transform.position);
	}

	static Camera ThirdPersonCamera() { return IslandScene.thirdPersonCamera.camera; }

	[Fact]
	public void ThirdPersonFollowsAtItsRelativePositionLookingAtTheTarget()
	{
		Start();
		Camera third = ThirdPersonCamera();
		GameCamera.ChangeCurrentCamera(third);
		Engine.Wait(6);
		// Offset (0, 3, -6) from the character; forward points back at it, (0, -3, 6) normalized ≈
		// (0, -0.447, 0.894), checked within 0.01.
		Near(character.position + new Vector3(0, 3, -6), third.transform.position, 0.01f);
		Near(new Vector3(0, -3, 6).normalized, third.transform.forward, 0.01f);

		CameraThirdPerson.Pause();
		Vector3 paused = third.transform.position;
		character.position = new Vector3(0, 0, 10);
		Engine.Wait(2);
		Near(paused, third.transform.position);
		CameraThirdPerson.Follow();
		Engine.Wait(6);
		Near(character.position + new Vector3(0, 3, -6), third.transform.position, 0.01f);

		// A new target: the camera jumps to its offset at once
		Transform other = new GameObject("other").transform;
		other.position = new Vector3(6, 0, 6);
		// Checked with no Step in between, so SetTarget itself places the camera.
		CameraThirdPerson.SetTarget(other);
		Near(other.position + new Vector3(0, 3, -6), third.transform.position);
	}

	[Fact]
	public void CurrentCameraFallsBackToMainAndSwitches()
	{
		Start();
		GameCamera.current = null;
		Assert.Same(iso, GameCamera.GetCurrent());

		Camera third = ThirdPersonCamera();
		GameCamera.ChangeCurrentCamera(third);
		Engine.Step();
		Assert.Same(third, GameCamera.GetCurrent());
		Assert.False(iso.gameObject.activeSelf);
		Assert.True(third.gameObject.activeSelf);

		GameCamera.ResetCurrentCamera();
		Engine.Step();
		Assert.Same(iso, GameCamera.GetCurrent());
		Assert.True(iso.gameObject.activeSelf);
		Assert.False(third.gameObject.activeSelf);
	}
}
