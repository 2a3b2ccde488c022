using UnityEngine;

public class BrakeButton : MonoBehaviour{
	
	/**	Script to Apply Brake or Reverse to vehicle, attach to brake panel/UI Button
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
		// Example: with delay 0.5 and interval 0.1, a press at 10.0 brakes at 10.0, then at 10.5,
		// 10.6 and so on.
		mNextClick = Time.realtimeSinceStartup + delay;
		if (isPressed){ 
			Brake();
		}
	}


	void Update (){
		if (mIsPressed && Time.realtimeSinceStartup >= mNextClick){
			mNextClick = Time.realtimeSinceStartup + interval;
			Brake();
		}else if(!mIsPressed){
			Release();
		}
	}
	
	void Brake(){
		if( vehType == VehType.FourWheeler){
			// The same press either reverses or holds the brake, depending on the vehicle's
			// isReverseAllowed setting.
			if(vehController.carSetting.isReverseAllowed){
				vehController.CarAccelBack(-1);
			}else{
				vehController.CarHandBrake(true);
			}
		}else if( vehType == VehType.TwoWheeler){
			if(bikeController.bikeSetting.isReverseAllowed){
				bikeController.BikeAccelBack(-1);	
			}else{
				bikeController.BikeBrake(true);
			}
		}
	}
	
	/// <summary>
	/// Both brake and reverse input are cleared, whichever one Brake applied, and this runs on
	/// every frame the button is up.
	/// </summary>
	void Release(){
		if( vehType == VehType.FourWheeler){
			vehController.CarHandBrake(false);
			vehController.CarAccelBack(0);
		}else if( vehType == VehType.TwoWheeler){
			bikeController.BikeBrake(false);
			bikeController.BikeAccelBack(0);
		}
	}

	#endregion
}
