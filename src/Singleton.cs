/// <summary>
/// Holds one T per type argument in a static field, never replaced.
/// </summary>
public class Singleton<T> where T : class, new() {

	private static T instance;

	// Created on first use.
	public static T Instance {
		get {
			if(instance == null) {
				instance = new T();
			}
			return instance;
		}
	}
}
