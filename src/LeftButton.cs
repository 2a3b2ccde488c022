/*
 * Sends full-left steering (-1) to the "Player"-tagged vehicle while the on-screen button is held.
 * OnPress steers at once and schedules a repeat after delay, then Update repeats every interval
 * using unscaled real time. When neither this button nor RightButton is pressed, Update sets
 * steering back to zero.
 */
using UnityEngine;

public class LeftButton : MonoBehaviour
{
	
	/**	Script to Send Left Steering to the Vehicle, Attach with On-Screen LEFT Button
	**/ 
	
	public float delay;
	public float interval;	
	/// <summary>
	/// Static, so RightButton can read it; Awake clears it because static values are not reset when
	/// a scene loads again.
	/// </summary>
	public static bool mIsPressed = false;
	float mNextClick;
	VehicleControl vehController;
	BikeControl bikeController;
	public VehType vehType;
	
	#region start/reset
	void Awake (){
		if ( vehType == VehType.FourWheeler){
			vehController = GameObject.FindGameObjectWithTag("Player").GetComponent<VehicleControl>();
		}
		else if ( vehType == VehType.TwoWheeler){
			bikeController = GameObject.FindGameObjectWithTag("Player").GetComponent<BikeControl>();
		}
		mIsPressed = false;
	}
	#endregion
	
	#region Private Functions
	
	void OnPress(bool isPressed)
	{
		mIsPressed = isPressed;
		mNextClick = Time.realtimeSinceStartup + delay;
		if (isPressed){ 
			Steer();
		}
	}
	
	void Update ()
	{
		if (mIsPressed && Time.realtimeSinceStartup >= mNextClick)
		{
			mNextClick = Time.realtimeSinceStartup + interval;
			Steer();
		}else if(!mIsPressed && !RightButton.mIsPressed){
			Reset();
		}
    }
	
	void Steer(){
		if( vehType == VehType.FourWheeler){
			vehController.CarSteer(-1);
		}else if( vehType == VehType.TwoWheeler){
			bikeController.BikeSteer(-1);
		}
	}
	
	void Reset(){
		if( vehType == VehType.FourWheeler){
			vehController.CarSteer(0);
		}else if( vehType == VehType.TwoWheeler){
			bikeController.BikeSteer(0);
		}
	}
	#endregion
}
