using UnityEngine;

public class AccelButton : MonoBehaviour
{
	/**	This script will accelerate the vehice when user press the accelerate button on screen, works with Touch based control
	**/ 
	
	public float delay;
	// How long before we start firing repeatedly.
	public float interval;	// How long between each repeat.
	bool mIsPressed;		// Flag to tell us if we are being pressed.
	float mNextClick;		// Time of next repeat.
	VehicleControl vehController;
	BikeControl bikeController;
	public VehType vehType;

	#region start/reset
	/// <summary>
	/// vehType must be set before Awake, since only the controller matching it is fetched from the
	/// object tagged "Player".
	/// </summary>
	void Awake (){
		if ( vehType == VehType.FourWheeler){
			vehController = GameObject.FindGameObjectWithTag("Player").GetComponent<VehicleControl>();
		}
		else if ( vehType == VehType.TwoWheeler){
			bikeController = GameObject.FindGameObjectWithTag("Player").GetComponent<BikeControl>();
		}
	}
	#endregion
	
	#region Private Functions
	
	void OnPress(bool isPressed)
	{
		mIsPressed = isPressed;
		mNextClick = Time.realtimeSinceStartup + delay;
		if (isPressed){ 
			Accel();
		}
	}

	void Update ()
	{
		// While held, the first repeat comes delay seconds after the press, then one every
		// interval; the realtime clock keeps this timing independent of Time.timeScale.
		if (mIsPressed && Time.realtimeSinceStartup >= mNextClick){
			mNextClick = Time.realtimeSinceStartup + interval;
			Accel();
		}else if(!mIsPressed){
			// Throttle is set to 0 on every frame the button is up, not only once on release.
			Deccel();
		}
	}

	void Accel(){
		if( vehType == VehType.FourWheeler){
			vehController.CarAccelForward(1);
		}else if( vehType == VehType.TwoWheeler){
			bikeController.BikeAccelForward(1);
		}
 	}
	
	void Deccel(){
		if( vehType == VehType.FourWheeler){
			vehController.CarAccelForward(0);
		}else if( vehType == VehType.TwoWheeler){
			bikeController.BikeAccelForward(0);
		}
	}
	#endregion
}
