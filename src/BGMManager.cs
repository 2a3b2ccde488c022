using UnityEngine;

public class BGMManager : MonoBehaviour {

	/**	Plays the music through the AudioSource of the object tagged "bgm"
	**/ 

	public static BGMManager instance;

	public AudioClip gameIntroClip;
	public AudioClip ladyScreamClip;

	#region start/reset
	void Awake (){
		instance=this;
	}
	#endregion

	public void PlayGameIntroOnce()
	{
		GetComponent<AudioSource>().loop=false;
		GetComponent<AudioSource>().clip=gameIntroClip;
		GetComponent<AudioSource>().Play();
	}

	public void PlayLadyScream()
	{
		GetComponent<AudioSource>().PlayOneShot(ladyScreamClip);
	}
}
