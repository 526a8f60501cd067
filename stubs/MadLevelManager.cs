// A stand-in for Mad Level Manager's level profile: it keeps each level's values for the whole run.
using System.Collections.Generic;

namespace MadLevelManager {

	public static class MadLevel {
		// The level that is played; whoever starts a level sets it.
		public static string currentLevelName;
	}

	public static class MadLevelProfile {
		static Dictionary<(string, string), bool> values = new Dictionary<(string, string), bool> ();

		public static void SetLevelBoolean (string level, string property, bool value) {
			values [(level, property)] = value;
		}

		public static bool GetLevelBoolean (string level, string property) {
			return values.GetValueOrDefault ((level, property));
		}

		// Kept as the level's property "completed".
		public static void SetCompleted (string level, bool completed) {
			SetLevelBoolean (level, "completed", completed);
		}
	}
}
