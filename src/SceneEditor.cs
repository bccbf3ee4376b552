/*
 * Level layout editor. A right click stores the mouse position in a centred space of SettingSize
 * units and opens the flag dialog. The dialog's AddFlag message places a flag button there,
 * records (x, y, depth, hidden) in flags keyed by that button, and previews a monster on it.
 * EditMenu.Save writes flags out, and a flag click removes its entry through RemoveBtn.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

/// <summary>
/// 场景编辑器
/// 1. 在场景任意位置点击，创建标识
/// 2. 可移动标识到指定位置
/// 3. 标识颜色区分角色将会生成位置
/// 4. 点击保存，将场景文件输出
/// </summary>
public class SceneEditor : MonoBehaviour {

	public Vector2 SettingSize = new Vector2(1280,720);

	public GameObject npcModel;
	private Transform npcRoot0;
	private Transform npcRoot1;
	public Transform sceneRoot;
	public GameObject flagBtn;
	public Transform flagRoot;
	public GameObject msgBox;

	private Monster monster;//标识用模板

	public Dictionary<GameObject,Vector4> flags = new Dictionary<GameObject, Vector4>(); //保存场景标识坐标x,y,深度,是否隐藏
	private Vector3 selectedPos = Vector3.zero;		//选择的坐标

	private void Awake() {
		npcRoot0 = sceneRoot.GetChild(0).Find("npc_root0");
		npcRoot1 = sceneRoot.GetChild(0).Find("npc_root1");
	}

	private void Update() {
		if(Input.GetMouseButtonDown(1)) {
			Debug.Log(Input.mousePosition);
			selectedPos = MousePosToUGUI();
			Debug.LogFormat("<color=lime>v:{0}</color>",selectedPos);
			msgBox.SetActive(true);
		}
	}

	public void AddFlag(object val) {
		int v = (int) val;

		// Bit 0 is depth and bit 1 is hidden, so the value 3 gives z = 1 and w = 1.
		float z = v & 1;
		float w = v >> 1 & 1;
		Debug.Log("深度 z:" + z);
		Debug.Log("是否隐藏 w:" + w);

		GameObject g = GameObject.Instantiate(flagBtn);
		g.transform.parent = flagRoot;
		g.transform.localPosition = selectedPos;
		Vector3 pos = g.transform.localPosition;
		// Hidden flags are tinted green.
		if(Mathf.Approximately(w,1)) {
			g.GetComponent<Image>().color = new Color(0,1,0,1);
		}
		Vector4 c = new Vector4(pos.x,pos.y,z,w);
		flags.Add(g,c);

		//预览单位
		createSample(c);
	}

	public void createSample(Vector4 v) {
		// One preview monster is reused and moved to the newest flag.
		if(!monster) {
			//标识单位生成
			GameObject g = GameObject.Instantiate(npcModel);
			monster = g.GetComponent<Monster>();
		}
		// Depth 0 goes under npc_root0, and any other depth under npc_root1.
		monster.transform.parent = v.z == 0 ? npcRoot0 : npcRoot1;

		MonsterVo vo = new MonsterVo();
		vo.pos = new Vector3(v.x,v.y);
		vo.blood_max = 400;
		vo.type = MonsterType.Ordinary;
		monster.Vo = vo;
	}

	public void RemoveBtn(GameObject g) {
		if(!flags.ContainsKey(g)) {
			throw new Exception("无法找到这个标识");
		}
		flags.Remove(g);
		GameObject.Destroy(g);
		Debug.Log("删除成功");
	}

	//计算鼠标点击坐标
	public Vector3 MousePosToUGUI() {
	     Vector3 v = Vector3.zero;
	     // Maps the mouse to SettingSize and moves the origin to the centre. On a 1920×1080
	     // screen, (960,540) gives (0,0) and (0,0) gives (-640,-360).
	     v.x = Input.mousePosition.x * SettingSize.x / Screen.width;
	     v.y = Input.mousePosition.y * SettingSize.y / Screen.height;
	     v -= new Vector3(SettingSize.x/2,SettingSize.y/2);
	    return v;
	}

}
