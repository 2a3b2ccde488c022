using UnityEngine;

public class VFXManager : MonoBehaviour {

	/**	Plays the sound effects through the AudioSource of the object tagged "vfx"
	**/ 

	public static VFXManager instance;

	public AudioClip hornClip;
	public AudioClip buttonClip;
	public AudioClip crashClip;

	#region start/reset
	void Awake (){
		// The last VFXManager to wake is the one reached through instance.
		instance=this;
	}
	#endregion

	/// <summary>
	/// Needs an AudioSource on this object, looked up on every play.
	/// </summary>
	public void PlayHorn()
	{
		GetComponent<AudioSource>().PlayOneShot(hornClip);
	}

	public void PlayButton()
	{
		GetComponent<AudioSource>().PlayOneShot(buttonClip);
	}

	public void PlayCrashSound()
	{
		GetComponent<AudioSource>().PlayOneShot(crashClip);
	}
}
