/// <summary>
/// Three states a hostage can be in: dead, ordinary or rescued.
/// </summary>
public enum HostageState {
	Dead,
	Ordinary,
	Rescued
}
