/*
 * Runs one driving level. At Start it spawns the chosen vehicle prefab from Resources at initRef.
 * A 1.5 s coroutine then finds the car by the "Player" tag, hooks it to the follow camera, applies
 * the saved control mode and colour, and raises the static ready flags. Each frame Update counts
 * down the timer and, for vehicles other than id 3, checks whether the car is parked in the
 * destination zone facing the right way. Hits reported through VehicleHit lower a three-point
 * health, which drives the health bar and, on a clear, the star rating saved through PlayerPrefsX
 * and the level profile; vehicle 3 is rated by collectables instead. Several coroutines switch
 * RCCCarControllerV2.isReady and the rigidbody's isKinematic together to freeze the car during
 * teleports, passenger boarding and stunt cameras, and LevelCleared and LevelFailed each return
 * early once the other has run.
 */
using UnityEngine;
using System.Collections;
using MadLevelManager;

public class GarredexRCC4WCarManager : MonoBehaviour {

	public GameObject[] Vehicles;

	/// <summary>
	/// Selects the prefab "MyCar"+vehid, the saved colour slot vehid-1, the camera distance, the
	/// hit-message set and the scoring rule: 3 scores by collectables and skips the parking check.
	/// </summary>
	public int vehid=1;
	public GameObject Cam;
	public GameObject SecondCam;
	public bool isPassengerAvail=true;
	/// <summary>
	/// Reassigned from the object tagged "Player" in AssignCam and CheckControlMode; the methods
	/// below expect it to be set.
	/// </summary>
	private Transform playerVeh;
	private GameObject desti;
	/// <summary>
	/// Adds up every frame spent within 2 units of the destination, whatever the facing, and is
	/// compared against coolDownTime.
	/// </summary>
	private float parkingTime;
	/// <summary>
	/// 1 turns mobile input off, GameData.CTRL_TOUCH uses on-screen NGUI buttons, 3 adds
	/// accelerometer steering, 4 uses steering-wheel control.
	/// </summary>
	private int controlMode;

	/// <summary>
	/// Static, so it outlives the scene; Start clears it and AssignCam sets it, and VehicleHit
	/// ignores hits until then.
	/// </summary>
	public static bool isVehicleReady=false;

	public GameObject PanelControls;
	public GameObject initRef;

	public GameObject PanelGame;
	public GameObject PanelLevelCleared;
	public GameObject PanelLevelFailed;

	public GameObject[] healthbars;
	public GameObject[] stars;
	/// <summary>
	/// Runs from 3 down; an ordinary hit subtracts one, an accident sets it to 0, and any value at
	/// or below 0 fails the level.
	/// </summary>
	private int vehHealth=3;

	public int levelTimeInSecs=120;

	public UILabel levelName;


	/// <summary>
	/// Index into the vehicle's camViews; 0 means the main follow camera Cam.
	/// </summary>
	private int camId;






	private GameObject Passenger;
	private Vector3 passengerInitPos;
	private Quaternion passengerInitRot;
	/// <summary>
	/// Checkpoint used by AssignCam and ResetVehToPrevPos; SetLastResetPoint moves it and
	/// ResetLevel puts it back at initRef.
	/// </summary>
	private Vector3 lastResetPos;
	private Quaternion lastResetRot;
	/// <summary>
	/// Seconds the car has stayed slow, counted by AutoReset.
	/// </summary>
	private float resetTime;

	public UILabel labelMsg;
	private bool isPassengerPicked;

	/// <summary>
	/// These two are only used as presence checks before calling the VFXManager and BGMManager
	/// singletons.
	/// </summary>
	private GameObject vfxObj;
	private GameObject bgmObj;

	private bool isPC;

	private bool isResetAllowed;
	private bool isLevelFailed;
	private bool isLevelCleared;

	/// <summary>
	/// Guards that let only one message and one slider run at a time; a request made while one is
	/// showing is dropped, not queued.
	/// </summary>
	private bool isShowingMsg;
	private bool isShowingSlider;

	public GameObject reactableObjs;

	/// <summary>
	/// Grows only while RCCCarControllerV2.isReady is true, so frozen periods such as boarding or
	/// teleports do not use up level time.
	/// </summary>
	private float gameTimer;
	private float remTime;
	public float coolDownTime=3.5f;
	public UILabel labelTimer;

	public UIPanel PanelBlack;


	/// <summary>
	/// Static: Awake clears it and AssignCam sets it once the vehicle is set up.
	/// </summary>
	public static bool isGameReady;


	public GameObject PanelInfo;
	public UITexture AvatarTexture;
	public UILabel labelInfo;
	public Texture textureMale;
	public Texture textureFemale;
	public Texture textureSecurity;

	/// <summary>
	/// Off-screen y position of the info panel; DispSlidingInfo slides it between this value and
	/// -50.
	/// </summary>
	private float infoInitPos=400f;

