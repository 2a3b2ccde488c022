using UnityEngine;

public class BusPassenger : MonoBehaviour {

	/**	The passenger waiting for the bus: its glow shows where to stop
	**/ 

	public GameObject glow;

	public void ShowGlow()
	{
		glow.SetActive(true);
	}

	public void HideGlow()
	{
		glow.SetActive(false);
	}
}
