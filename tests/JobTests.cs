/*
 * Builds the example scene before each test and drives Engine.Frame through helpers that hold the
 * four axes for some frames, or press Pause or click for one frame. Each test then checks
 * positions, rotations, volumes, screen settings and what OnGUI drew. At the fixed step of 1/60 s,
 * 60 frames make one second, which scales the expected speeds.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

//The scripts share static state (pause, Input, Time, Screen), so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
	/// <summary>
	/// xUnit makes a new instance per test, so this resets, before each one, the statics that
	/// Engine.Clear in Build leaves alone.
	/// </summary>
	public JobTests()
	{
		Application.isWebPlayer = Application.hasQuit = false;
		Screen.SetResolution(800, 600, false);
	}

	/// <summary>
	/// Sets all four axes on each call, so one left out is 0: Frames(120) after Frames(1, mouseX:
	/// 3) holds the mouse still.
	/// </summary>
	static void Frames(int count, float vertical = 0, float horizontal = 0, float mouseX = 0, float mouseY = 0)
	{
		Input.axes["Vertical"] = vertical;
		Input.axes["Horizontal"] = horizontal;
		Input.axes["Mouse X"] = mouseX;
		Input.axes["Mouse Y"] = mouseY;
		for(int frame = 0; frame < count; frame++)
		{
			Engine.Frame();
		}
	}

	static void Pause()
	{
		Input.buttonsDown.Add("Pause");
		Frames(1);
	}

	static void Click(float x, float y)
	{
		Input.click = new Vector2(x, y);
		Frames(1);
	}

	//The position change over one more frame.
	static Vector3 Step(Transform transform, float vertical = 0, float horizontal = 0)
	{
		Vector3 before = transform.position;
		Frames(1, vertical, horizontal);
		return transform.position - before;
	}

	static void Near(Vector3 expected, Vector3 actual, int precision = 4)
	{
		Assert.Equal(expected.x, actual.x, precision);
		Assert.Equal(expected.y, actual.y, precision);
		Assert.Equal(expected.z, actual.z, precision);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void WalkEasesUpToItsSpeedsAlongItsFacingAndStaysOnTheGround(bool rigidbodyPlayer)
	{
		Transform player = Program.Build(rigidbodyPlayer).player.transform;
		// One frame of Mouse X at 3 settles at heading 90, facing +x. Full walk input then steps
		// 5/60 along x and 1/60 toward -z: 5 per second forward and 1 sideways.
		Frames(1, mouseX: 3);
		Frames(120);
		Assert.Equal(90, Program.Heading(player), 1);
		// Straight from standing, one frame of full input moves under 0.01, as the speed eases up.
		Assert.True(Step(player, 1, 1).magnitude < 0.01f);
		Frames(600, 1, 1);
		Near(new Vector3(5 / 60f, 0, -1 / 60f), Step(player, 1, 1));
		Assert.Equal(0, player.position.y);
	}

	[Fact]
	public void MouseLookYawsTheBodyAndPitchesTheCameraEased()
	{
		Scene scene = Program.Build(false);
		// One frame of 1 on both mouse axes settles at 30 degrees of yaw and 30 upward, Pitch
		// counting degrees below the horizon.
		Frames(1, mouseX: 1, mouseY: 1);
		Assert.InRange(Program.Heading(scene.player.transform), 0.1, 29);
		Frames(120);
		Assert.Equal(30, Program.Heading(scene.player.transform), 1);
		Assert.Equal(-30, Program.Pitch(scene.camera.transform), 1);
	}

	[Fact]
	public void PitchIsHeldAtMaxYLook()
	{
		Scene scene = Program.Build(false);
		Frames(1, mouseY: -10);
		Frames(120);
		Assert.Equal(80, Program.Pitch(scene.camera.transform), 1);
	}

	[Fact]
	public void HeadBobsWhileOnTheGroundAndAntennaeAndJawFollowLook()
	{
		Scene scene = Program.Build(false);
		Transform camera = scene.camera.transform, antenna = scene.antenna.transform, jaw = scene.jaw.transform;
		Frames(60, 1);
		Assert.NotEqual(0, camera.localPosition.y, 2);
		Assert.Equal(-camera.localPosition.y / 2, antenna.localPosition.y, 5);
		Frames(1, 1, mouseX: 1);
		Assert.True(jaw.localPosition.x > 0.01f);
		Assert.Equal(jaw.localPosition.x, antenna.localPosition.x, 5);
		// Lifted so the stub controller stops reporting the ground; the bob eases for some frames
		// and is still by 30 frames in.
		scene.player.transform.position = new Vector3(0, 100, 0);
		float onGround = camera.localPosition.y;
		Frames(6, 1);
		Assert.NotEqual(onGround, camera.localPosition.y, 4);
		Frames(24, 1);
		float inAir = camera.localPosition.y;
		Frames(10, 1);
		Assert.Equal(inAir, camera.localPosition.y);
	}

	[Fact]
	public void FootstepVolumeFollowsWalkingSpeed()
	{
		AudioSource audio = Program.Build(false).player.GetComponent<AudioSource>();
		Frames(600, 1);
		Assert.Equal(1, audio.volume, 2);
		Frames(600, horizontal: 1);
		Assert.Equal(0.2, audio.volume, 2);
		Frames(600);
		Assert.Equal(0, audio.volume, 2);
	}

	[Fact]
	public void PauseShowsTheMenuAndFreesTheCursorThenHidesAndLocks()
	{
		Program.Build(false);
		Frames(1);
		Assert.True(Screen.lockCursor);
		Pause();
		Assert.False(Screen.lockCursor);
		Assert.Contains("Audio Volume", GUI.drawn);
		Pause();
		Assert.True(Screen.lockCursor);
		Assert.Empty(GUI.drawn);
	}

	[Fact]
	public void PauseMenuSlidersSetVolumeFieldOfViewAndSensitivityAndTheChannelButtonOpensItsUrl()
	{
		Scene scene = Program.Build(false);
		StringWriter output = new StringWriter();
		// Catches what Application.OpenURL prints. The clicks are points on the 800x600 screen,
		// one frame each, so these values hold only while the menu keeps its controls there.
		Console.SetOut(output);
		Pause();
		Click(350, 250);
		Click(400, 300);
		Click(400, 370);
		Click(400, 520);
		Pause();
		Assert.Equal(0.25, AudioListener.volume, 4);
		Assert.Equal(115, scene.camera.GetComponent<Camera>().fieldOfView, 3);
		Assert.Equal(2.505, (float)scene.script.lookSensitivity, 4);
		Assert.Contains("https://www.youtube.com/user/SampleDevChannel", output.ToString());
	}

	[Fact]
	public void QuitOnlyOutsideAWebPlayerAndFullScreenOnlyInsideOne()
	{
		Program.Build(false);
		Pause();
		Assert.DoesNotContain(GUI.drawn, text => text.Contains("Full Screen"));
		Click(400, 410);
		Assert.True(Application.hasQuit);
		Application.hasQuit = false;
		Application.isWebPlayer = true;
		Frames(1);
		Assert.DoesNotContain(GUI.drawn, text => text.Contains("Quit"));
		// In a web player this click picks the last and largest entry of Screen.resolutions,
		// 1920x1080, full screen.
		Click(400, 160);
		Assert.Equal(1920, Screen.width);
		Assert.Equal(1080, Screen.height);
		Assert.True(Screen.fullScreen);
		Frames(1);
		Assert.True(Screen.lockCursor);
		Assert.False(Application.hasQuit);
	}

	[Fact]
	public void RigidbodyPlayerIsGroundedOnlyByAContactWithinSlopeLimitUntilItLeaves()
	{
		Scene scene = Program.Build(true);
		Transform player = scene.player.transform;
		Frames(120);
		// On the first step the player still counts as grounded from its last contact and sinks
		// only 0.1 per second. That MovePosition then sends OnCollisionExit, and the player falls
		// faster.
		player.position = new Vector3(0, 2, 0);
		Assert.Equal(-0.1f / 60, Step(player).y, 5);
		Assert.True(Step(player).y < -0.003f);
		// (1, 0.2, 0) is about 79 degrees from up, too steep to ground the player; (0.5, 1, 0)
		// below is about 27 degrees and does.
		scene.player.SendMessage("OnCollisionStay", new Collision { contacts = new[] { new ContactPoint { normal = new Vector3(1, 0.2f, 0) } } });
		Assert.True(Step(player).y < -0.003f);
		scene.player.SendMessage("OnCollisionStay", new Collision { contacts = new[] { new ContactPoint { normal = new Vector3(0.5f, 1, 0) } } });
		Assert.Equal(-0.1f / 60, Step(player).y, 5);
	}

	//Degrees turned from one heading to the next, the short way round.
	static float Turn(float from, float to) => (to - from + 540) % 360 - 180;

	[Fact]
	public void AntStartsAtARandomHeadingTurnsSteadilyAndWalksForwardOnTheGround()
	{
		// Each frame turns 25/60 degrees and steps 10/60 along the new forward. Turn takes the
		// short way round: Turn(350, 10) = (10 - 350 + 540) % 360 - 180 = 20.
		Transform firstAnt = Program.Build(false).ant.transform;
		Frames(1);
		float first = Program.Heading(firstAnt);
		Transform ant = Program.Build(false).ant.transform;
		Frames(1);
		float start = Program.Heading(ant);
		Assert.NotEqual(first, start);
		Vector3 step = Step(ant);
		Assert.Equal(25 / 60f, Math.Abs(Turn(start, Program.Heading(ant))), 3);
		Near(ant.forward * (10 / 60f), step);
		Assert.Equal(0, ant.position.y);
	}

	[Fact]
	public void AntTurnFlipsWhenItsTimerRunsOut()
	{
		Scene scene = Program.Build(false);
		Transform ant = scene.ant.transform;
		AntAI antAI = scene.ant.GetComponent<AntAI>();
		// A zero timer flips the turn each frame, so two turns in a row are equal and opposite; a
		// huge timer holds one direction, 25 degrees over 60 frames.
		antAI.turnRandomTime = 0;
		Frames(1);
		float start = Program.Heading(ant);
		Frames(1);
		float middle = Program.Heading(ant);
		Frames(1);
		Assert.Equal(-Turn(start, middle), Turn(middle, Program.Heading(ant)), 3);
		antAI.turnRandomTime = 1000000;
		Frames(2);
		start = Program.Heading(ant);
		Frames(60);
		Assert.Equal(25, Math.Abs(Turn(start, Program.Heading(ant))), 1);
	}

	[Fact]
	public void AntBodyTurnsEasedToStandOnTheSurfaceItTouches()
	{
		Scene scene = Program.Build(false);
		Transform body = scene.antBody.transform;
		Vector3 normal = new Vector3(0.6f, 0.8f, 0);
		Frames(1);
		// Lifted so the stub controller, which sends a hit with normal up on each grounded Move,
		// can't overwrite this one; (0.6, 0.8, 0) is about 37 degrees from up.
		scene.ant.transform.position = new Vector3(0, 100, 0);
		scene.ant.SendMessage("OnControllerColliderHit", new ControllerColliderHit { normal = normal });
		Frames(1);
		Near(normal, body.rotation * Vector3.up);
		// At rotateSmooth 30 the return to up is eased: part way after one frame, and done after
		// 20 more.
		scene.ant.GetComponent<AntAI>().rotateSmooth = 30;
		scene.ant.SendMessage("OnControllerColliderHit", new ControllerColliderHit { normal = Vector3.up });
		Frames(1);
		Assert.InRange(Vector3.Angle(Vector3.up, body.rotation * Vector3.up), 1, 35);
		Frames(20);
		Near(Vector3.up, body.rotation * Vector3.up);
	}

	[Fact]
	public void TextureOffsetGrowsByItsSpeedsPerSecond()
	{
		Material material = Program.Build(false).wall.GetComponent<Renderer>().material;
		// 120 frames are 2 s: y reaches 1 from the ySpeed of 0.5 set in Build.
		Frames(120);
		Assert.Equal(2, material.GetTextureOffset("_MainTex").x, 3);
		Assert.Equal(1, material.GetTextureOffset("_MainTex").y, 3);
	}

	[Fact]
	public void SkyCameraTakesTheMainCameraRotationAndFieldOfView()
	{
		Scene scene = Program.Build(false);
		Transform sky = scene.sky.transform, camera = scene.camera.transform;
		sky.camera.fieldOfView = 30;
		Frames(10, mouseX: 1, mouseY: 1);
		Near(camera.forward, sky.forward, 5);
		Near(camera.rotation * Vector3.up, sky.rotation * Vector3.up, 5);
		Assert.Equal(60, sky.camera.fieldOfView);
	}
}
