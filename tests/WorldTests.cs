/*
 * Tests for the jeep's driving controls, deer movement, spline paths, follow cameras, person
 * spawning by level and destructible targets. BuildJeep gives the Driving component its HUD
 * buttons as boxes placed where the main camera sees them, plus the jeep itself. It can also add a
 * crime scene point with a man. Touch holds a touch for a single frame and then clears it, while
 * clicks come from Host's mouse helpers. Positions and angles are checked after fixed frame counts
 * or run times.
 */
using UnityEngine;
using Xunit;

public class WorldTests : Host
{
	/// <summary>
	/// The optional crime scene adds a CrimeScenePoint with a marker and a jeepSwitchingMan child.
	/// One frame is stepped before returning.
	/// </summary>
	Driving BuildJeep(bool crimeScene)
	{
		var driving = Make("controls").AddComponent<Driving>();
		driving.HudCamera = Program.MainCamera().GetComponent<Camera>();
		driving.raceButton = Box("race", null, 4, -3);
		driving.breakButton = Box("brake", null, -4, -3);
		driving.sirenButton = Box("siren", null, 0, 3);
		driving.lightButton = Box("light", null, 4, 3);
		driving.lightButton.AddComponent<SpriteRenderer>();
		driving.rightHeadLights = Make("rightHeadLights");
		driving.leftHeadLights = Make("leftHeadLights");
		driving.firingSpot = Make("firingSpot");
		driving.vControl = Make("jeep").AddComponent<VehicleControl>();
		if (crimeScene)
		{
			var point = Make("CrimeScenePoint");
			Make("marker", point);
			Make("man", point).AddComponent<jeepSwitchingMan>();
		}
		Engine.Frame();
		return driving;
	}

	/// <summary>
	/// The touches are cleared after the frame, so the phase is seen for exactly one frame.
	/// </summary>
	static void Touch(GameObject button, TouchPhase phase)
	{
		Input.SetTouches(new Touch { position = Camera.main.WorldToScreenPoint(button.transform.position), phase = phase });
		Engine.Frame();
		Input.SetTouches();
	}

	[Fact]
	public void RaceDrivesBrakeBacksAndLiftingTheTouchStops()
	{
		// After Began on race, the jeep is at z = 20.4 after 1 s. Ended stops it, so z stays the
		// same for the next second. Began on brake moves it back by more than 0.9 within 1 s.
		Driving driving = BuildJeep(false);
		Transform jeep = driving.vControl.transform;
		Touch(driving.raceButton, TouchPhase.Began);
		Engine.Run(1);
		Assert.Equal(20.4f, jeep.position.z, 2);
		Touch(driving.raceButton, TouchPhase.Ended);
		Engine.Run(1);
		Assert.Equal(20.4f, jeep.position.z, 2);
		Touch(driving.breakButton, TouchPhase.Began);
		Engine.Run(1);
		Assert.True(jeep.position.z < 20.4f - 0.9f);
	}

	[Fact]
	public void LightButtonTogglesTheHeadlightsAndItsSprite()
	{
		// The first click switches both headlights off and shows the "light2" sprite. The second
		// click turns them back on with "light".
		Driving driving = BuildJeep(false);
		Click(driving.lightButton);
		Assert.False(driving.rightHeadLights.activeSelf || driving.leftHeadLights.activeSelf);
		Assert.Equal("light2", driving.lightButton.GetComponent<SpriteRenderer>().sprite.name);
		Click(driving.lightButton);
		Assert.True(driving.rightHeadLights.activeSelf && driving.leftHeadLights.activeSelf);
		Assert.Equal("light", driving.lightButton.GetComponent<SpriteRenderer>().sprite.name);
	}

	[Fact]
	public void SirenOpensTheDoorOnlyAtTheCrimeScene()
	{
		// The firing spot starts inactive. The siren opens the door only once the man's
		// reachedOnCrimeScene is true.
		Driving driving = BuildJeep(true);
		Assert.False(driving.firingSpot.activeSelf);
		Click(driving.sirenButton);
		Assert.False(driving.DoorIsOpen);
		GameObject.Find("man").GetComponent<jeepSwitchingMan>().reachedOnCrimeScene = true;
		Click(driving.sirenButton);
		Assert.True(driving.DoorIsOpen);
	}

