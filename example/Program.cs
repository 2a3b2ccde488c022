// The start: does Unity's part (builds the level scene, runs its frames), then plays Level 1 as a player would and prints what the player sees.
using System;
using System.Linq;
using UnityEngine;

// Stored before the scene is built, so the value is saved before any Awake or Start runs.
PlayerPrefsX.SetIntArray(GameData.PREFS_VEH_COLOR, new[] { 2, 1, 1 });
var scene = new LevelScene(1, "Level 1");
var m = scene.manager;
float clock = 0;
string seen = null;

// Runs frames 0.02 s apart, so Frames(1.6f) is about 80 frames, and prints a line only when the
// visible state differs from the last frame.
void Frames(float seconds)
{
	for (float t = 0; t < seconds; t += 0.02f)
	{
		UnityHost.Frame(0.02f);
		clock += 0.02f;
		string bars = string.Concat(m.healthbars.Select(b => b.activeSelf ? "#" : "."));
		string now = $"{m.levelName.text} | timer {m.labelTimer.text} | health {bars} | slider \"{m.labelInfo.text}\" | message \"{m.labelMsg.text}\"";
		if (m.PanelLevelCleared.activeSelf)
		{
			// A star counts only when it is active and grown to full scale, so stars still scaling
			// up are not counted.
			now += " | LEVEL CLEARED, stars shown: " + m.stars.Count(s => s.activeSelf && s.transform.localScale.x > 0.99f);
		}
		if (now != seen)
		{
			Console.WriteLine($"{clock,6:0.00}s  {now}");
		}
		seen = now;
	}
}

Frames(1.6f);
var car = GameObject.FindGameObjectWithTag("Player");
Console.WriteLine($"car ready at {car.transform.position}, colour {car.GetComponent<MyVehicleProp>().vehMaterial.mainTexture.name}, camera distance {m.Cam.GetComponent<RCCCarCamera>().distance}");
// The key is down only in the next frame; Frames(0.1f) runs about five frames.
UnityHost.PressKey(KeyCode.H);
Frames(0.1f);
Console.WriteLine($"horn: {string.Join(", ", VFXManager.instance.GetComponent<AudioSource>().played.Select(c => c.name))}, driver plays {car.GetComponent<MyVehicleProp>().playerChar.GetComponent<Animation>().playing}");

// The player holds the accelerate button; the car's physics (the host's part) moves it toward the parking spot.
scene.accelButton.SendMessage("OnPress", true);
bool hit = false;
// Stops within 0.5 units of the parking spot, which LevelScene puts at z 60.
while (Vector3.Distance(car.transform.position, scene.destination.transform.position) > 0.5f)
{
	// With accelForward 1 the speed is 10 units per second: the car moves 0.2 units per 0.02 s
	// step and the controller reads 36, the same speed in km/h.
	float speed = car.GetComponent<VehicleControl>().accelForward * 10f;
	car.GetComponent<RCCCarControllerV2>().speed = speed * 3.6f;
	car.transform.position = car.transform.position + car.transform.forward * (speed * 0.02f);
	// The hit is reported once, the first time the car passes z 45.
	if (!hit && car.transform.position.z > 45)
	{
		Console.WriteLine("the car hits a wall");
		m.VehicleHit(false);
		hit = true;
	}
	Frames(0.02f);
}
scene.accelButton.SendMessage("OnPress", false);
car.GetComponent<RCCCarControllerV2>().speed = 0;
Console.WriteLine($"parked at {car.transform.position}");
// Seven more seconds let the level-end sequence play out before the saved results are read.
Frames(7f);

Console.WriteLine($"saved: stars of Level 1 = {PlayerPrefsX.GetIntArray(GameData.PREFS_STAGE1_LEVELSTARS)[0]}, completed = {PlayerPrefs.GetInt("Level 1:completed")}, star_1..3 = {PlayerPrefs.GetInt("Level 1:star_1")}{PlayerPrefs.GetInt("Level 1:star_2")}{PlayerPrefs.GetInt("Level 1:star_3")}");
Console.WriteLine($"ads asked: {AdManagerScript.instance.bannersAsked} banner, {AdManagerScript.instance.interstitialsAsked} interstitial; music: {string.Join(", ", BGMManager.instance.GetComponent<AudioSource>().played.Select(c => c.name))}");
