/*
 * Single-choice button group: a click stores the clicked button's index and shows only that
 * button's first child as the mark.
 */
using UnityEngine;

using UnityEngine.UI;
public class RadioDepth : MonoBehaviour {

	public Button[] radios;
	public int selectedIndex = 0;

	public void clickRadio(Button clicked) {
		for(int i = 0; i < radios.Length;i ++) {
			if(radios[i] == clicked) {
				selectedIndex = i;
			}
			radios[i].transform.GetChild(0).gameObject.SetActive(radios[i] == clicked);
		}
	}

}
