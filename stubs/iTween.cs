// Stand-in for the iTween tweening library: ScaleTo with easeOutSine, looping ping-pong.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Always eases by sine and ping-pongs forever, ignoring easetype and looptype keys, unlike iTween,
/// which applies them.
/// </summary>
public class iTween : MonoBehaviour {
	public enum EaseType { easeOutSine }
	public enum LoopType { pingPong }

	private Vector3 from, to;
	private float time, t;

	public static Hashtable Hash(params object[] args) {
		Hashtable h = new Hashtable();
		for(int i = 0; i + 1 < args.Length; i += 2) {
			h[args[i]] = args[i + 1];
		}
		return h;
	}

	public static void ScaleTo(GameObject target, Hashtable args) {
		iTween tween = target.AddComponent<iTween>();
		tween.from = target.transform.localScale;
		tween.to = (Vector3)args["scale"];
		tween.time = Convert.ToSingle(args["time"]);
	}

	private void Update() {
		t += Time.deltaTime / time;
		float p = t % 2 > 1 ? 2 - t % 2 : t % 2;
		transform.localScale = from + (to - from) * (float)Math.Sin(p * Math.PI / 2);
	}
}
