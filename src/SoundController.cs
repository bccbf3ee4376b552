/*
 * Awake stores the instance statically; Click plays its click AudioSource.
 */
using UnityEngine;

public class SoundController : MonoBehaviour {

	public static SoundController Instance;

	public AudioSource click;

	private void Awake() {
		Instance = this;
	}

	public void Click() {
		click.Play();
	}
}
