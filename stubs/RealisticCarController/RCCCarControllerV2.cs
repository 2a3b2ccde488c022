// Small stand-in for Realistic Car Controller: the controller's settings that the game sets, and its camera. The car's physics is not rebuilt: speed is set by the host as the physics would.
using UnityEngine;

public class RCCCarControllerV2 : MonoBehaviour
{
	public static bool isReady;

	public enum MobileGUIType { UIController, NGUIController }

	public bool mobileController;
	public MobileGUIType _mobileControllerType;
	public bool useAccelerometerForSteer;
	public bool steeringWheelControl;
	public bool canControl;
	public bool engineRunning;
	public float speed;
}

public class RCCCarCamera : MonoBehaviour
{
	public float distance;
	public float height;
	public Transform playerCar;
}
