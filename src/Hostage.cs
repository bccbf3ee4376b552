using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Hostage.
/// </summary>
public class Hostage : MonoBehaviour {

	public Transform effectRoot;
	public GameObject effectModel;

	#region MonoBehaviours
	void OnEnable () {
		// Restores full opacity in case FadeOut ran before the object was disabled: the fade
		// works on the renderer's alpha, which the colour alone does not reset.
		this.GetComponent<Image>().color = Color.white;
		this.GetComponent<Image>().CrossFadeAlpha(1,0,true);
    }

    void OnDisable () {
        // Removes the effect created by BeKilled; only the first child is destroyed.
        if (effectRoot.childCount > 0) {
            GameObject.Destroy(effectRoot.GetChild(0).gameObject);
        }        
    }
    #endregion

	/// <summary>
	/// Each call adds another effect under effectRoot.
	/// </summary>
	public void BeKilled() {
		GameObject go = GameObject.Instantiate(effectModel);
		go.transform.parent = effectRoot;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
	}


    public void FadeOut() {
        this.GetComponent<Image>().CrossFadeAlpha(0,1,true);
    }
}
