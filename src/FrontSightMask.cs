/*
 * Drives a circular mask shader on this Image's material through its _U, _V, _Radius and _whRatio
 * values. Awake sets the radius and screen aspect and centres the mask, and every UV assignment is
 * passed straight to the material.
 */
using UnityEngine;
using System.Collections;

public class FrontSightMask : MonoBehaviour {

	private float whRatio;

	public float radius = 0.09f;
	public Vector2 center = Vector2.one * 0.5f;

	public Camera cam;
	private Material mat;
	private Vector2 dest;

	private void Awake() {

		mat = GetComponent<UnityEngine.UI.Image>().material;
		whRatio = (float) Screen.width / Screen.height;
		Debug.LogFormat("<color=lime>whRatio:{0}</color>",whRatio);
		mat.SetFloat("_Radius",radius);
		mat.SetFloat("_whRatio",whRatio);
		UV = center;

		cam = transform.parent.Find("Camera").GetComponent<Camera>();
	}



	public void To(Vector2 destination) {
		UV = destination;
	}

	public void TweenTo(Vector2 to) {
		dest = to;
		// A new target cancels a tween that is still running.
		StopAllCoroutines();
		StartCoroutine(TweenMask());
	}

	private Vector2 ReviseUV(Vector2 v) {
		Vector2 ret;
		ret.x = v.x;
		ret.y = (v.y - 0.5f) /whRatio + 0.5f;
		return ret;
	}

	public void TweenTo(Vector2 to, float radius, float whRatio) {

		mat.SetFloat("_Radius",radius);
		mat.SetFloat("_whRatio",whRatio);

		TweenTo(to);
	}

	/// <summary>
	/// Tweens the mask to the selected point.
	/// </summary>
	private IEnumerator TweenMask() {
		Vector2 dir = dest - UV;
		// The step is fixed from the first frame's deltaTime, so the move lasts about a quarter
		// second only at a steady frame rate.
		dir *= Time.deltaTime * 4;
		while(Vector2.Distance(dest,UV) > dir.magnitude) {
			UV += dir;
			yield return null;
		}
		UV = dest;
	}

	private Vector2 _uv;
	//Mask uv坐标
	public Vector2 UV {
		get {
			return _uv;
		}
		set {
			_uv = value;
			mat.SetFloat("_U",_uv.x);
			mat.SetFloat("_V",_uv.y);
		}
	}
}
