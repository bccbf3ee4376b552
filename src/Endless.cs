/*
 * Endless-mode chapter picker. Chapters are held as negative numbers: ChapterOnShow starts at -1,
 * NextChapter counts down toward -Record.chapters and PrevChapter counts back up. The absolute
 * value selects the config entry, the preview prefab and the unlock price. Each assignment to
 * ChapterOnShow runs Refresh, which updates the rank text, arrow buttons, preview and lock
 * overlay. OnUnlock pays the shown price in diamonds, and OnFight passes the chapter to
 * Global.SelectedLevel.
 */
using UnityEngine;
using UnityEngine.UI;

public class Endless : MonoBehaviour {

	public Transform sceneRoot;
	public Image btn_prev;
	public Image btn_next;
	public Image lockBg;
	public Text txt_chapterName;
	public Text RankingText;
	public GameObject btn_unlock;
	public GameObject AniBtn;

	private int _chapterOnShow;

	/// <summary>
	/// Assigning through this property is what triggers Refresh; writing _chapterOnShow directly
	/// would leave the view unchanged.
	/// </summary>
	private int ChapterOnShow {
		get {
			return _chapterOnShow;
		}
		set {
			_chapterOnShow = value;
			Refresh();
		}
	}

	private void Awake() {
		btnAni();
		ChapterOnShow = -1;
	}

	//刷新当前显示章节
	private void Refresh() {
		Singleton<RankingPlugin>.Instance.HTTPPostScore(-1, UpdatePlayerRanking); //update ranking

		// Prev is disabled at -1 and Next at -Record.chapters. With 5 chapters, Next works from -1
		// to -4, so the index stays within -1..-5.
		btn_prev.color = _chapterOnShow == -1 ? Color.black : Color.white;
		btn_prev.GetComponent<Button>().enabled = _chapterOnShow != -1;

		btn_next.color = _chapterOnShow > -Record.chapters ? Color.white : Color.black;
		btn_next.GetComponent<Button>().enabled = _chapterOnShow > -Record.chapters;

		ChapterInfo info = Config.GetConfig(Mathf.Abs(ChapterOnShow));
		txt_chapterName.text = Mathf.Abs(ChapterOnShow) + " " + info.chapterName;

		//生成场景
		GameObject preview = Instantiate(Resources.Load("Scenes/chapter" + Mathf.Abs(ChapterOnShow))) as GameObject;
		// Scales the preview to the screen: a 1920-pixel-wide screen with a 1280 reference width
		// gives 0.6 × 1.5 = 0.9.
		preview.transform.localScale = Vector3.one * 0.6f * Screen.width / transform.root.GetComponent<CanvasScaler>().referenceResolution.x;
		preview.transform.localRotation = Quaternion.Euler(Vector3.zero);
		// Only child 0 is removed, so the root is expected to hold at most the previous preview.
		if(sceneRoot.childCount > 0) {
			GameObject.Destroy(sceneRoot.GetChild(0).gameObject);
		}
		preview.transform.parent = sceneRoot;
		preview.transform.localPosition = Vector3.zero;

		updateUnlockInfo();
	}

	private void updateUnlockInfo() {
        lockBg.gameObject.SetActive(!Record.HasOpen(ChapterOnShow));
		btn_unlock.SetActive(!Record.HasOpen(ChapterOnShow));
		if(!Record.HasOpen(ChapterOnShow)) {
			Text txt = btn_unlock.transform.Find("Num").GetComponent<Text>();
			// The price is 100 per chapter number, so chapter -3 costs 300. OnUnlock parses this
			// text back, so it must stay a plain integer.
			txt.text = Mathf.Abs(ChapterOnShow * 100).ToString();
		}
	}

	/// <summary>
	/// 点击FIGHT!
	/// </summary>
	public void OnFight() {
		SoundController.Instance.Click();
		if (!Record.HasOpen(ChapterOnShow)) {
			Tips.ShowTips("You haven't unlock the current levels!");
			return;
		}
		Debug.Log("无尽模式");
		// Global.SelectedLevel's setter also loads the Fight scene.
		Global.SelectedLevel = ChapterOnShow;
	}

	public void NextChapter() {
		SoundController.Instance.Click();
		Debug.Log("下一章节");
		
		ChapterOnShow--;
	}

	/// <summary>
	/// 切换上一章节
	/// </summary>
	public void PrevChapter() {
		SoundController.Instance.Click();
		Debug.Log("上一章节");
		ChapterOnShow++;
	}

	/// <summary>
	/// 解锁章节
	/// </summary>
	public void OnUnlock() {
		SoundController.Instance.Click();
		Debug.Log("unlock");
		int num = int.Parse (btn_unlock.transform.Find("Num").GetComponent<Text>().text);
		if(Record.Diamond < num) {
			Tips.ShowTips("Diamond is insufficient, can't unlock！");
			return;
		}
		Record.Diamond -= num;
		Record.OpenEndlessLevel(ChapterOnShow);
		btn_unlock.SetActive(false);
		lockBg.gameObject.SetActive(false);
		Tips.ShowTips("Unlocked！");
	}

	public void UpdatePlayerRanking(int rank, int score) {
		if (RankingText != null)
			RankingText.text = "My ranking：" + rank;
	}


	private void btnAni() {
		iTween.ScaleTo(AniBtn, iTween.Hash(
			"scale", new Vector3(0.9f, 0.9f, 0.9f),
			"time", 1.5f,
			"easetype", iTween.EaseType.easeOutSine,
			"loopType", iTween.LoopType.pingPong));
	}
}
