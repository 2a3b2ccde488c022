using UnityEngine;

public class CarControlToggleButton : MonoBehaviour {
	
	/**	This will toggle the controlmode on CarController Script
	**/ 
	public int controlmode = 1;
	public GameObject PanelPC;
	public GameObject PanelTilt;
	public GameObject PanelTouch;
	/// <summary>
	/// Only the controller matching vehType is looked up in Start, and OnClick uses that same one,
	/// so the other field stays null.
	/// </summary>
	VehicleControl vehController;
	BikeControl bikeController;
	public VehType vehType;
	
	
	void Start () {
		// Start advances the mode once, so the default 1 becomes 2 and the touch panel shows
		// first; the controller's own mode is not set here.
		controlmode++;
		if ( vehType == VehType.FourWheeler){
			// Both lookups take the component from the object tagged Player.
			vehController = GameObject.FindGameObjectWithTag("Player").GetComponent<VehicleControl>();
		}
		else if ( vehType == VehType.TwoWheeler){
			bikeController = GameObject.FindGameObjectWithTag("Player").GetComponent<BikeControl>();
		}
		if (controlmode ==1){
			PanelPC.SetActive(true);
			PanelTilt.SetActive(false);
			PanelTouch.SetActive(false);
		}else if (controlmode == 2){
			PanelPC.SetActive(false);
			PanelTilt.SetActive(false);
			PanelTouch.SetActive(true);
		}else if (controlmode ==3){
			PanelPC.SetActive(false);
			PanelTilt.SetActive(true);
			PanelTouch.SetActive(false);
		}
	}
	
	void OnClick () {

		// Wraps the 1, 2, 3 cycle: from 3 the value resets to 0, and the increment below makes it
		// 1 again.
		if(controlmode > 2){
			controlmode = 0;
		}
		controlmode++;
		// Mode 1 pairs the PC panel with simple control, 2 with touch and 3 with tilt; each branch
		// shows exactly one panel.
		if (controlmode ==1){
			if( vehType == VehType.FourWheeler){
				vehController.controlMode  = ControlMode.simple;
			}else if( vehType == VehType.TwoWheeler){
				bikeController.controlMode  = BikeControlMode.simple;
			}
			PanelPC.SetActive(true);
			PanelTilt.SetActive(false);
			PanelTouch.SetActive(false);
		}else if (controlmode == 2){
			if( vehType == VehType.FourWheeler){
				vehController.controlMode  = ControlMode.touch;
			}else if( vehType == VehType.TwoWheeler){
				bikeController.controlMode  = BikeControlMode.touch;
			}
			PanelTilt.SetActive(false);
			PanelTouch.SetActive(true);
			PanelPC.SetActive(false);
		}else if (controlmode ==3){
			if( vehType == VehType.FourWheeler){
				vehController.controlMode  = ControlMode.tilt;
			}else if( vehType == VehType.TwoWheeler){
				bikeController.controlMode  = BikeControlMode.tilt;
			}
			PanelTilt.SetActive(true);
			PanelTouch.SetActive(false);
			PanelPC.SetActive(false);
		}
	}
}