	[Fact]
	public void DeerWalkToTheirPlacesAtTwoUnitsASecondAndAreKinematic()
	{
		// The deer starts at x = 4 with a target of x = 10. At 1.54 s it is about 7, its Rigidbody
		// is kinematic and the child's animation is not playing. It is at exactly 10 after a
		// further 1.6 s.
		var herd = With<DeerMovementScript>("herd");
		var deer = Make("deer", null, 4);
		Make("model", deer).AddComponent<Animation>().Play("Walk");
		deer.AddComponent<Rigidbody>();
		deer.AddComponent<DeerAnimator>();
		herd.deers = new[] { deer.transform };
		herd.movePos = new[] { new Vector3(10, 0, 0) };
		Engine.Run(1.54f);
		Assert.True(deer.GetComponent<Rigidbody>().isKinematic);
		Assert.False(deer.transform.GetChild(0).animation.isPlaying);
		Assert.Equal(7f, deer.transform.position.x, 1);
		Engine.Run(1.6f);
		Assert.Equal(10f, deer.transform.position.x, 3);
	}

	[Fact]
	public void CustomPathTravelsTheSplineThroughItsPoints()
	{
		// The path's children a (0, 0), b (5, 2) and c (10, 0) are its points. Within 150 frames
		// the mover peaks near b's height and stops at c.
		var path = Make("path");
		Make("a", path, 0, 0);
		Make("b", path, 5, 2);
		Make("c", path, 10, 0);
		var mover = With<CustomPath>("mover");
		mover.pathObject = path;
		float highest = 0;
		for (int i = 0; i < 150; i++)
		{
			Engine.Frame();
			highest = System.Math.Max(highest, mover.transform.position.y);
		}
		Assert.InRange(highest, 1.8f, 2.2f);
		Assert.Equal(10f, mover.transform.position.x, 3);
		Assert.Equal(0f, mover.transform.position.y, 3);
	}

	[Fact]
	public void CamerasFollowTheirTarget()
	{
		// The target is turned 90° and moved to (3, 0, 4). FollowTransform takes z = 4 and faces
		// +x. SmoothFollow keeps y = 5, moves to x = 3, z = −6, and looks at the target. The
		// direction (0, −5, 10) normalized gives a forward z of 10/√125 ≈ 0.894.
		var target = Make("target");
		target.transform.rotation = Quaternion.Euler(0, 90, 0);
		var follow = With<FollowTransform>("follow");
		follow.faceForward = true;
		follow.SetTarget(target.transform);
		var smooth = With<SmoothFollow>("smooth");
		smooth.SetTarget(target.transform);
		smooth.transform.position = new Vector3(0, 5, 0);
		target.transform.position = new Vector3(3, 0, 4);
		Engine.Frame();
		Assert.Equal(4f, follow.transform.position.z);
		Assert.Equal(1f, follow.transform.forward.x, 3);
		Assert.Equal(3f, smooth.transform.position.x);
		Assert.Equal(5f, smooth.transform.position.y);
		Assert.Equal(-6f, smooth.transform.position.z, 3);
		Assert.Equal(0.894f, smooth.transform.forward.z, 3);
	}

	[Theory]
	[InlineData("Level5", 280f, 245f)]
	[InlineData("Level8", 95f, 95f)]
	[InlineData("Level9", 200f, 250f)]
	[InlineData("Level10", 200f, 250f)]
	[InlineData("Level2", 0f, 0f)]
	public void PeopleSpawnAtTheirPointsFacingByLevel(string level, float yaw0, float yaw1)
	{
		// The two originals are built inactive, and the spawned "(Clone)" copies appear at point0
		// (x = 1) and point1 (x = 2). Their yaw depends on the loaded level: Level2 leaves both at
		// 0.
		Load(level, () =>
		{
			var manager = With<PersonAreaManager>("people");
			manager.personPoints = Make("points");
			Make("point0", manager.personPoints, 1, 0);
			Make("point1", manager.personPoints, 2, 0);
			manager.Persons = new[] { Make("general"), Make("officer") };
			foreach (var person in manager.Persons) person.SetActive(false);
		});
		Transform general = GameObject.Find("general(Clone)").transform, officer = GameObject.Find("officer(Clone)").transform;
		Assert.Equal(1f, general.position.x);
		Assert.Equal(2f, officer.position.x);
		Assert.Equal(yaw0, general.eulerAngles.y, 2);
		Assert.Equal(yaw1, officer.eulerAngles.y, 2);
	}

	[Fact]
	public void OilTankAndJetAreDestroyedOnExactlyTheThirdHit()
	{
		// Each target reports destruction only on its third DoDamage call; a fourth call returns
		// false again.
		var tank = With<OilTank>("tank");
		var jet = With<JetF16>("jet");
		Assert.Equal(new[] { false, false, true, false }, new[] { tank.DoDamage(), tank.DoDamage(), tank.DoDamage(), tank.DoDamage() });
		Assert.Equal(new[] { false, false, true, false }, new[] { jet.DoDamage(), jet.DoDamage(), jet.DoDamage(), jet.DoDamage() });
	}
}
