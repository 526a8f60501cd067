// A stand-in for PreviewLabs' PlayerPrefs: it keeps what is set, and Flush writes every key to
// PlayerPrefs.txt in the working folder, one key=value a line, an array's numbers comma-separated.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace PreviewLabs {

	public static class PlayerPrefs {
		static Dictionary<string, string> values = new Dictionary<string, string> ();

		public static void SetInt (string key, int value) {
			values [key] = value.ToString ();
		}

		public static void SetIntArray (string key, int[] value) {
			values [key] = string.Join (",", value);
		}

		public static void Flush () {
			File.WriteAllLines ("PlayerPrefs.txt", values.Select (pair => pair.Key + "=" + pair.Value));
		}
	}
}
