// Small stand-in for the car and bike controller kit that the on-screen buttons drive. No physics: each call keeps its input in a field of its own.
using UnityEngine;

public enum ControlMode { simple, touch, tilt }

public enum BikeControlMode { simple, touch, tilt }

public class VehicleControl : MonoBehaviour
{
	public class CarSetting
	{
		public bool isReverseAllowed;
	}

	public ControlMode controlMode;
	public CarSetting carSetting = new CarSetting();
	public float accelForward, accelBack, steer;
	public bool handBrake, shift;

	public void CarAccelForward(float amount) => accelForward = amount;
	public void CarAccelBack(float amount) => accelBack = amount;
	public void CarSteer(float amount) => steer = amount;
	public void CarHandBrake(bool on) => handBrake = on;
	public void CarShift(bool on) => shift = on;
}

public class BikeControl : MonoBehaviour
{
	public class BikeSetting
	{
		public bool isReverseAllowed;
	}

	public BikeControlMode controlMode;
	public BikeSetting bikeSetting = new BikeSetting();
	public float accelForward, accelBack, steer;
	public bool brake;

	public void BikeAccelForward(float amount) => accelForward = amount;
	public void BikeAccelBack(float amount) => accelBack = amount;
	public void BikeSteer(float amount) => steer = amount;
	public void BikeBrake(bool on) => brake = on;
}
