/*
 * StartGame resets the static kill count and logs that fighting started.
 */
using UnityEngine;

public class UICombat : MonoBehaviour {

	public static int KillMosntCount { get; set; }

	public void StartGame() {
		KillMosntCount = 0;
		Debug.Log("Fight started");
	}
}
