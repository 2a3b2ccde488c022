using UnityEngine;
using Xunit;

// The engine stand-in keeps static state: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts a level as the game does, from a cleared scene and cleared settings; the garage has saved the colours.
static class Level
{
	public static LevelScene Start(int vehid = 1, string level = "Level 2", int control = 2, int music = 1, bool ready = true)
	{
		UnityHost.ClearScene();
		// Prefs and the static isReady are cleared so no test sees another's state.
		PlayerPrefs.DeleteAll();
		RCCCarControllerV2.isReady = false;
		PlayerPrefsX.SetIntArray(GameData.PREFS_VEH_COLOR, new[] { 2, 3, 1 });
		PlayerPrefs.SetInt(GameData.PREFS_GAME_CONTROL, control);
		PlayerPrefs.SetInt(GameData.PREFS_MUSIC_STATE, music);
		var scene = new LevelScene(vehid, level);
		// 1.6 s carries the start until the car is ready; 0.02 s is one frame, before that.
		UnityHost.Run(ready ? 1.6f : 0.02f);
		return scene;
	}

	public static GameObject Car => GameObject.FindGameObjectWithTag("Player");

	public static void Park(LevelScene scene, float turn = 0)
	{
		Car.transform.position = scene.destination.transform.position;
		// Yaw in degrees; the tests take 2 as facing the right way and 170 as the wrong way.
		Car.transform.rotation = Quaternion.Euler(0, turn, 0);
	}
}
