using UnityEngine;

public enum LevelType {
	None,
	Level,
	Endless
}

public enum MaskType {
	Mask,
	AimMultip
}

/// <summary>
/// Global data.
/// </summary>
public class Global
{
    public static LevelType LevelType;
    public static MaskType maskType;
	/// <summary>
	/// 游戏选中购买武器标记
	/// </summary>
	public static int BuyWeaponType;
	public static int BuyWeaponId;
	public static int BuyWeaponNum;
	/// <summary>
	/// Endless-mode reticle speed-up per kill, used by FrontMask.
	/// </summary>
	public static float IntervalTime = 0.02f;
	private static int selectedLevel = 1;
	public static bool IsStartup = true;

	/// <summary>
	/// Assigning immediately loads the Fight scene.
	/// </summary>
	public static int SelectedLevel {
		get {
			return selectedLevel;
		}
		set {
			selectedLevel = value;
			Application.LoadLevel("Fight");
		}
	}
}
