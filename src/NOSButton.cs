/*
 * Calls CarShift(true) on the "Player" object's VehicleControl when the on-screen button is
 * pressed, and repeats it every interval after an initial delay while held. Only a VehicleControl
 * is looked up; there is no BikeControl path.
 */
using UnityEngine;

	public class NOSButton : MonoBehaviour{
	
	/**	Script to Enable Nitrous when user press the NOS Button on bottom of Screen
	**/ 
		
		public float delay;
		public float interval;	
		bool mIsPressed;		
		float mNextClick;		
		VehicleControl vehController;
	
		#region start/reset
		void Awake (){
			vehController = GameObject.FindGameObjectWithTag("Player").GetComponent<VehicleControl>();
		}
		#endregion
		
		#region Private Functions
		
		void OnPress(bool isPressed)
		{
			mIsPressed = isPressed;
			mNextClick = Time.realtimeSinceStartup + delay;
			if (isPressed){ 
				ApplyNOS();
			}
		}
	
	
	void Update (){
			if (mIsPressed && Time.realtimeSinceStartup >= mNextClick)
			{
				mNextClick = Time.realtimeSinceStartup + interval;
				ApplyNOS();
			}else if(!mIsPressed){
				Release();
			}
	    }
		
		void ApplyNOS(){
			vehController.CarShift(true);
		}
		
		void Release(){
			vehController.CarShift(false);
		}
	
	#endregion
}
