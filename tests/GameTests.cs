/*
 * Each test rebuilds the level in its constructor and drives it with the same command lines that
 * Program.Do parses. It then checks the wheel colliders, transforms, sounds, animations and static
 * game flags that the scripts change. Helpers read the same objects by name that Level.Build
 * creates. Most tests run "frames 1" before sending anything, because the first frame is what runs
 * each script's Start.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The stand-in's world is static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests {

	/// <summary>
	/// xUnit makes a new instance for each test, so Build runs before every one and clears what the
	/// previous test left behind.
	/// </summary>
	public GameTests () {
		Level.Build();
	}

	/// <summary>
	/// Unlike Main, no state is printed and an exception is not caught, so an unknown command or a
	/// missing receiver fails the test.
	/// </summary>
	static void Do (params string[] lines) {
		foreach (string line in lines) {
			Program.Do(line);
		}
	}

	/// <summary>
	/// GameObject.Find skips inactive objects, so asking for a hidden object gives a
	/// NullReferenceException here.
	/// </summary>
	static T Get<T> (string name) where T : Component {
		return GameObject.Find(name).GetComponent<T>();
	}

	/// <summary>
	/// The order is Wheel0 to Wheel3; these tests expect steering on 0 and 1 and motor torque on 2
	/// and 3 unless four-wheel drive is on.
	/// </summary>
	static float[] Wheels (System.Func<WheelCollider, float> value) {
		return Enumerable.Range(0, 4).Select(i => value(Get<WheelCollider>("Wheel" + i))).ToArray();
	}

	static float Total () {
		return Get<Rotation>("Truck").total;
	}

	/// <summary>
	/// Reads the first Rigidbody below each BucketStone, which is its Stone child.
	/// </summary>
	static bool[] Kinematic () {
		return Get<CarController>("Truck").BucketStone.Select(s => s.GetComponentInChildren<Rigidbody>().isKinematic).ToArray();
	}

	[Fact]
	public void GasDrivesTheWheelsAndTheBrakeHoldsThem () {
		Do("frames 1", "send Truck gasTrue", "frames 1");
		Assert.Equal(new[] { 0f, 0f, 9f, 9f }, Wheels(w => w.motorTorque));
		Do("send Truck gasFalse", "frames 1");
		Assert.Equal(new[] { 0f, 0f, 0f, 0f }, Wheels(w => w.motorTorque));
		// No message sets four-wheel drive, so the test sets the field directly; after that all
		// four wheels get the 9 that only wheels 2 and 3 had before.
		Get<CarController>("Truck").isFourWheelDrive = true;
		Do("send Truck gasTrue", "frames 1");
		Assert.Equal(new[] { 9f, 9f, 9f, 9f }, Wheels(w => w.motorTorque));
		Do("send Truck brakeTrue", "frames 1");
		Assert.Equal(new[] { 200f, 200f, 200f, 200f }, Wheels(w => w.brakeTorque));
		Assert.True(Get<AudioSource>("Brakesound").isPlaying);
	}

	[Fact]
	public void ChangeGearReversesTheTorqueAndSwapsTheSprite () {
		CarController car = Get<CarController>("Truck");
		// In reverse the same gas gives -9 instead of 9, and a second changeGear restores both the
		// sign and the forward sprite.
		Do("frames 1", "send Truck changeGear", "send Truck gasTrue", "frames 1");
		Assert.Equal(-9f, Get<WheelCollider>("Wheel2").motorTorque);
		Assert.Same(car.gearR, car.GearButton.sprite);
		Do("send Truck changeGear", "frames 1");
		Assert.Equal(9f, Get<WheelCollider>("Wheel2").motorTorque);
		Assert.Same(car.gearF, car.GearButton.sprite);
	}

	[Fact]
	public void KeysAndAMouseDragTurnTheFrontWheelsAndReleaseCentresThem () {
		// Three frames at axis 1 give a total of 24, or 8 per frame. The wheels show 24 / 30 =
		// 0.8, and the later 69 gives 69 / 30 = 2.3.
		Do("frames 1", "axis 1", "frames 3", "axis 0");
		Assert.Equal(24f, Total());
		Assert.Equal(new[] { 0.8f, 0.8f, 0f, 0f }, Wheels(w => w.steerAngle));
		// A drag from 45 to 90 degrees below the wheel's centre turns it 45 degrees clockwise.
		Do("mouse down 248 292", "frames 1", "mouse drag 148 292", "frames 1");
		Assert.Equal(69f, Total());
		Assert.Equal(2.3f, Get<WheelCollider>("Wheel1").steerAngle, 4);
		Do("mouse up 148 292", "frames 5");
		Assert.Equal(0f, Total());
		Assert.Equal(new[] { 0f, 0f, 0f, 0f }, Wheels(w => w.steerAngle));
	}

	[Fact]
	public void ATouchDragTurnsTheWheelAndReleaseCentresIt () {
		// Above the centre, from 45 to 90 degrees, the drag turns the wheel anticlockwise.
		Do("platform Android", "frames 1", "touch Began 248 492", "frames 1", "touch Moved 148 492", "frames 1");
		Assert.Equal(-45f, Total());
		Assert.Equal(-1.5f, Get<WheelCollider>("Wheel0").steerAngle, 4);
		Do("touch Ended 148 492", "frames 4");
		Assert.Equal(0f, Total());
		Assert.Equal(0f, Get<WheelCollider>("Wheel0").steerAngle);
		// Finger 1 holds the gas and lifts: the steering finger moves from index 1 to 0, and
		// finger 1 comes back at index 1. Only the steering finger releases the wheel.
		Do("touch Began 1000 100 1", "frames 1", "touch Began 248 492", "frames 1", "touch Moved 148 492", "frames 1");
		Do("touch Ended 1000 100 1", "frames 1", "touch Began 1000 100 1", "frames 1", "touch Ended 1000 100 1", "frames 4");
		Assert.Equal(-45f, Total());
		Do("touch Began 1000 100 1", "frames 1", "touch Ended 148 492", "frames 4");
		Assert.Equal(0f, Total());
	}

	[Fact]
	public void SteeringTotalIsClampedAt270EitherWay () {
		// Forty frames at 8 would be 320, so the total stops at 270. Eighty frames at -8 would
		// take it to -370, so it stops at -270.
		Do("frames 1", "axis 1", "frames 40");
		Assert.Equal(270f, Total());
		Do("axis -1", "frames 80");
		Assert.Equal(-270f, Total());
	}

	[Fact]
	public void CraneTurnsWithItsSoundAndLoweringTheBucketFreesTheStones () {
		AudioSource crane = Get<AudioSource>("Crane");
		Animation anim = Get<Animation>("LOD4_Anim");
		// Ten frames turn Base to -2, or -0.2 a frame. Ten frames the other way bring it back to
		// 0, and releasing either button stops the crane sound.
		Do("frames 1", "send Truck leftButtonCLickDown", "frames 10");
		Assert.Equal(-2f, GameObject.Find("Base").transform.eulerAngles.y, 3);
		Assert.True(crane.isPlaying);
		Do("send Truck leftButtonCLickUp");
		Assert.False(crane.isPlaying);
		Do("send Truck rightButtonCLickDown", "frames 10", "send Truck rightButtonCLickUp");
		Assert.Equal(0f, GameObject.Find("Base").transform.eulerAngles.y, 3);
		Assert.False(crane.isPlaying);
		// Lowering plays "Take 0010" and the stones stay kinematic; raising plays "Take 0011" and
		// frees all three.
		Do("send Truck downButtonCLickDown", "frames 1", "send Truck downButtonCLickUp");
		Assert.Equal("Take 0010", anim.lastClip);
		Assert.Equal(new[] { true, true, true }, Kinematic());
		Do("send Truck upButtonCLickDown", "frames 1", "send Truck upButtonCLickUp");
		Assert.Equal("Take 0011", anim.lastClip);
		Assert.Equal(new[] { false, false, false }, Kinematic());
	}

	[Fact]
	public void AnEmptyBucketLowersOnceAndEachLoweringWaitsToBeRaised () {
		Animation anim = Get<Animation>("LOD4_Anim");
		GameObject load = GameObject.Find("BucketLoad");
		load.SetActive(false);
		// With BucketLoad hidden, one lowering followed by a raise plays the raise clip. Clearing
		// lastClip lets the test see that a second raise with no new lowering plays nothing.
		Do("frames 1", "send Truck downButtonCLickDown", "frames 1", "send Truck downButtonCLickUp", "send Truck upButtonCLickDown", "frames 1");
		Assert.Equal("Take 0011", anim.lastClip);
		anim.lastClip = null;
		Do("frames 1", "send Truck upButtonCLickUp");
		Assert.Null(anim.lastClip);
		load.SetActive(true);
		// After the load is shown again, a raise on its own still plays nothing and leaves the
		// stones kinematic. Only a full lower-then-raise frees them.
		Do("send Truck upButtonCLickDown", "frames 1", "send Truck upButtonCLickUp");
		Assert.Null(anim.lastClip);
		Assert.Equal(new[] { true, true, true }, Kinematic());
		Do("send Truck downButtonCLickDown", "frames 1", "send Truck downButtonCLickUp", "send Truck upButtonCLickDown", "frames 1", "send Truck upButtonCLickUp");
		Assert.Equal("Take 0011", anim.lastClip);
		Assert.Equal(new[] { false, false, false }, Kinematic());
	}

	[Fact]
	public void LevelSixButtonHintMovesFromDownToLeft () {
		Do("frames 1", "send Truck downButtonCLickDown");
		Assert.True(Get<Animation>("DownBtn").enabled);
		// At 0.02 s a frame, 240 frames are 4.8 s: by then the down hint is off and scaled to 0.7.
		// Twenty more frames, 5.2 s in all, turn the left hint on.
		Do("level 6", "send Truck downButtonCLickDown", "frames 240");
		Assert.False(Get<Animation>("DownBtn").enabled);
		Assert.Equal(0.7f, Get<RectTransform>("DownBtn").localScale.x);
		Assert.False(Get<Animation>("LeftBtn").enabled);
		Do("frames 20");
		Assert.True(Get<Animation>("LeftBtn").enabled);
	}

	[Fact]
	public void StoneRidesInTheTruckBackAndAHurdleEndsTheLevelOnce () {
		GamePlayScript game = GameObject.FindObjectOfType<GamePlayScript>();
		GameObject dot = GameObject.Find("Playerdot");
		// The stone starts non-kinematic so that the assertion shows the trigger itself made it
		// kinematic.
		Get<Rigidbody>("Stone0").isKinematic = false;
		Do("frames 1", "trigger Stone0 TruckBack");
		Assert.True(Get<Rigidbody>("Stone0").isKinematic);
		Assert.Same(GameObject.Find("TruckBack").transform, GameObject.Find("BucketStone0").transform.parent);
		// While unLoadButtonClick is set, a hurdle does not complete the level. Once the level is
		// complete, a later hurdle no longer hides the reshown dot.
		game.unLoadButtonClick = true;
		Do("trigger Stone1 hurdle");
		Assert.False(game.isGameComplete);
		game.unLoadButtonClick = false;
		Do("trigger Stone1 hurdle");
		Assert.True(game.isGameComplete);
		Assert.False(dot.activeInHierarchy);
		Assert.Equal(new[] { 1800f, 1800f, 1800f, 1800f }, Wheels(w => w.brakeTorque));
		dot.SetActive(true);
		Do("trigger Stone2 hurdle");
		Assert.True(dot.activeInHierarchy);
	}

	[Fact]
	public void CrashesPlayTheirSoundAndRollingOntoTheRoofEndsTheGame () {
		AudioSource truck = Get<AudioSource>("Truck");
		// A Body contact with Terrain plays nothing and one with the hurdle plays the truck's
		// sound. Only a Roof contact while staying on Terrain ends the game, and it takes one
		// frame for the flags to show it.
		Do("frames 1", "collide Enter Terrain Body");
		Assert.False(truck.isPlaying);
		Do("collide Enter hurdle Body");
		Assert.True(truck.isPlaying);
		Do("collide Stay Terrain Body");
		Assert.False(GamePlayScript.isGameOver);
		Do("collide Stay Terrain Roof", "frames 1");
		Assert.True(GamePlayScript.isGameOver);
		Assert.Equal(0, GamePlayScript.life);
		Assert.Equal(new[] { 1800f, 1800f, 1800f, 1800f }, Wheels(w => w.brakeTorque));
	}

	[Fact]
	public void OnlyTheBusSwitchesTheMineLightsAndSounds () {
		EnterMine mine = Get<EnterMine>("EnterMine");
		// A hurdle in the mine entrance changes nothing; GPSound is still playing from the build.
		Do("frames 1", "trigger EnterMine hurdle");
		Assert.True(Get<AudioSource>("GPSound").isPlaying);
		Do("trigger EnterMine Truck");
		Assert.False(Get<AudioSource>("GPSound").isPlaying);
		Assert.True(Get<AudioSource>("GPSoundTunnel").isPlaying);
		Assert.False(mine.Directionallight.activeInHierarchy);
		Assert.True(mine.Tunnellight.activeInHierarchy);
		Assert.False(mine.plane.activeInHierarchy);
		// 0.3529412 is 90 / 255 inside the mine, and 0.61960787 is 158 / 255, the value Build
		// sets, after leaving.
		Assert.Equal(0.3529412f, RenderSettings.ambientLight.r);
		Do("trigger LeaveMine Truck");
		Assert.True(Get<AudioSource>("GPSound").isPlaying);
		Assert.False(Get<AudioSource>("GPSoundTunnel").isPlaying);
		Assert.True(mine.Directionallight.activeInHierarchy);
		Assert.False(mine.Tunnellight.activeInHierarchy);
		Assert.Equal(0.61960787f, RenderSettings.ambientLight.r);
	}

	[Fact]
	public void CameraSmoothFollowIsSwitchedOffAndOn () {
		// The message goes to every script on MainCamera, and it is enough that one of them has
		// the method.
		Do("frames 1", "send MainCamera disableSmoothFollow");
		Assert.False(Get<CamSmoothFollow>("MainCamera").enabled);
		Do("send MainCamera enableSmoothFollow");
		Assert.True(Get<CamSmoothFollow>("MainCamera").enabled);
	}

	[Fact]
	public void SoundStopAndStopAllSoundsStopTheIdleSound () {
		AudioSource idle = Get<AudioSource>("EngineSound");
		Do("frames 1", "send Truck SoundStop");
		Assert.False(idle.isPlaying);
		// EngineSound plays from the build; it is restarted here so that the second message is
		// seen stopping it again.
		idle.Play();
		Do("send Truck stopAllSounds");
		Assert.False(idle.isPlaying);
	}
}
