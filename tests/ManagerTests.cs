/*
 * Checks the level manager from outside. Each test starts a level through Level.Start, which uses
 * vehid 1 on "Level 2" unless told otherwise. The test then calls the manager's methods, sends
 * messages, presses keys or runs frames. Finally it reads panels, labels, PlayerPrefs and the
 * clips played. Run steps in 0.02 s frames, so timings are checked to within a frame. UnityHost
 * counts WaitForSeconds in scaled time.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The level manager's jobs, one test each, then the rules they rest on.
public class ManagerTests
{
	[Fact]
	public void LevelStartPlacesTheCarAndShowsTheLevel()
	{
		var m = Level.Start(level: "Level 1").manager;
		var car = Level.Car;
		Assert.Equal("MyCar1(Clone)", car.name);
		Assert.Equal("Level 1", m.levelName.text);
		Assert.Equal("Use Horn to clear the way!", m.labelInfo.text);
		// vehid 1 gets a follow camera 7 back and 4.5 up. The next test shows that vehid 3 gets 4
		// and 2.25.
		Assert.Equal((7f, 4.5f), (m.Cam.GetComponent<RCCCarCamera>().distance, m.Cam.GetComponent<RCCCarCamera>().height));
		Assert.Same(car.transform, m.Cam.GetComponent<RCCCarCamera>().playerCar);
		Assert.True(Object.FindObjectsOfType<AudioListener>().All(l => l.enabled));
		Assert.Equal(1, AdManagerScript.instance.bannersAsked);
		Assert.Equal(30, PlayerPrefsX.GetIntArray(GameData.PREFS_STAGE1_LEVELSTARS).Length);
		Assert.True(car.GetComponent<RCCCarControllerV2>().canControl && RCCCarControllerV2.isReady);
		Assert.True(m.healthbars.All(b => b.activeSelf));
		Assert.True(m.stars.All(s => s.transform.localScale.x == 0));
		// Level.Start saves the colours 2, 3, 1, and vehid 1 shows Colour2.
		Assert.Equal("Colour2", car.GetComponent<MyVehicleProp>().vehMaterial.mainTexture.name);
		UnityHost.Run(1.1f);
		// PanelBlack must fade below 0.05 within 1.1 s after the 1.6 s start run.
		Assert.True(m.PanelBlack.alpha < 0.05f);
	}

	[Fact]
	public void MusicOffAndTheRemoteCarsCamera()
	{
		var m = Level.Start(vehid: 3, music: 0).manager;
		Assert.True(Object.FindObjectsOfType<AudioListener>().All(l => !l.enabled));
		Assert.Equal((4f, 2.25f), (m.Cam.GetComponent<RCCCarCamera>().distance, m.Cam.GetComponent<RCCCarCamera>().height));
	}

	[Theory]
	[InlineData("Level 9", "Don't honk near the Angry guy!", "Security")]
	[InlineData("Level 16", "Do not drop the Sports items!", "Male")]
	[InlineData("Level 26", "Collect stars & reach the finish zone!", "Female")]
	public void TutorialLevelsShowTheirSlider(string level, string text, string avatar)
	{
		var m = Level.Start(level: level).manager;
		Assert.Equal((text, avatar), (m.labelInfo.text, m.AvatarTexture.mainTexture.name));
	}

	[Fact]
	public void ControlModeIsReadAgainOnResume()
	{
		var m = Level.Start(control: 1).manager;
		Assert.False(m.PanelControls.activeSelf);
		PlayerPrefs.SetInt(GameData.PREFS_GAME_CONTROL, 2);
		// The control mode is read from PlayerPrefs again on this message, not only at start. Mode
		// 2 brings back the control panel and the NGUI mobile controller.
		m.gameObject.SendMessage("OnApplicationResume");
		var rcc = Level.Car.GetComponent<RCCCarControllerV2>();
		Assert.True(m.PanelControls.activeSelf && rcc.mobileController);
		Assert.Equal(RCCCarControllerV2.MobileGUIType.NGUIController, rcc._mobileControllerType);
	}

	[Theory]
	[InlineData(1, false, false, false, false)]
	[InlineData(3, true, true, true, false)]
	[InlineData(4, true, true, false, true)]
	public void ControlModes(int mode, bool panel, bool mobile, bool tilt, bool wheel)
	{
		// Mode 1 shows no on-screen controls, mode 3 steers by accelerometer and mode 4 by
		// steering wheel.
		var m = Level.Start(control: mode).manager;
		var rcc = Level.Car.GetComponent<RCCCarControllerV2>();
		Assert.Equal((panel, mobile, tilt, wheel), (m.PanelControls.activeSelf, rcc.mobileController, rcc.useAccelerometerForSteer, rcc.steeringWheelControl));
	}

	[Fact]
	public void TimerCountsDownAndFailsAtZero()
	{
		var m = Level.Start().manager;
		UnityHost.Run(1);
		Assert.Equal("119", m.labelTimer.text);
		// Lowering levelTimeInSecs mid-level takes effect. Set to 3, the failed panel is still
		// hidden at 1.7 s. It shows, with the label at 0, by 2.1 s.
		m.levelTimeInSecs = 3;
		UnityHost.Run(1.7f);
		Assert.False(m.PanelLevelFailed.activeSelf);
		UnityHost.Run(0.4f);
		Assert.Equal("0", m.labelTimer.text);
		Assert.True(m.PanelLevelFailed.activeSelf);
	}

	[Fact]
	public void ParkingFacingTheDestinationClearsAfterCoolDown()
	{
		var scene = Level.Start();
		// A 2 degree turn still counts as facing the destination. The next test shows that 170
		// degrees does not.
		Level.Park(scene, 2);
		UnityHost.Run(3.3f);
		Assert.False(scene.manager.PanelLevelCleared.activeSelf);
		// The car must stay parked for between 3.3 and 3.7 s of frames before the level clears.
		UnityHost.Run(0.4f);
		Assert.True(scene.manager.PanelLevelCleared.activeSelf);
	}

	[Fact]
	public void ParkingTheWrongWayOnlyWarns()
	{
		var scene = Level.Start();
		Level.Park(scene, 170);
		UnityHost.Run(4);
		Assert.Equal("Wrong Parking direction!", scene.manager.labelMsg.text);
		Assert.False(scene.manager.PanelLevelCleared.activeSelf);
	}

	[Fact]
	public void TheRemoteCarIsNotClearedByParking()
	{
		var scene = Level.Start(vehid: 3);
		Level.Park(scene);
		UnityHost.Run(4);
		Assert.False(scene.manager.PanelLevelCleared.activeSelf);
	}

	[Fact]
	public void LevelClearedSavesAndShowsTheStars()
	{
		var m = Level.Start().manager;
		m.LevelCleared();
		Assert.True(m.PanelLevelCleared.activeSelf && !m.PanelGame.activeSelf);
		// Index 1 of the stage-1 star list is where Level 2's stars go. With no hits all 3 are
		// saved. The profile also gets completed and star_1 to star_3 under "Level 2:" keys.
		Assert.Equal(3, PlayerPrefsX.GetIntArray(GameData.PREFS_STAGE1_LEVELSTARS)[1]);
		Assert.Equal(new[] { 1, 1, 1, 1 }, new[] { "completed", "star_1", "star_2", "star_3" }.Select(p => PlayerPrefs.GetInt("Level 2:" + p)));
		Assert.Equal("GameIntro", BGMManager.instance.GetComponent<AudioSource>().played.Last().name);
		// The stars start at scale 0 and must reach full size within 2 s.
		Assert.Equal(0, m.stars[2].transform.localScale.x);
		UnityHost.Run(2);
		Assert.True(m.stars.All(s => s.transform.localScale.x > 0.99f));
	}

	[Theory]
	[InlineData(1, 2)]
	[InlineData(2, 1)]
	public void StarsFollowTheHealthLeft(int hits, int stars)
	{
		// Stars equal the health bars left out of 3. One hit gives 2 stars, two hits give 1.
		var m = Level.Start().manager;
		for (int i = 0; i < hits; i++)
		{
			m.VehicleHit(false);
		}
		m.LevelCleared();
		Assert.Equal(stars, m.stars.Count(s => s.activeSelf));
		Assert.Equal(stars, PlayerPrefsX.GetIntArray(GameData.PREFS_STAGE1_LEVELSTARS)[1]);
	}

	[Fact]
	public void TheRemoteCarsStarsAreTheCollectedOnes()
	{
		// For vehid 3 the stars follow the collectables instead. One collected star gives 1 star,
		// although the hit left 2 bars.
		var m = Level.Start(vehid: 3).manager;
		m.VehicleHit(false);
		m.UpdateCollectable();
		m.LevelCleared();
		Assert.Equal(1, m.stars.Count(s => s.activeSelf));
	}

	[Fact]
	public void AWorseStarCountIsNotSaved()
	{
		var m = Level.Start().manager;
		// A saved 3 for Level 2 beats the 2 stars of a one-hit clear. So the list keeps 3 and no
		// star_ key is written, yet completed is still set.
		PlayerPrefsX.SetIntArray(GameData.PREFS_STAGE1_LEVELSTARS, new[] { 0, 3 });
		m.VehicleHit(false);
		m.LevelCleared();
		Assert.Equal(3, PlayerPrefsX.GetIntArray(GameData.PREFS_STAGE1_LEVELSTARS)[1]);
		Assert.Equal(0, PlayerPrefs.GetInt("Level 2:star_1"));
		Assert.Equal(1, PlayerPrefs.GetInt("Level 2:completed"));
	}

	[Fact]
	public void LevelFailedShowsTheFailedPanelAndStopsTheCar()
	{
		var m = Level.Start().manager;
		m.LevelFailed();
		Assert.True(m.PanelLevelFailed.activeSelf && !m.PanelGame.activeSelf && !RCCCarControllerV2.isReady);
		// Once a level has failed, a later LevelCleared shows nothing. The next test checks the
		// reverse order.
		m.LevelCleared();
		Assert.False(m.PanelLevelCleared.activeSelf);
	}

	[Fact]
	public void AClearedLevelCannotFail()
	{
		var m = Level.Start().manager;
		m.LevelCleared();
		m.LevelFailed();
		Assert.False(m.PanelLevelFailed.activeSelf);
	}

	[Fact]
	public void AHitTakesAHealthBarAndTheDriverRemarks()
	{
		var m = Level.Start().manager;
		m.VehicleHit(false);
		// Bars go out from index 0 first. The third hit fails the level with every bar off.
		Assert.Equal(new[] { false, true, true }, m.healthbars.Select(b => b.activeSelf));
		Assert.NotEmpty(m.labelInfo.text);
		Assert.Equal("Security", m.AvatarTexture.mainTexture.name);
		Assert.Equal("Crash", VFXManager.instance.GetComponent<AudioSource>().played.Last().name);
		m.VehicleHit(false);
		Assert.False(m.PanelLevelFailed.activeSelf);
		m.VehicleHit(false);
		Assert.True(m.PanelLevelFailed.activeSelf && m.healthbars.All(b => !b.activeSelf));
	}

	[Theory]
	[InlineData(2, "Male")]
	[InlineData(3, "Female")]
	public void EachDriverHasItsOwnRemarks(int vehid, string avatar)
	{
		var m = Level.Start(vehid: vehid).manager;
		m.VehicleHit(false);
		Assert.Equal(avatar, m.AvatarTexture.mainTexture.name);
	}

	[Fact]
	public void AnAccidentScreamsAndFailsAtOnce()
	{
		var m = Level.Start().manager;
		// True marks an accident. It fails the level at once rather than taking one bar.
		m.VehicleHit(true);
		Assert.Equal("LadyScream", BGMManager.instance.GetComponent<AudioSource>().played.Last().name);
		Assert.True(m.PanelLevelFailed.activeSelf);
	}

	[Fact]
	public void AHitBeforeTheCarIsReadyIsIgnored()
	{
		// Only one frame has run, so this hit comes before the car is ready. It must leave no
		// effect once the start finishes.
		var m = Level.Start(ready: false).manager;
		m.VehicleHit(true);
		UnityHost.Run(1.6f);
		Assert.False(m.PanelLevelFailed.activeSelf);
		Assert.True(m.healthbars.All(b => b.activeSelf));
	}

	[Fact]
	public void HornPlaysAndReachesTheReactables()
	{
		var m = Level.Start().manager;
		// The key is down on the next frame only, so one Frame is enough for it to be seen.
		UnityHost.PressKey(KeyCode.H);
		UnityHost.Frame(0.02f);
		Assert.Equal("Horn", VFXManager.instance.GetComponent<AudioSource>().played.Last().name);
		Assert.Equal("Horn", Level.Car.GetComponent<MyVehicleProp>().playerChar.GetComponent<Animation>().playing);
		m.ReachToHorn();
		// Each Reactable must react exactly once to a single ReachToHorn call.
		Assert.True(Object.FindObjectsOfType<Reactable>().All(r => r.reactions == 1));
	}

	[Fact]
	public void KeyCCyclesTheCamerasBackToTheMainOne()
	{
		var m = Level.Start().manager;
		var views = Level.Car.GetComponent<MyVehicleProp>().camViews;
		UnityHost.PressKey(KeyCode.C);
		UnityHost.Frame(0.02f);
		Assert.Equal("Button", VFXManager.instance.GetComponent<AudioSource>().played.Last().name);
		Assert.True(m.SecondCam.activeSelf && !m.Cam.activeSelf);
		Assert.Same(views[1].transform, m.SecondCam.transform.parent);
		// The cycle runs main camera, views[1], views[2], then back to main. views[0] is never
		// shown in it.
		m.ChangeCam();
		Assert.Same(views[2].transform, m.SecondCam.transform.parent);
		m.ChangeCam();
		Assert.True(m.Cam.activeSelf && !m.SecondCam.activeSelf);
	}

	[Fact]
	public void StuntCameraShowsInSlowMotionForOneSecond()
	{
		var m = Level.Start().manager;
		var stuntCam = new GameObject("StuntCam");
		m.StuntCamChange(stuntCam, 0.5f);
		Assert.True(stuntCam.activeSelf && !m.Cam.activeSelf);
		// At timeScale 0.5 each 0.02 s frame gives 0.01 s of scaled time. One scaled second
		// therefore takes 2 s of Run: the stunt camera is still on at 1.9 s, and the main camera
		// is back at 2.1 s with timeScale at 1 again.
		Assert.Equal(0.5f, Time.timeScale);
		UnityHost.Run(1.9f);
		Assert.True(stuntCam.activeSelf);
		UnityHost.Run(0.2f);
		Assert.True(m.Cam.activeSelf && !stuntCam.activeSelf);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void PassengerGetsIntoTheAutoAndControlComesBack()
	{
		var scene = Level.Start();
		var m = scene.manager;
		var prop = Level.Car.GetComponent<MyVehicleProp>();
		Assert.False(m.IsPassengerPickedByAuto());
		m.PassengerEntry(scene.passenger);
		// During boarding the car is not ready and the passenger cam replaces the main one. Within
		// 4.1 s the passenger sits under refSitPos and control returns.
		Assert.True(prop.PassengerCam.activeSelf && !m.Cam.activeSelf && !RCCCarControllerV2.isReady);
		Assert.False(scene.passenger.GetComponent<AutoPassenger>().glow.activeSelf);
		Assert.Equal("GetInAuto", scene.passenger.GetComponent<Animation>().playing);
		UnityHost.Run(4.1f);
		Assert.Equal("InAuto", scene.passenger.GetComponent<Animation>().playing);
		Assert.True(m.Cam.activeSelf && !prop.PassengerCam.activeSelf && RCCCarControllerV2.isReady);
		Assert.Same(prop.refSitPos.transform, scene.passenger.transform.parent);
		Assert.True(m.IsPassengerPickedByAuto());
	}

	[Fact]
	public void PassengerGetsIntoTheBusThroughItsDoor()
	{
		var scene = Level.Start();
		var glow = new GameObject("BusGlow");
		scene.passenger.AddComponent<BusPassenger>().glow = glow;
		var door = Level.Car.GetComponent<MyVehicleProp>().vehDoor.transform;
		scene.manager.PassengerBusEntry(scene.passenger);
		Assert.False(glow.activeSelf);
		Assert.Equal("Bus_up", scene.passenger.GetComponent<Animation>().playing);
		// 0.707 is sin 45 degrees, the y of a rotation of 90 degrees about y. So the door stands
		// open during boarding and is shut again by 4.1 s.
		Assert.Equal(0.707f, door.localRotation.y, 2);
		UnityHost.Run(4.1f);
		Assert.False(scene.passenger.activeSelf);
		Assert.Equal(0, door.localRotation.y, 2);
		Assert.True(scene.manager.IsPassengerPickedByAuto() && RCCCarControllerV2.isReady);
	}

	[Fact]
	public void ACarWithNoPassengerHasItsPassengerIn()
	{
		// vehid 2 takes no passenger, so it counts as picked from the start.
		Assert.True(Level.Start(vehid: 2).manager.IsPassengerPickedByAuto());
	}

	[Fact]
	public void ResetLevelRestoresHealthCarAndPassenger()
	{
		var scene = Level.Start();
		var m = scene.manager;
		m.PassengerEntry(scene.passenger);
		UnityHost.Run(4.1f);
		m.VehicleHit(false);
		Level.Park(scene);
		// ResetLevel undoes the pickup, the hit and the parking. The passenger is unparented back
		// at z 20 with its glow on.
		m.ResetLevel();
		Assert.True(m.healthbars.All(b => b.activeSelf));
		Assert.Equal(0, Vector3.Distance(Level.Car.transform.position, m.initRef.transform.position));
		Assert.Null(scene.passenger.transform.parent);
		Assert.Equal(20, scene.passenger.transform.position.z, 3);
		Assert.True(scene.passenger.GetComponent<AutoPassenger>().glow.activeSelf);
		Assert.False(m.IsPassengerPickedByAuto());
	}

	[Fact]
	public void AutoResetPutsACarStandingStillForFiveSecondsBack()
	{
		var m = Level.Start().manager;
		m.SetLastResetPoint(new Vector3(5, 0, 5), Quaternion.identity);
		Level.Car.GetComponent<RCCCarControllerV2>().speed = 10;
		// The 3 s at speed 10 do not count. At speed 0 the car is still at x 0 after 4.9 s and at
		// the reset point, x 5, after 5.1 s, so it is moved back after about 5 s standing still.
		Standing(3);
		Level.Car.GetComponent<RCCCarControllerV2>().speed = 0;
		Standing(4.9f);
		Assert.Equal(0, Level.Car.transform.position.x);
		Standing(0.2f);
		Assert.Equal(5, Level.Car.transform.position.x);

		void Standing(float seconds)
		{
			// Adding 0.02 as a float can give one extra frame. The 0.1 s margins on each side of 5
			// s cover that.
			for (float t = 0; t < seconds; t += 0.02f)
			{
				UnityHost.Frame(0.02f);
				m.AutoReset();
			}
		}
	}

	[Fact]
	public void SliderShowsOneMessageAtATime()
	{
		var m = Level.Start().manager;
		m.ShowSlider("Park here!", 1, 1);
		// This call is ignored while the first slider is up. The slider reaches y -50 after 1 s,
		// and by 3.1 s it is back at 400 with the label empty.
		m.ShowSlider("Ignored", 1, 2);
		Assert.Equal(("Park here!", "Male"), (m.labelInfo.text, m.AvatarTexture.mainTexture.name));
		UnityHost.Run(1);
		Assert.Equal(-50, m.PanelInfo.transform.localPosition.y, 0);
		UnityHost.Run(2.1f);
		Assert.Empty(m.labelInfo.text);
		Assert.Equal(400, m.PanelInfo.transform.localPosition.y, 0);
	}

	[Fact]
	public void DisplayMessageShowsOneMessageForItsTime()
	{
		var m = Level.Start().manager;
		m.ShowDispMsg("Hurry!", 2);
		// This call is dropped while the first message shows. The first message clears within 2.1
		// s of its 2 s time.
		m.ShowDispMsg("Ignored", 2);
		Assert.Equal("Hurry!", m.labelMsg.text);
		UnityHost.Run(2.1f);
		Assert.Empty(m.labelMsg.text);
	}

	[Fact]
	public void CollectablesLightOneByOne()
	{
		var m = Level.Start().manager;
		m.UpdateCollectable();
		m.UpdateCollectable();
		Assert.Equal(new[] { true, true, false }, m.collectableStars.Select(s => s.activeSelf));
		Assert.Equal(2, m.GetCollectableCnt());
	}

	[Fact]
	public void UnlockVehicleSetsItsFlag()
	{
		var m = Level.Start().manager;
		PlayerPrefsX.SetBoolArray(GameData.PREFS_VEH_UNLOCKEDSTATUS, new bool[3]);
		// Vehicle numbers start at 1, so vehicle 2 is index 1.
		m.UnlockVehicle(2);
		Assert.Equal(new[] { false, true, false }, PlayerPrefsX.GetBoolArray(GameData.PREFS_VEH_UNLOCKEDSTATUS));
	}

	[Fact]
	public void CheatShortCutBlessesWithOneHealthBarAndNineStars()
	{
		var m = Level.Start().manager;
		PlayerPrefsX.SetIntArray(GameData.PREFS_STAGE1_LEVELSTARS, new[] { 3, 3, 3, 0 });
		m.VehicleHit(false);
		// With two bars left the cheat does nothing.
		m.CheatShortCut();
		Assert.Equal(0, PlayerPrefs.GetInt("Prefs_Stars_Stage2Levels"));
		m.VehicleHit(false);
		// This lets the hit's remark slider run out, since a slider asked for while one is shown
		// is ignored. The cheat at one bar then sets stages 2 and 3 to 9 stars and shows its
		// message.
		UnityHost.Run(4.1f);
		m.CheatShortCut();
		Assert.Equal((9, 9), (PlayerPrefs.GetInt("Prefs_Stars_Stage2Levels"), PlayerPrefs.GetInt("Prefs_Stars_Stage3Levels")));
		Assert.Equal("You are blessed!!!", m.labelInfo.text);
	}
}
