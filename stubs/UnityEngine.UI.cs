// Stand-in for Unity's UI package: only the members that are called.
using System.Collections;
using UnityEngine.Events;

namespace UnityEngine.UI {

	public class Graphic : MonoBehaviour {
		public Color color = Color.white;
		public Material material;
		private int fades;

		// Fades color.a to alpha over the duration; a newer fade takes over.
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) {
			StartCoroutine(Fade(alpha, duration, ++fades));
		}

		IEnumerator Fade(float alpha, float duration, int id) {
			float from = color.a;
			for(float t = Time.deltaTime; t < duration; t += Time.deltaTime) {
				yield return null;
				if(id != fades) {
					yield break;
				}
				color.a = from + (alpha - from) * t / duration;
			}
			color.a = alpha;
		}
	}

	public class Image : Graphic {
	}

	public class Text : Graphic {
		public string text = "";
	}

	public class Button : MonoBehaviour {
		public UnityEvent onClick = new UnityEvent();
	}

	public class Toggle : MonoBehaviour {
		public bool isOn;
	}

	public class CanvasScaler : MonoBehaviour {
		public Vector2 referenceResolution;
	}
}