	/// <summary>
	/// One array per vehicle id (1, 2, 3); VehicleHit picks a random entry from the current
	/// vehicle's array.
	/// </summary>
	private string[] SecurityMsgs={"Drive carefully!","Stop damaging!","Hey Kid! drive safely..","Watch the Damage count!"};
	private string[] FootballGuyMsgs={"Slow & Steady helps!","Oops!","That's too close!"};
	private string[] RemoteCarMsgs={"Act Fast champ!","Ah! that's too bad!","Be quick!","Don't give up!","Divert smartly!"};

	public GameObject[] collectableStars;
	private int collectableCnt;

	void Awake()
	{
		// Clears the static flag before any Start runs, because static values carry over from the
		// previous level.
		Application.targetFrameRate=120;
		isGameReady=false;
	}

	
	// Use this for initialization
	void Start () 
	{
		// The screen starts fully black and FadeOutScreen clears it only after AssignCam has
		// placed the car.
		PanelBlack.alpha=1;

		// Hidden until CheckControlMode shows it for touch, accelerometer or wheel modes.
		PanelControls.SetActive(false);

		// For example, vehid 2 loads the prefab named "MyCar2".
		playerVeh=(Instantiate(Resources.Load("MyCar"+vehid),initRef.transform.position,initRef.transform.rotation)) as Transform;

		StartCoroutine(AssignCam());

		isVehicleReady=false;
		controlMode=PlayerPrefs.GetInt(GameData.PREFS_GAME_CONTROL,GameData.CTRL_TOUCH);


		int musicState=PlayerPrefs.GetInt(GameData.PREFS_MUSIC_STATE,1);
		// Any state other than 1 disables every AudioListener in the scene, which mutes all sound,
		// not only the music.
		if(musicState!=1)
		{
			AudioListener[] listener = FindObjectsOfType<AudioListener>();
			
			foreach(AudioListener tempAudioListener in listener)
			{
				tempAudioListener.enabled = false;
			}
		}
		else
		{
			AudioListener[] listener = FindObjectsOfType<AudioListener>();
			
			foreach(AudioListener tempAudioListener in listener)
			{
				tempAudioListener.enabled = true;
			}
		}
		

		vfxObj=GameObject.FindGameObjectWithTag("vfx");
		bgmObj=GameObject.FindGameObjectWithTag("bgm");

		desti=GameObject.FindGameObjectWithTag("destination");
		SecondCam.SetActive(false);


		levelName.text=MadLevel.currentLevelName;

		resetTime=0f;
		// Starts the checkpoint at the spawn point, so AssignCam's teleport to lastResetPos lands
		// the car on initRef.
		lastResetPos=initRef.transform.position;
		lastResetRot=initRef.transform.rotation;
		Cam.transform.position=initRef.transform.position + new Vector3(0,10f,10f);

		// Vehicle 3 gets a closer, lower camera (distance 4, height 2.25) than the others (7,
		// 4.5).
		if(vehid==3)
		{
			Cam.GetComponent<RCCCarCamera>().distance=4f;
			Cam.GetComponent<RCCCarCamera>().height=2.25f;
		}
		else
		{
			Cam.GetComponent<RCCCarCamera>().distance=7f;
			Cam.GetComponent<RCCCarCamera>().height=4.5f;
		}

		labelMsg.text=string.Empty;

		if(!isPC)
		{
			AdManagerScript.instance.ShowAdmobThinBannerAd(0);
		}

		isResetAllowed=false;
		isLevelCleared=false;
		isLevelFailed=false;

		PanelInfo.transform.localPosition=new Vector3(0,infoInitPos,0);
		
		// On the first run ever, the saved star and high-score arrays are zeroed before the key is
		// set to 1.
		int isTutoOver=PlayerPrefs.GetInt("PREFS_TUTO_OVER",0);
		if(isTutoOver==0)
		{
			OnlyFirstTime();
			PlayerPrefs.SetInt("PREFS_TUTO_OVER",1);
		}

		
		LevelBasedTuto();
		
	}


	void OnApplicationResume()
	{
		CheckControlMode();
	}

