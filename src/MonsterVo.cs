/*
 * Monster data: a position, a maximum blood value and a type.
 */
using UnityEngine;

public enum MonsterType {
	Ordinary
}

public class MonsterVo {
	public Vector3 pos;
	public int blood_max;
	public MonsterType type;
}
