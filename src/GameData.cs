/**	Keys of the saved game settings, and the control modes
**/ 
public static class GameData
{
	#region PlayerPrefs keys
	/// <summary>
	/// Each key's string equals its constant's name.
	/// </summary>
	public const string PREFS_GAME_CONTROL="PREFS_GAME_CONTROL";
	public const string PREFS_MUSIC_STATE="PREFS_MUSIC_STATE";
	public const string PREFS_VEH_COLOR="PREFS_VEH_COLOR";
	/// <summary>
	/// Program reads element 0 of this int array as Level 1's stars.
	/// </summary>
	public const string PREFS_STAGE1_LEVELSTARS="PREFS_STAGE1_LEVELSTARS";
	public const string PREFS_STAGE1_HISCORES="PREFS_STAGE1_HISCORES";
	public const string PREFS_VEH_UNLOCKEDSTATUS="PREFS_VEH_UNLOCKEDSTATUS";
	#endregion

	#region control modes
	/// <summary>
	/// Only the touch mode has a constant here; its value is 2.
	/// </summary>
	public const int CTRL_TOUCH=2;
	#endregion
}
