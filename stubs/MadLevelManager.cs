// Stand-in for the Mad Level Manager plug-in: the current level's name and the per-level profile,
// kept in PlayerPrefs like the rest of the save. The level map itself is the host's part.
using UnityEngine;

namespace MadLevelManager {

	public static class MadLevel {
		/// <summary>Set by the host as it loads a level.</summary>
		public static string currentLevelName;
	}

	public static class MadLevelProfile {
		public static void SetLevelBoolean(string levelName, string property, bool value) {
			PlayerPrefs.SetInt("level_" + levelName + "_" + property, value ? 1 : 0);
		}

		public static bool GetLevelBoolean(string levelName, string property) {
			return PlayerPrefs.GetInt("level_" + levelName + "_" + property) == 1;
		}

		public static void SetCompleted(string levelName, bool completed) {
			SetLevelBoolean(levelName, "completed", completed);
		}

		public static bool IsCompleted(string levelName) {
			return GetLevelBoolean(levelName, "completed");
		}
	}
}
