using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tips and message boxes over the current scene.
/// </summary>
public class Tips {

	private static GameObject tip;

	// A new tip replaces the one on screen.
	public static void ShowTips(string text) {
		if(tip) {
			GameObject.Destroy(tip);
		}
		tip = new GameObject("Tips");
		tip.AddComponent<Text>().text = text;
	}

	// The button closes the box, then runs the action.
	public static void ShowMessageBox(string text, string label, Action action) {
		GameObject box = new GameObject("MessageBox");
		box.AddComponent<Text>().text = text;
		GameObject btn = new GameObject(label);
		btn.transform.parent = box.transform;
		btn.AddComponent<Text>().text = label;
		btn.AddComponent<Button>().onClick.AddListener(() => {
			GameObject.Destroy(box);
			action();
		});
	}
}
