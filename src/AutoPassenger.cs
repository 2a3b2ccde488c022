using UnityEngine;

public class AutoPassenger : MonoBehaviour {

	/**	The passenger waiting for the auto rickshaw: its glow shows where to stop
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
