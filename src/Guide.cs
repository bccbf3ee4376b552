/*
 * Beginner guide that plays when its object starts. Start hides the three monsters and both texts.
 * ShowGuide then reveals each monster in turn with a one-second fade-in followed by its first
 * child, and shows the two texts a second apart. Finally it opens a message box whose confirm
 * hides the guide and starts combat through uiComabt.StartGame.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// 新手引导
/// </summary>
public class Guide : MonoBehaviour {

	public GameObject monster0;
	public GameObject monster1;
	public GameObject monster2;
	public GameObject txt0;
	public GameObject txt1;

	public UICombat uiComabt;

	private void Start() {
		monster0.SetActive(false);
		monster1.SetActive(false);
		monster2.SetActive(false);
		txt0.SetActive(false);
		txt1.SetActive(false);

		StartCoroutine(ShowGuide());
	}

	//新手引导
	private IEnumerator ShowGuide() {
		// Waits one frame before the half-second delay.
		yield return null;
		yield return new WaitForSeconds(0.5f);
		//第三个怪
		monster0.SetActive(true);
		monster0.transform.GetChild(0).gameObject.SetActive(false);
		// Alpha is set to 0 at once, then faded to 1 over one second, ignoring time scale.
		monster0.GetComponent<Image>().CrossFadeAlpha(0,0,true);
		monster0.GetComponent<Image>().CrossFadeAlpha(1,1,true);

		yield return new WaitForSeconds(1);

		monster0.transform.GetChild(0).gameObject.SetActive(true);

		yield return new WaitForSeconds(1);

		//第一个怪
		monster1.SetActive(true);
		monster1.GetComponent<Image>().CrossFadeAlpha(0,0,true);
		monster1.GetComponent<Image>().CrossFadeAlpha(1,1,true);
		monster1.transform.GetChild(0).gameObject.SetActive(false);

		yield return new WaitForSeconds(1);

		monster1.transform.GetChild(0).gameObject.SetActive(true);

		yield return new WaitForSeconds(1);

		//第二个怪
		monster2.SetActive(true);
		monster2.transform.GetChild(0).gameObject.SetActive(false);
		monster2.GetComponent<Image>().CrossFadeAlpha(0,0,true);
		monster2.GetComponent<Image>().CrossFadeAlpha(1,1,true);

		yield return new WaitForSeconds(1);

		monster2.transform.GetChild(0).gameObject.SetActive(true);

		yield return new WaitForSeconds(1);

		//箭头
		txt0.SetActive(true);

		yield return new WaitForSeconds(1);

		txt1.SetActive(true);

		yield return new WaitForSeconds(1);

		// Combat starts only when the player confirms; until then the guide object stays active.
		Tips.ShowMessageBox("Start your journey to salvation！", "Confirm", () => {
			SoundController.Instance.Click();
			gameObject.SetActive(false);
			uiComabt.StartGame();
		});

	}
}
