// The level scene, as its scene file would hold it, built for the stand-in engine: the example and the tests build their scenes through it.
using System.Collections.Generic;
using System.Linq;
using MadLevelManager;
using UnityEngine;

/// <summary>
/// Public fields give the example and the tests handles on what they press or check; every other
/// scene object is reached through manager.
/// </summary>
public class LevelScene
{
	public GarredexRCC4WCarManager manager;
	public GameObject destination, passenger;
	/// <summary>
	/// These buttons sit under manager.PanelControls, which starts inactive, so they neither wake
	/// nor start in the host's frames until that panel is activated.
	/// </summary>
	public GameObject accelButton, brakeButton, leftButton, rightButton, nosButton, toggleButton;

	// Puts the car prefab "MyCar<vehid>" into Resources, gives Mad Level Manager its configuration and loads the level.
	public LevelScene(int vehid = 1, string level = "Level 1")
	{
		// Each group's levels are numbered on from the one before: Group("Football", 16, 10) gives
		// Range(16, 10), so "Level 16" to "Level 25"; Normal holds 1 to 15 and Remotecar 26 to 30.
		MadLevel.activeConfiguration.groups = new List<MadLevelConfiguration.Group> { Group("Normal", 1, 15), Group("Football", 16, 10), Group("Remotecar", 26, 5) };
		MadLevel.currentLevelName = level;
		// AddResource takes the car and its children out of the scene list, so this object never
		// wakes or updates, because frames only visit objects in that list; the key must be
		// "MyCar" + vehid, the same name Car gives the object.
		UnityHost.AddResource("MyCar" + vehid, Car(vehid));

		// Fields set after AddComponent are in place before the manager's Awake and Start, because
		// those run only in the first UnityHost.Frame.
		manager = Make("LevelManager").AddComponent<GarredexRCC4WCarManager>();
		manager.vehid = vehid;
		manager.Cam = Make("Main Camera");
		manager.Cam.AddComponent<AudioListener>();
		manager.Cam.AddComponent<RCCCarCamera>();
		manager.SecondCam = Make("Second Camera");
		manager.SecondCam.AddComponent<AudioListener>();
		manager.initRef = Make("StartPoint");

		manager.PanelGame = Make("PanelGame");
		// Range(1, 3) yields 1, 2, 3, so this array and the other three-element ones hold objects
		// named with suffixes 1 to 3, in that order.
		manager.healthbars = Enumerable.Range(1, 3).Select(i => Make("HealthBar" + i, manager.PanelGame)).ToArray();
		manager.levelName = Make("LevelName", manager.PanelGame).AddComponent<UILabel>();
		manager.labelTimer = Make("Timer", manager.PanelGame).AddComponent<UILabel>();
		manager.labelMsg = Make("Message", manager.PanelGame).AddComponent<UILabel>();
		// The collectable stars start inactive, so they neither wake nor update until they are
		// activated.
		manager.collectableStars = Enumerable.Range(1, 3).Select(i => Make("CollectableStar" + i, manager.PanelGame, active: false)).ToArray();
		// The Star children keep activeSelf true but are not active in the hierarchy while this
		// panel is off, so they wake only when it is activated.
		manager.PanelLevelCleared = Make("PanelLevelCleared", active: false);
		manager.stars = Enumerable.Range(1, 3).Select(i => Make("Star" + i, manager.PanelLevelCleared)).ToArray();
		manager.PanelLevelFailed = Make("PanelLevelFailed", active: false);
		manager.PanelInfo = Make("PanelInfo");
		manager.labelInfo = Make("InfoText", manager.PanelInfo).AddComponent<UILabel>();
		manager.AvatarTexture = Make("Avatar", manager.PanelInfo).AddComponent<UITexture>();
		// These textures carry only a name, which the example prints to show which one was picked.
		manager.textureMale = new Texture { name = "Male" };
		manager.textureFemale = new Texture { name = "Female" };
		manager.textureSecurity = new Texture { name = "Security" };
		// PanelBlack holds the UIPanel component, not its GameObject, so its alpha can be set
		// directly.
		manager.PanelBlack = Make("PanelBlack").AddComponent<UIPanel>();
		manager.reactableObjs = Make("Reactables");
		Make("Cow", manager.reactableObjs).AddComponent<Reactable>();
		Make("AngryGuy", manager.reactableObjs).AddComponent<Reactable>();

		// Tags are compared as exact strings by FindGameObjectWithTag, so these values must match
		// what the game searches for.
		destination = Make("ParkingSpot", tag: "destination");
		destination.transform.position = new Vector3(0, 0, 60);
		var vfx = Make("VFX", tag: "vfx");
		vfx.AddComponent<AudioSource>();
		var sounds = vfx.AddComponent<VFXManager>();
		sounds.hornClip = new AudioClip { name = "Horn" };
		sounds.buttonClip = new AudioClip { name = "Button" };
		sounds.crashClip = new AudioClip { name = "Crash" };
		// BGMManager plays through GetComponent<AudioSource>() on its own object, so the source
		// has to sit on this same object.
		var bgm = Make("BGM", tag: "bgm");
		bgm.AddComponent<AudioSource>();
		var music = bgm.AddComponent<BGMManager>();
		music.gameIntroClip = new AudioClip { name = "GameIntro" };
		music.ladyScreamClip = new AudioClip { name = "LadyScream" };
		passenger = Make("Passenger", tag: "passenger");
		passenger.transform.position = new Vector3(3, 0, 20);
		passenger.AddComponent<Animation>();
		// Glow is a child of the passenger; AutoPassenger's ShowGlow and HideGlow switch it on and
		// off.
		passenger.AddComponent<AutoPassenger>().glow = Make("Glow", passenger);
		Make("AdManager").AddComponent<AdManagerScript>();

		// PanelControls must exist before the Button calls below, since Button parents each button
		// under it.
		manager.PanelControls = Make("PanelControls", active: false);
		accelButton = Button<AccelButton>("Accelerate").gameObject;
		brakeButton = Button<BrakeButton>("Brake").gameObject;
		leftButton = Button<LeftButton>("Left").gameObject;
		rightButton = Button<RightButton>("Right").gameObject;
		nosButton = Button<NOSButton>("NOS").gameObject;
		var toggle = Button<CarControlToggleButton>("ControlToggle");
		// The three control panels are children of PanelControls, so they stay inactive in the
		// hierarchy while it is off.
		toggle.PanelPC = Make("PanelPC", manager.PanelControls);
		toggle.PanelTouch = Make("PanelTouch", manager.PanelControls);
		toggle.PanelTilt = Make("PanelTilt", manager.PanelControls);
		toggleButton = toggle.gameObject;
	}

