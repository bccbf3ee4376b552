/*
 * Packs the flag dialog's choices into one int, with bit 1 for hidden and bit 0 for depth. It
 * sends the value to AddFlag and closes the dialog; hidden at depth 1 gives 3.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessagBox_flag : MonoBehaviour {

	public RadioDepth radio;
	public Toggle toggle;

	public void EnsureAddFlag() {
		bool IsHide = toggle.isOn;
		int depthIndex = radio.selectedIndex;
		int val = IsHide ? 1 : 0;
		val <<= 1;

		val |= depthIndex;

		Debug.Log(val);
		SendMessageUpwards("AddFlag",val);

		gameObject.SetActive(false);
	}

	public void CancelAddFlag() {
		gameObject.SetActive(false);
	}

}
