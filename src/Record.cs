using UnityEngine;

/// <summary>
/// Player data, kept in PlayerPrefs.
/// </summary>
public class Record {

	// One for each chapter file under Resources/Config.
	public const int chapters = 3;

	public static int Diamond {
		get {
			return PlayerPrefs.GetInt("Diamond", 0);
		}
		set {
			PlayerPrefs.SetInt("Diamond", value);
		}
	}

	// Endless chapters are -1, -2, ...; each is open once unlocked.
	public static bool HasOpen(int level) {
		return PlayerPrefs.GetInt("Endless" + level, 0) == 1;
	}

	public static void OpenEndlessLevel(int level) {
		PlayerPrefs.SetInt("Endless" + level, 1);
	}
}
