// Small stand-in for Mad Level Manager: the level loaded, the level groups of its configuration (the host gives them), and the profile, kept in PlayerPrefs.
using System.Collections.Generic;
using UnityEngine;

namespace MadLevelManager
{
	public static class MadLevel
	{
		public static string currentLevelName;
		public static MadLevelConfiguration activeConfiguration = new MadLevelConfiguration();
	}

	public class MadLevelConfiguration
	{
		public List<Group> groups = new List<Group>();

		public Group FindGroupByName(string name) => groups.Find(g => g.name == name);

		public class Group
		{
			public string name;
			public List<string> levels = new List<string>();

			public List<string> GetLevels() => levels;
		}
	}

	// Each value under the key "level:property"; being completed is the property "completed".
	public static class MadLevelProfile
	{
		public static void SetCompleted(string levelName, bool completed) => SetLevelBoolean(levelName, "completed", completed);

		public static void SetLevelBoolean(string levelName, string property, bool value) => PlayerPrefs.SetInt(levelName + ":" + property, value ? 1 : 0);
	}
}
