/*
 * Clicking a flag sends it to an ancestor's RemoveBtn, which deletes it.
 */
using UnityEngine;
using UnityEngine.UI;

public class Flag : MonoBehaviour {

	public void OnClick() {
		SendMessageUpwards("RemoveBtn",gameObject);
	}
}