	static MadLevelConfiguration.Group Group(string name, int first, int count) =>
		new MadLevelConfiguration.Group { name = name, levels = Enumerable.Range(first, count).Select(i => "Level " + i).ToList() };

	/// <summary>
	/// With no tag given, tag stays null. An inactive object is switched off through
	/// SetActive(false), which does not wake it.
	/// </summary>
	static GameObject Make(string name, GameObject parent = null, string tag = null, bool active = true)
	{
		var g = new GameObject(name) { tag = tag };
		// A null parent leaves the object at the root; setting a parent keeps its world position.
		g.transform.parent = parent?.transform;
		if (!active)
		{
			g.SetActive(false);
		}
		return g;
	}

	T Button<T>(string name) where T : MonoBehaviour, new() => Make(name, manager.PanelControls).AddComponent<T>();

	/// <summary>
	/// Tagged "Player" so FindGameObjectWithTag can find it, but only a copy placed in the scene
	/// can be found, because this object is removed from the scene list.
	/// </summary>
	static GameObject Car(int vehid)
	{
		var car = Make("MyCar" + vehid, tag: "Player");
		car.AddComponent<Rigidbody>();
		car.AddComponent<RCCCarControllerV2>();
		car.AddComponent<VehicleControl>();
		var prop = car.AddComponent<MyVehicleProp>();
		prop.isCharAvailable = true;
		prop.playerChar = Make("Driver", car);
		prop.playerChar.AddComponent<Animation>();
		prop.isColorChangeable = true;
		prop.vehMaterial = new Material { name = "Body" };
		prop.vehTextures = Enumerable.Range(1, 3).Select(i => new Texture { name = "Colour" + i }).ToArray();
		// Only vehicle 1 picks up passengers.
		prop.isPassengerPick = vehid == 1;
		prop.isDoorAvailable = true;
		prop.vehDoor = Make("Door", car);
		prop.refStandPos = Make("StandPoint", car);
		prop.refSitPos = Make("SitPoint", car);
		prop.PassengerCam = Make("PassengerCam", car, active: false);
		// Range(0, 3) names these CamView0 to CamView2, unlike the other arrays, which start at 1.
		prop.camViews = Enumerable.Range(0, 3).Select(i => Make("CamView" + i, car)).ToArray();
		return car;
	}
}

// The scene's reactable objects (a cow, the angry guy): they take the horn's React.
public class Reactable : MonoBehaviour
{
	public int reactions;

	/// <summary>
	/// React is private; it is still reached by name, because the host's Call looks up non-public
	/// methods through reflection.
	/// </summary>
	void React()
	{
		reactions++;
	}
}
