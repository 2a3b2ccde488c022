using UnityEngine;

public class MyVehicleProp : MonoBehaviour {

	/**	Properties of the vehicle prefab, read by the level manager
	**/ 

	public bool isCharAvailable;
	public GameObject playerChar;

	public bool isColorChangeable;
	public Material vehMaterial;
	public Texture[] vehTextures;

	public bool isPassengerPick;
	public bool isDoorAvailable;
	public GameObject vehDoor;
	public GameObject refStandPos;
	public GameObject refSitPos;
	public GameObject PassengerCam;

	public GameObject[] camViews;
}
