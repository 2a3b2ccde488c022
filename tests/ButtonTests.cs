/*
 * Presses the on-screen buttons with SendMessage, as NGUI's camera would, in a level that
 * Level.Start built. Each test then reads the input fields kept by the VehicleControl or
 * BikeControl on the Player. Most tests set delay to 1, so the single 0.02 s frame after a press
 * shows only the press itself and no repeat.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The on-screen controls, pressed as NGUI's camera presses them, on the Player's VehicleControl or BikeControl.
public class ButtonTests
{
	/// <summary>
	/// Runs one 0.02 s frame after the message, so each Update acts on the new pressed state before
	/// the asserts. One such Update is RightButton's reset to 0.
	/// </summary>
	static void Press(GameObject button, bool pressed)
	{
		button.SendMessage("OnPress", pressed);
		UnityHost.Frame(0.02f);
	}

	[Fact]
	public void AccelerateWhilePressedRepeatingAfterTheDelay()
	{
		var scene = Level.Start();
		var car = Level.Car.GetComponent<VehicleControl>();
		var accel = scene.accelButton.GetComponent<AccelButton>();
		(accel.delay, accel.interval) = (0.1f, 0.05f);
		scene.accelButton.SendMessage("OnPress", true);
		Assert.Equal(1, car.accelForward);
		// Each frame moves real time on, to 0.02, 0.12, 0.14 and 0.19 s after the press. With
		// delay 0.1 and interval 0.05, repeats fall due on the second and fourth frames, and the
		// value must stay 1 through them.
		float[] seen = new[] { 0.02f, 0.1f, 0.02f, 0.05f }.Select(t => { UnityHost.Frame(t); return car.accelForward; }).ToArray();
		Assert.Equal(new[] { 1f, 1, 1, 1 }, seen);
		Press(scene.accelButton, false);
		Assert.Equal(0, car.accelForward);
	}

	[Fact]
	public void BrakeUsesTheHandBrakeWhereNoReverse()
	{
		var scene = Level.Start();
		var car = Level.Car.GetComponent<VehicleControl>();
		scene.brakeButton.GetComponent<BrakeButton>().delay = 1;
		Press(scene.brakeButton, true);
		Assert.True(car.handBrake);
		Assert.Equal(0, car.accelBack);
		Press(scene.brakeButton, false);
		Assert.False(car.handBrake);
	}

	[Fact]
	public void BrakeReversesWhereAllowed()
	{
		var scene = Level.Start();
		var car = Level.Car.GetComponent<VehicleControl>();
		car.carSetting.isReverseAllowed = true;
		scene.brakeButton.GetComponent<BrakeButton>().delay = 1;
		Press(scene.brakeButton, true);
		Assert.Equal(-1, car.accelBack);
		Press(scene.brakeButton, false);
		Assert.Equal(0, car.accelBack);
	}

	[Fact]
	public void SteeringResetsOnlyWhenNeitherSideIsPressed()
	{
		var scene = Level.Start();
		var car = Level.Car.GetComponent<VehicleControl>();
		(scene.leftButton.GetComponent<LeftButton>().delay, scene.rightButton.GetComponent<RightButton>().delay) = (1, 1);
		Press(scene.leftButton, true);
		Assert.Equal(-1, car.steer);
		// Releasing left runs a frame with neither side pressed, so steer drops to 0 before right
		// is pressed. The last release ends the same way.
		Press(scene.leftButton, false);
		Press(scene.rightButton, true);
		Assert.Equal(1, car.steer);
		Press(scene.rightButton, false);
		Assert.Equal(0, car.steer);
	}

	[Fact]
	public void NitroWhilePressed()
	{
		var scene = Level.Start();
		var car = Level.Car.GetComponent<VehicleControl>();
		scene.nosButton.GetComponent<NOSButton>().delay = 1;
		Press(scene.nosButton, true);
		Assert.True(car.shift);
		Press(scene.nosButton, false);
		Assert.False(car.shift);
	}

	[Fact]
	public void ControlToggleCyclesSimpleTouchTilt()
	{
		var scene = Level.Start();
		var car = Level.Car.GetComponent<VehicleControl>();
		var toggle = scene.toggleButton.GetComponent<CarControlToggleButton>();
		// Level.Start uses control mode 2, so the touch panel shows first. Each click then moves
		// from touch to tilt, then to simple, then back to touch.
		Assert.Equal((false, true, false), (toggle.PanelPC.activeSelf, toggle.PanelTouch.activeSelf, toggle.PanelTilt.activeSelf));
		scene.toggleButton.SendMessage("OnClick");
		Assert.Equal(ControlMode.tilt, car.controlMode);
		Assert.Equal((false, false, true), (toggle.PanelPC.activeSelf, toggle.PanelTouch.activeSelf, toggle.PanelTilt.activeSelf));
		scene.toggleButton.SendMessage("OnClick");
		Assert.Equal(ControlMode.simple, car.controlMode);
		Assert.Equal((true, false, false), (toggle.PanelPC.activeSelf, toggle.PanelTouch.activeSelf, toggle.PanelTilt.activeSelf));
		scene.toggleButton.SendMessage("OnClick");
		Assert.Equal(ControlMode.touch, car.controlMode);
	}

	[Fact]
	public void OnABikeTheButtonsDriveTheBikeControl()
	{
		// With ready false only one frame runs, so vehType can be switched to TwoWheeler before
		// the 1.6 s run readies the level.
		var scene = Level.Start(ready: false);
		var bike = Level.Car.AddComponent<BikeControl>();
		scene.accelButton.GetComponent<AccelButton>().vehType = VehType.TwoWheeler;
		scene.brakeButton.GetComponent<BrakeButton>().vehType = VehType.TwoWheeler;
		scene.leftButton.GetComponent<LeftButton>().vehType = VehType.TwoWheeler;
		UnityHost.Run(1.6f);
		// These two presses get no frame of their own. The frame inside Press on the brake settles
		// all three.
		scene.accelButton.SendMessage("OnPress", true);
		scene.leftButton.SendMessage("OnPress", true);
		Press(scene.brakeButton, true);
		Assert.Equal((1f, -1f, true), (bike.accelForward, bike.steer, bike.brake));
		bike.bikeSetting.isReverseAllowed = true;
		Press(scene.brakeButton, true);
		Assert.Equal(-1, bike.accelBack);
	}
}
