using UnityEngine;

public class Monster : MonoBehaviour {

	private MonsterVo vo;

	// Setting the data places the monster at its position.
	public MonsterVo Vo {
		get {
			return vo;
		}
		set {
			vo = value;
			transform.localPosition = vo.pos;
		}
	}
}