	private void LevelBasedTuto()
	{
		// Matches exact level names; the last ShowSlider argument picks the avatar: 1 male, 2
		// female, anything else security.
		if(MadLevel.currentLevelName.Equals("Level 1"))
		{	
			ShowSlider("Use Horn to clear the way!",3.0f,3);	
		}
		else if(MadLevel.currentLevelName.Equals("Level 16"))
		{	
			ShowSlider("Do not drop the Sports items!",3.0f,1);
		}
		else if(MadLevel.currentLevelName.Equals("Level 26"))
		{	
			ShowSlider("Collect stars & reach the finish zone!",3.0f,2);
		}
		else if(MadLevel.currentLevelName.Equals("Level 9"))
		{	
			ShowSlider("Don't honk near the Angry guy!",3.0f,3);
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Timing and parking run only while the controller is ready; vehicle 3 is never cleared by
		// parking.
		if(RCCCarControllerV2.isReady)
		{
			MonitorTime();
			if(playerVeh && desti && (vehid!=3))
			{
				CheckParkingAccuracyAndDirection();
			}
		}



		// The H key plays the horn sound and, when the vehicle carries a character, its "Horn"
		// animation.
		if(Input.GetKeyDown(KeyCode.H))
		{
			if(vfxObj)
			{
				VFXManager.instance.PlayHorn();
			}
			
			if(playerVeh && playerVeh.GetComponent<MyVehicleProp>().isCharAvailable)
			{
				PlayAnim("Horn");
			}
		}
		if(Input.GetKeyDown(KeyCode.C))
		{
			if(vfxObj)
			{
				VFXManager.instance.PlayButton();
			}
			ChangeCam();
		}
	}
	
	public void CheckControlMode()
	{
		controlMode=PlayerPrefs.GetInt(GameData.PREFS_GAME_CONTROL,GameData.CTRL_TOUCH);

		// Looks up the car by tag, so it works only after the vehicle exists; mode 1 leaves
		// PanelControls hidden from Start.
		playerVeh=GameObject.FindGameObjectWithTag("Player").transform;
		
		if(controlMode==1)
		{
			playerVeh.GetComponent<RCCCarControllerV2>().mobileController=false;
			playerVeh.GetComponent<RCCCarControllerV2>().useAccelerometerForSteer=false;
			playerVeh.GetComponent<RCCCarControllerV2>().steeringWheelControl=false;
		}
		else if(controlMode==GameData.CTRL_TOUCH)
		{
			PanelControls.SetActive(true);
			playerVeh.GetComponent<RCCCarControllerV2>().mobileController=true;
			playerVeh.GetComponent<RCCCarControllerV2>()._mobileControllerType=RCCCarControllerV2.MobileGUIType.NGUIController;
			playerVeh.GetComponent<RCCCarControllerV2>().useAccelerometerForSteer=false;
			playerVeh.GetComponent<RCCCarControllerV2>().steeringWheelControl=false;
		}
		else if(controlMode==3)
		{
			PanelControls.SetActive(true);
			playerVeh.GetComponent<RCCCarControllerV2>().mobileController=true;
			playerVeh.GetComponent<RCCCarControllerV2>()._mobileControllerType=RCCCarControllerV2.MobileGUIType.NGUIController;
			playerVeh.GetComponent<RCCCarControllerV2>().useAccelerometerForSteer=true;
			playerVeh.GetComponent<RCCCarControllerV2>().steeringWheelControl=false;
		}
		else if(controlMode==4)
		{
			PanelControls.SetActive(true);
			playerVeh.GetComponent<RCCCarControllerV2>().mobileController=true;
			playerVeh.GetComponent<RCCCarControllerV2>().useAccelerometerForSteer=false;
			playerVeh.GetComponent<RCCCarControllerV2>().steeringWheelControl=true;
		}
	}

	IEnumerator AssignCam()
	{
		// The delay comes before the tag lookup below, which runs only after it.
		yield return new WaitForSeconds(1.5f);

		playerVeh=GameObject.FindGameObjectWithTag("Player").transform;
		// Kinematic while it is moved, so the physics engine does not fight the teleport; it is
		// released after the car is placed.
		playerVeh.GetComponent<Rigidbody>().isKinematic=true;

		Cam.GetComponent<RCCCarCamera>().playerCar=playerVeh;

		CheckControlMode();

		if(playerVeh.GetComponent<MyVehicleProp>().isCharAvailable)
		{
			playerVeh.GetComponent<MyVehicleProp>().playerChar.GetComponent<Animation>().CrossFade("Idle");	
		}


		// The stored colour ids are 1-based: with vehid 2 and a saved array [1,3,1], id 3 selects
		// vehTextures[2].
		int[] vehColor=PlayerPrefsX.GetIntArray(GameData.PREFS_VEH_COLOR);
		int currentColorId=0;
		if(playerVeh.GetComponent<MyVehicleProp>().isColorChangeable)
		{
			currentColorId=vehColor[vehid-1];
			playerVeh.GetComponent<MyVehicleProp>().vehMaterial.mainTexture=playerVeh.GetComponent<MyVehicleProp>().vehTextures[currentColorId-1];
		}

		
		// Passenger is found only for vehicles that pick up passengers; ResetLevel and the entry
		// methods use it.
		if(playerVeh.GetComponent<MyVehicleProp>().isPassengerPick)
		{
			Passenger=GameObject.FindGameObjectWithTag("passenger");
			passengerInitPos=Passenger.transform.position;
			passengerInitRot=Passenger.transform.rotation;
		}
		playerVeh.GetComponent<Rigidbody>().isKinematic=true;
		playerVeh.transform.position=lastResetPos;
		playerVeh.transform.rotation=lastResetRot;
		playerVeh.GetComponent<RCCCarControllerV2>().canControl=true;
		playerVeh.GetComponent<RCCCarControllerV2>().engineRunning=true;
		playerVeh.GetComponent<Rigidbody>().isKinematic=false;
		
		if(playerVeh.GetComponent<MyVehicleProp>().isDoorAvailable)
		{
			playerVeh.GetComponent<MyVehicleProp>().vehDoor.transform.localRotation=Quaternion.Euler(0,0,0);
		}


		isVehicleReady=true;
		RCCCarControllerV2.isReady=true;

		isGameReady=true;


		healthbars[0].SetActive(true);
		healthbars[1].SetActive(true);
		healthbars[2].SetActive(true);


		// Stars start at zero scale so SuccessStarAnimSeq can grow them.
		stars[0].transform.localScale=Vector3.zero;
		stars[1].transform.localScale=Vector3.zero;
		stars[2].transform.localScale=Vector3.zero;

		StartCoroutine(FadeOutScreen());
	}

	IEnumerator FadeOutScreen()
	{
		float tempTime=1.0f;
		// Alpha falls from 1 over about one second; the loop exits as soon as the value goes
		// negative, so the last alpha set is within one frame's deltaTime of zero.
		while(tempTime>=0)
		{
			PanelBlack.alpha=tempTime;
			yield return null;
			tempTime-=Time.deltaTime;
		}
	}

	public void ResetLevel()
	{		
		labelMsg.text=string.Empty;
		isPassengerPicked=false;
		// Restores normal speed in case a stunt camera slowed time.
		Time.timeScale=1.0f;
		vehHealth=3;

		healthbars[0].SetActive(true);
		healthbars[1].SetActive(true);
		healthbars[2].SetActive(true);

		lastResetPos=initRef.transform.position;
		lastResetRot=initRef.transform.rotation;
		
		// Teleports the car back to initRef and sets the controller ready after one second.
		StartCoroutine(DelayAndPos());
		
		
		// Detaches the passenger from the car and puts it back at its original spot, glowing
		// again.
		if(playerVeh.GetComponent<MyVehicleProp>().isPassengerPick)
		{
			Passenger.transform.parent=null;
			Passenger.transform.position=passengerInitPos;
			Passenger.transform.rotation=passengerInitRot;
			Passenger.GetComponent<Animation>().CrossFade("StopAuto");
			Passenger.GetComponent<AutoPassenger>().ShowGlow();
		}
		
		Cam.transform.position=initRef.transform.position + new Vector3(0,10f,10f);

	}

	IEnumerator DelayAndPos()
	{
		// Frozen while moved, then released after 1 s, followed by RCCCarControllerV2.isReady.
		playerVeh.GetComponent<Rigidbody>().isKinematic=true;

		playerVeh.transform.position=initRef.transform.position;
		playerVeh.transform.rotation=initRef.transform.rotation;

		yield return new WaitForSeconds(1.0f);

		playerVeh.GetComponent<Rigidbody>().isKinematic=false;

		RCCCarControllerV2.isReady=true;
	}

	public void LevelCleared()
	{
		// A failed level cannot be cleared afterwards.
		if(isLevelFailed)
		{
			return;
		}
		
		RCCCarControllerV2.isReady=false;

		MadLevelProfile.SetCompleted(MadLevel.currentLevelName,true);

		int[] starArray=PlayerPrefsX.GetIntArray(GameData.PREFS_STAGE1_LEVELSTARS);
		// "Level 16" becomes " 16"; int.Parse accepts the leading space and gives 16, so index 15.
		int levelIndex=int.Parse(MadLevel.currentLevelName.Replace("Level",string.Empty));
		levelIndex--;
		int prevStarCount=starArray[levelIndex];
		int curStarCount=0;

		if(vehid==3)
		{
			// With 0 collectables no star is set and curStarCount stays 0.
			if(collectableCnt>2)
			{
				stars[0].SetActive(true);
				stars[1].SetActive(true);
				stars[2].SetActive(true);
				curStarCount=3;
				
				StartCoroutine(SuccessStarAnimSeq(curStarCount));
			}
			else if(collectableCnt==2)
			{
				stars[0].SetActive(true);
				stars[1].SetActive(true);
				stars[2].SetActive(false);
				curStarCount=2;
				
				StartCoroutine(SuccessStarAnimSeq(curStarCount));
			}
			else if(collectableCnt==1)
			{
				stars[0].SetActive(true);
				stars[1].SetActive(false);
				stars[2].SetActive(false);
				curStarCount=1;
				
				StartCoroutine(SuccessStarAnimSeq(curStarCount));
			}
		}
		else
		{
			// Health 0 fails the level earlier, so here health 3, 2 or 1 gives that many stars.
			if(vehHealth>2)
			{
				stars[0].SetActive(true);
				stars[1].SetActive(true);
				stars[2].SetActive(true);
				curStarCount=3;
				
				StartCoroutine(SuccessStarAnimSeq(curStarCount));
			}
			else if(vehHealth==2)
			{
				stars[0].SetActive(true);
				stars[1].SetActive(true);
				stars[2].SetActive(false);
				curStarCount=2;
				
				StartCoroutine(SuccessStarAnimSeq(curStarCount));
			}
			else if(vehHealth==1)
			{
				stars[0].SetActive(true);
				stars[1].SetActive(false);
				stars[2].SetActive(false);
				curStarCount=1;
				
				StartCoroutine(SuccessStarAnimSeq(curStarCount));
			}
		}
		
		
		// Only an improvement is saved: with 2 stars stored and 1 earned now, nothing is written.
		if(curStarCount>prevStarCount)
		{
			if(curStarCount==3)
			{
				MadLevelProfile.SetLevelBoolean(MadLevel.currentLevelName,"star_1",true);
				MadLevelProfile.SetLevelBoolean(MadLevel.currentLevelName,"star_2",true);
				MadLevelProfile.SetLevelBoolean(MadLevel.currentLevelName,"star_3",true);
			}
			else if(curStarCount==2)
			{
				MadLevelProfile.SetLevelBoolean(MadLevel.currentLevelName,"star_1",true);
				MadLevelProfile.SetLevelBoolean(MadLevel.currentLevelName,"star_2",true);
				MadLevelProfile.SetLevelBoolean(MadLevel.currentLevelName,"star_3",false);
			}
			else if(curStarCount==1)
			{
				MadLevelProfile.SetLevelBoolean(MadLevel.currentLevelName,"star_1",true);
				MadLevelProfile.SetLevelBoolean(MadLevel.currentLevelName,"star_2",false);
				MadLevelProfile.SetLevelBoolean(MadLevel.currentLevelName,"star_3",false);
			}
			
			
			starArray[levelIndex]=curStarCount;
			
			PlayerPrefsX.SetIntArray(GameData.PREFS_STAGE1_LEVELSTARS,starArray);
		}
		
		
		PanelGame.SetActive(false);
		PanelLevelCleared.SetActive(true);
		isLevelCleared=true;
		
		if(!isPC)
		{
			// Random.Range on ints excludes 10, so values 0–5 out of 0–9 show the ad six times in
			// ten.
			int num=Random.Range(0,10);
			if(num<6)
			{
				AdManagerScript.instance.ShowAdmobInterstitialAd();
			}
		}
		
		
		if(bgmObj)
		{
			BGMManager.instance.PlayGameIntroOnce();
		}
	}
	
	/// <summary>
	/// Grows the stars one after another; tempTime rises by twice deltaTime, so each star takes
	/// about half a second.
	/// </summary>
	IEnumerator SuccessStarAnimSeq(int starCnt)
	{
		int index=0;
		while(index<starCnt)
		{
			float tempTime=0.0f;
			while(tempTime<1.0f)
			{
				// Lerping from the current scale with a growing t eases out toward 1.
				stars[index].transform.localScale=Vector3.Lerp(stars[index].transform.localScale,new Vector3(1,1,1),tempTime);
				yield return null;
				tempTime+=Time.deltaTime*2f;
			}
			index++;
		}
	}

	public void LevelFailed()
	{
		// Mirrors the guard in LevelCleared, so a cleared level cannot then fail.
		if(isLevelCleared)
		{
			return;
		}

		isLevelFailed=true;
		// Stops MonitorTime and the parking check in Update.
		RCCCarControllerV2.isReady=false;

		PanelGame.SetActive(false);
		PanelLevelFailed.SetActive(true);
		
		if(!isPC)
		{
			int num=Random.Range(0,10);
			if(num<6)
			{
				AdManagerScript.instance.ShowAdmobInterstitialAd();
			}
		}
	}

	public void VehicleHit(bool accident)
	{
		// Hits during the first setup delay are ignored.
		if(!isVehicleReady)
		{
			return;
		}
		
		if(accident)
		{
			if(bgmObj)
			{
				BGMManager.instance.PlayLadyScream();
			}
			
			if(vfxObj)
			{
				VFXManager.instance.PlayCrashSound();
			}
			
			vehHealth=0;
		}
		else
		{
			if(vfxObj)
			{
				VFXManager.instance.PlayCrashSound();
			}
			
			vehHealth--;
		}


		// LevelFailed is called, and the health bar below still updates; later hits can push
		// health below 0, which falls into the last branch.
		if(vehHealth<=0)
		{
			LevelFailed();
		}
		// For example, health 3 and an ordinary hit give 2: bar 0 is hidden and a random warning
		// slides in.
		if(vehHealth==3)
		{
			healthbars[0].SetActive(true);
			healthbars[1].SetActive(true);
			healthbars[2].SetActive(true);

		}
		else if(vehHealth==2)
		{
			if(vehid==1)
			{
				ShowSlider(SecurityMsgs[Random.Range(0,SecurityMsgs.Length)],2.0f,3);
			}
			else if(vehid==2)
			{
				ShowSlider(FootballGuyMsgs[Random.Range(0,FootballGuyMsgs.Length)],2.0f,1);
			}
			else if(vehid==3)
			{
				ShowSlider(RemoteCarMsgs[Random.Range(0,RemoteCarMsgs.Length)],2.0f,2);
			}

			
			healthbars[0].SetActive(false);
			healthbars[1].SetActive(true);
			healthbars[2].SetActive(true);

		}
		else if(vehHealth==1)
		{
			if(vehid==1)
			{
				ShowSlider(SecurityMsgs[Random.Range(0,SecurityMsgs.Length)],2.0f,3);
			}
			else if(vehid==2)
			{
				ShowSlider(FootballGuyMsgs[Random.Range(0,FootballGuyMsgs.Length)],2.0f,1);
			}
			else if(vehid==3)
			{
				ShowSlider(RemoteCarMsgs[Random.Range(0,RemoteCarMsgs.Length)],2.0f,2);
			}

			
			healthbars[0].SetActive(false);
			healthbars[1].SetActive(false);
			healthbars[2].SetActive(true);

		}
		else
		{
			healthbars[0].SetActive(false);
			healthbars[1].SetActive(false);
			healthbars[2].SetActive(false);

		}
	}

	public void PlayAnim(string anim)
	{
		// Assumes the vehicle has a character; Update checks isCharAvailable before calling it.
		playerVeh.GetComponent<MyVehicleProp>().playerChar.GetComponent<Animation>().CrossFade(anim);
	}

	public void PassengerEntry(GameObject obj)
	{
		// Freezes the car and swaps the HUD and both cameras for the vehicle's passenger camera
		// while the boarding plays.
		playerVeh.GetComponent<Rigidbody>().isKinematic=true;
		RCCCarControllerV2.isReady=false;
		Passenger.GetComponent<AutoPassenger>().HideGlow();
		PanelGame.SetActive(false);
		Cam.SetActive(false);
		SecondCam.SetActive(false);
		Passenger.transform.parent=playerVeh.GetComponent<MyVehicleProp>().refStandPos.transform;
		Passenger.transform.position=playerVeh.GetComponent<MyVehicleProp>().refStandPos.transform.position;
		Passenger.transform.rotation=playerVeh.GetComponent<MyVehicleProp>().refStandPos.transform.rotation;
		playerVeh.GetComponent<MyVehicleProp>().PassengerCam.SetActive(true);

		
		StartCoroutine(PassengerAutoEntrySequence(obj));
	}
	
	IEnumerator PassengerAutoEntrySequence(GameObject obj)
	{
		// After the 4 s animation the car and HUD are restored.
		obj.GetComponent<Animation>().CrossFade("GetInAuto");
		yield return new WaitForSeconds(4.0f);
		obj.GetComponent<Animation>().CrossFade("InAuto");

		RCCCarControllerV2.isReady=true;
		playerVeh.GetComponent<Rigidbody>().isKinematic=false;
		playerVeh.GetComponent<MyVehicleProp>().PassengerCam.SetActive(false);
		PanelGame.SetActive(true);
		Cam.SetActive(true);
		isPassengerPicked=true;
		
		// Only the position is set here, so the passenger keeps the rotation it took from the
		// stand point.
		Passenger.transform.parent=playerVeh.GetComponent<MyVehicleProp>().refSitPos.transform;
		Passenger.transform.position=playerVeh.GetComponent<MyVehicleProp>().refSitPos.transform.position;

		int isTutoOver=PlayerPrefs.GetInt("PREFS_TUTO_OVER",0);
		if(isTutoOver==0)
		{	
			ShowDispMsg("Find the destination and drop the passenger!",4.0f);
			PlayerPrefs.SetInt("PREFS_TUTO_OVER",1);
		}
		
	}


	public void PassengerBusEntry(GameObject obj)
	{
		playerVeh.GetComponent<Rigidbody>().isKinematic=true;
		RCCCarControllerV2.isReady=false;
		Passenger.GetComponent<BusPassenger>().HideGlow();
		PanelGame.SetActive(false);
		Cam.SetActive(false);
		SecondCam.SetActive(false);
		Passenger.transform.parent=playerVeh.GetComponent<MyVehicleProp>().refStandPos.transform;
		Passenger.transform.position=playerVeh.GetComponent<MyVehicleProp>().refStandPos.transform.position;
		Passenger.transform.rotation=playerVeh.GetComponent<MyVehicleProp>().refStandPos.transform.rotation;
		playerVeh.GetComponent<MyVehicleProp>().PassengerCam.SetActive(true);

		StartCoroutine(PassengerBusEntrySequence(obj));
	}
	
	IEnumerator PassengerBusEntrySequence(GameObject obj)
	{
		if(playerVeh.GetComponent<MyVehicleProp>().isDoorAvailable)
		{
			// The door is turned 90 degrees about y while boarding and closed again afterwards.
			playerVeh.GetComponent<MyVehicleProp>().vehDoor.transform.localRotation=Quaternion.Euler(0,90,0);
		}
		
		obj.GetComponent<Animation>().CrossFade("Bus_up");

		yield return new WaitForSeconds(4.0f);

		// The boarding object is deactivated once its animation window ends.
		obj.SetActive(false);
		
		if(playerVeh.GetComponent<MyVehicleProp>().isDoorAvailable)
		{
			playerVeh.GetComponent<MyVehicleProp>().vehDoor.transform.localRotation=Quaternion.Euler(0,0,0);
		}

		RCCCarControllerV2.isReady=true;
		playerVeh.GetComponent<Rigidbody>().isKinematic=false;
		playerVeh.GetComponent<MyVehicleProp>().PassengerCam.SetActive(false);
		PanelGame.SetActive(true);
		Cam.SetActive(true);
		isPassengerPicked=true;
		
		Passenger.transform.parent=playerVeh.GetComponent<MyVehicleProp>().refSitPos.transform;
		Passenger.transform.position=playerVeh.GetComponent<MyVehicleProp>().refSitPos.transform.position;

		int isTutoOver=PlayerPrefs.GetInt("PREFS_TUTO_OVER",0);
		if(isTutoOver==0)
		{	
			ShowDispMsg("Find the destination and drop the passenger!",4.0f);
			PlayerPrefs.SetInt("PREFS_TUTO_OVER",1);
		}
		
	}

	public void SetLastResetPoint(Vector3 pos,Quaternion rot)
	{
		lastResetPos=pos;
		lastResetRot=rot;
	}

	IEnumerator DelayAndAllow()
	{
		yield return new WaitForSeconds(7.0f);
		 isResetAllowed=true;
	}

	public void AutoReset()
	{
		// Uses Time.deltaTime, so it must be called once per frame; more than 5 s below speed 5,
		// with the passenger camera off, moves the car back to the checkpoint.
		if(playerVeh.GetComponent<RCCCarControllerV2>().speed<5 && !playerVeh.GetComponent<MyVehicleProp>().PassengerCam.activeSelf)
		{
			resetTime+=Time.deltaTime;
			
			if(resetTime>5.0f)
			{
				StartCoroutine(ResetVehToPrevPos());
				resetTime=0.0f;
			}
		}
		else
		{
			resetTime=0.0f;
		}
	}

	IEnumerator ResetVehToPrevPos()
	{
		RCCCarControllerV2.isReady=false;
		playerVeh.GetComponent<Rigidbody>().isKinematic=true;
		playerVeh.transform.position=lastResetPos;
		playerVeh.transform.rotation=lastResetRot;
		yield return new WaitForSeconds(1.0f);
		playerVeh.GetComponent<Rigidbody>().isKinematic=false;
		RCCCarControllerV2.isReady=true;
	}

	public bool IsPassengerPickedByAuto()
	{
		// Vehicles without passenger pickup report true, so callers can treat them as always ready
		// to finish.
		if(!playerVeh.GetComponent<MyVehicleProp>().isPassengerPick)
		{
			return true;
		}

		return isPassengerPicked;
	}


	public void ShowSlider(string msg,float time,int code)
	{
		if(!isShowingSlider)
		{
			StartCoroutine(DispSlidingInfo(msg,time,code));
		}
	}

	IEnumerator DispSlidingInfo(string msg,float time,int code)
	{
		isShowingSlider=true;

		labelInfo.text=msg;

		if(code==1)
		{
			AvatarTexture.mainTexture=textureMale;
		}
		else if(code==2)
		{
			AvatarTexture.mainTexture=textureFemale;
		}
		else
		{
			AvatarTexture.mainTexture=textureSecurity;
		}


		float tempTime=0.0f;
		// Each slide lasts about one second, with a growing lerp t that eases the panel into
		// place; the panel holds for time seconds between the two slides.
		while(tempTime<1.0f)
		{
			PanelInfo.transform.localPosition=Vector3.Lerp(PanelInfo.transform.localPosition,new Vector3(0,-50,0),tempTime);
			yield return null;
			tempTime+=Time.deltaTime;
		}

		yield return new WaitForSeconds(time);



		tempTime=0.0f;
		while(tempTime<1.0f)
		{
			PanelInfo.transform.localPosition=Vector3.Lerp(PanelInfo.transform.localPosition,new Vector3(0,infoInitPos,0),tempTime);
			yield return null;
			tempTime+=Time.deltaTime;
		}
		
		labelInfo.text=string.Empty;

		isShowingSlider=false;
	}

	public void ShowDispMsg(string msg,float time)
	{
		if(!isShowingMsg)
		{
			StartCoroutine(DispMsg(msg,time));
		}
	}

	IEnumerator DispMsg(string msg,float time)
	{
		isShowingMsg=true;
		
		labelMsg.text=msg;
		yield return new WaitForSeconds(time);
		labelMsg.text=string.Empty;
		
		isShowingMsg=false;
	}


	void MonitorTime()
	{
		if(RCCCarControllerV2.isReady)
		{
			gameTimer+=Time.deltaTime;
			remTime=levelTimeInSecs-gameTimer;
			// The "00" format rounds, so 7.6 seconds left shows "08"; at or below 0 it shows "0"
			// and fails the level, which also stops this timer.
			labelTimer.text=remTime.ToString("00");
			if(remTime<=0)
			{
				labelTimer.text="0";
				LevelFailed();
			}
		}

	}

	void CheckParkingAccuracyAndDirection()
	{
		// Only within 2 units of the destination; the facing then decides whether time spent there
		// counts toward clearing.
		if(Vector3.Distance(playerVeh.transform.position,desti.transform.position)<2.0f)
		{
			float dir=AngleDir();
			parkingTime+=Time.deltaTime;

			// Aligned parking clears the level once parkingTime passes coolDownTime (3.5 s by
			// default); reversed parking only shows a warning.
			if(dir==1.0f)
			{
				if(parkingTime>coolDownTime)
				{
					LevelCleared();
				}
			}
			else if(dir==-1.0f)
			{
				ShowDispMsg("Wrong Parking direction!",3.0f);
			}
		}
	}

	float AngleDir()
	{
		// Vector3.Angle already lies between 0 and 180: under 3 degrees returns 1, between 160 and
		// 180 (exclusive) returns -1, and anything else returns 0.
		float angle=Mathf.Abs(Vector3.Angle(playerVeh.transform.forward,desti.transform.forward));

		if(angle>=0 && angle<3)
		{
			return 1.0f;
		}
		else if(angle>160 && angle<180)
		{
			return -1.0f;
		}
		
		return 0;
	}

	public void UnlockVehicle(int vehId)
	{
		bool[] unlockedStatus=PlayerPrefsX.GetBoolArray(GameData.PREFS_VEH_UNLOCKEDSTATUS);
		// vehId is 1-based, so vehicle 1 sets slot 0.
		unlockedStatus[vehId-1]=true;
		PlayerPrefsX.SetBoolArray(GameData.PREFS_VEH_UNLOCKEDSTATUS,unlockedStatus);
	}


	public void ReachToHorn()
	{
		// Sends "React" to reactableObjs and all its children; objects without a receiver are
		// skipped.
		reactableObjs.BroadcastMessage("React",SendMessageOptions.DontRequireReceiver);
	}

	public void ChangeCam()
	{
		// Cycles through the vehicle's views: with 3 views it goes 1, 2, 0, and 0 switches back to
		// the main camera.
		camId++;

		if(camId>playerVeh.GetComponent<MyVehicleProp>().camViews.Length-1)
		{
			camId=0;
		}

		if(camId==0)
		{
			Cam.SetActive(true);
			SecondCam.SetActive(false);
		}
		else
		{
			Cam.SetActive(false);
			SecondCam.SetActive(true);
			// SecondCam is parented to the chosen view so it moves with the car.
			SecondCam.transform.parent=playerVeh.GetComponent<MyVehicleProp>().camViews[camId].transform;
			SecondCam.transform.position=playerVeh.GetComponent<MyVehicleProp>().camViews[camId].transform.position;
			SecondCam.transform.rotation=playerVeh.GetComponent<MyVehicleProp>().camViews[camId].transform.rotation;
		}
	}

	public void StuntCamChange(GameObject stuntCam,float speed)
	{
		StartCoroutine(StuntCamChangeEnumerator(stuntCam,speed));
	}

	IEnumerator StuntCamChangeEnumerator(GameObject stuntCam,float speed)
	{
		Cam.SetActive(false);
		stuntCam.SetActive(true);
		// WaitForSeconds uses scaled time, so speed 0.25 keeps the stunt camera for about 4 real
		// seconds.
		Time.timeScale=speed;

		yield return new WaitForSeconds(1.0f);

		Time.timeScale=1.0f;
		 stuntCam.SetActive(false);
		Cam.SetActive(true);
	}

	public void UpdateCollectable()
	{
		// Count is increased before indexing, so the first collectable lights collectableStars[0].
		collectableCnt++;
		collectableStars[collectableCnt-1].SetActive(true);
	}

	public void CheatShortCut()
	{
		int starCnt=0;
		int[] starArray=PlayerPrefsX.GetIntArray(GameData.PREFS_STAGE1_LEVELSTARS);
		for(int i=0;i<starArray.Length;i++)
		{
			starCnt+=starArray[i];
		}

		// Runs only when health is exactly 1 and the saved stars add up to exactly 9.
		if(vehHealth==1 && starCnt==9)
		{	
			PlayerPrefs.SetInt("Prefs_Stars_Stage2Levels",9);
			PlayerPrefs.SetInt("Prefs_Stars_Stage3Levels",9);

			ShowSlider("You are blessed!!!",2.0f,2);
		}
	}


	public int GetCollectableCnt()
	{
		return collectableCnt;
	}

	public void OnlyFirstTime()
	{

		// Sized by the level counts of the three groups together; LevelCleared reads it by level
		// number minus one, and this overwrites any existing saved stars.
		int[] starArray=new int[MadLevel.activeConfiguration.FindGroupByName("Normal").GetLevels().Count+MadLevel.activeConfiguration.FindGroupByName("Football").GetLevels().Count+MadLevel.activeConfiguration.FindGroupByName("Remotecar").GetLevels().Count];
		for(int i=0;i<starArray.Length;i++)
		{
			starArray[i]=0;
		}
		PlayerPrefsX.SetIntArray(GameData.PREFS_STAGE1_LEVELSTARS,starArray);
		
		int[] hiScoreArray=new int[MadLevel.activeConfiguration.FindGroupByName("Normal").GetLevels().Count+MadLevel.activeConfiguration.FindGroupByName("Football").GetLevels().Count+MadLevel.activeConfiguration.FindGroupByName("Remotecar").GetLevels().Count];
		for(int i=0;i<hiScoreArray.Length;i++)
		{
			hiScoreArray[i]=0;
		}
		PlayerPrefsX.SetIntArray(GameData.PREFS_STAGE1_HISCORES,hiScoreArray);

	}
}
