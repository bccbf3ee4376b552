/*
 * Moves the aiming reticle carried by this transform to a local point. Show turns on either the
 * four corner images (Mask type) or the circle and gun (any other type). It then starts TweenTo,
 * which slides the reticle over several frames, shrinking the circle and turning the gun, before
 * snapping every value to its target. MoveTo sets the position and, in Mask mode, resizes the
 * corners using the CanvasScaler cached in Start, so Show must not run before Start.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class FrontMask : MonoBehaviour {

	public Image tl;
	public Image tr;
	public Image bl;
	public Image br;
	public Image circle;
	public Transform gun;

	CanvasScaler cs; 

	public void Start() {
		cs = transform.root.GetComponent<CanvasScaler>();
	}

	public void Show(Vector3 localpos) {

		if(Global.maskType == MaskType.Mask) {
			circle.gameObject.SetActive(false);			//隐藏圆形准星
			gun.gameObject.SetActive(false);			//隐藏枪
			tl.gameObject.SetActive(true);
			tr.gameObject.SetActive(true);
			bl.gameObject.SetActive(true);
			br.gameObject.SetActive(true);
		}
		else {
			circle.gameObject.SetActive(true);			//显示圆形准星
			gun.gameObject.SetActive(true);			//显示枪
			tl.gameObject.SetActive(false);
			tr.gameObject.SetActive(false);
			bl.gameObject.SetActive(false);
			br.gameObject.SetActive(false);
		}
		StartCoroutine(TweenTo(localpos));
	}

	//准星运动
	private IEnumerator TweenTo(Vector3 dest) {
		Vector3 dir = dest - transform.localPosition;
		Vector3 gunDir = dest - gun.transform.localPosition;
		float theta = Vector3.Angle(Vector3.right,gunDir);
		float destAngle = theta + 212;
		destAngle %= 360;
		if(destAngle < 0) {
			destAngle += 360;
		}
		Quaternion destRotation = Quaternion.Euler(0,0,destAngle);
		float currentAngle = gun.transform.localRotation.eulerAngles.z;
		currentAngle %= 360;
		if(currentAngle < 0)
			currentAngle += 360;
		float delta = destAngle - currentAngle;
		// Takes the shorter way round: a current angle of 350 and a target of 10 give -340, which
		// becomes +20.
		if(Mathf.Abs(delta) > 180) {
			if(delta > 0)
				delta -= 360;
			else	delta += 360;
		}
		// Targets closer than 10 units are not animated; the reticle snaps after one frame.
		if(dir.magnitude < 10) {
			yield return null;
		}
		else {
			circle.transform.localScale = Vector3.one * 3;
			float Interval = 4f;
			if(Global.LevelType == LevelType.Endless) {
				// In endless mode each kill raises the interval by IntervalTime, speeding the
				// tween; e.g. 50 kills at 0.02 make 5.
				Interval += Global.IntervalTime * UICombat.KillMosntCount;
			}
			// Each frame moves dir × deltaTime × Interval, so the trip lasts about 1/Interval
			// seconds whatever its length. At 4 that is 0.25 s, during which the circle shrinks by
			// 2, from 3 to 1, and the gun turns by about delta.
			while(Vector3.Distance(transform.localPosition,dest) > dir.magnitude * Time.deltaTime * Interval) {
				MoveTo(transform.localPosition + dir* Time.deltaTime * Interval);
				circle.transform.localScale -= Vector3.one * Time.deltaTime * Interval * 2;

				gun.transform.localRotation *= Quaternion.Euler(Vector3.forward * delta * Time.deltaTime * Interval);

				yield return null;
			}
		}
		MoveTo(dest);
		circle.transform.localScale = Vector3.one;
		gun.transform.localRotation = destRotation;
	}

	//更改准星位置
	private void MoveTo(Vector3 v) {
		transform.localPosition = v;

		if(Global.maskType != MaskType.Mask)
			return;

		// Corner sizes follow the reticle. With a 1280×720 reference and v = (100,-50), the left
		// pair is 740 wide, the right pair 540, the top pair 410 high and the bottom pair 310.
		// Each size is clamped between 100 and the full reference size.
		float scaleTL_x = cs.referenceResolution.x/2 + v.x;
		float scaleTR_x = cs.referenceResolution.x/2 - v.x;
		float scaleBR_y = cs.referenceResolution.y/2 - v.y;
		float scaleBL_y = cs.referenceResolution.y/2 + v.y;

		scaleTL_x = Mathf.Clamp(scaleTL_x,100,cs.referenceResolution.x);
		scaleTR_x = Mathf.Clamp(scaleTR_x,100,cs.referenceResolution.x);
		scaleBR_y = Mathf.Clamp(scaleBR_y,100,cs.referenceResolution.y);
		scaleBL_y = Mathf.Clamp(scaleBL_y,100,cs.referenceResolution.y);

		tl.GetComponent<RectTransform>().sizeDelta = new Vector2(scaleTL_x,scaleBR_y);
		tr.GetComponent<RectTransform>().sizeDelta = new Vector2(scaleTR_x,scaleBR_y);
		bl.GetComponent<RectTransform>().sizeDelta = new Vector2(scaleTL_x,scaleBL_y);
		br.GetComponent<RectTransform>().sizeDelta = new Vector2(scaleTR_x,scaleBL_y);
	}

	public void Hide() {
		circle.gameObject.SetActive(false);
		tl.gameObject.SetActive(false);
		tr.gameObject.SetActive(false);
		bl.gameObject.SetActive(false);
		br.gameObject.SetActive(false);
	}
}
