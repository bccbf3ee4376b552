// The host's part, as Unity does it from its scenes: builds each scene (fields wired under an
// inactive root, then activated), runs frames, and takes a player's input as typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Program {

	public static void Main() {
		Run(Console.In);
	}

	public static void Run(TextReader input) {
		// The builders must be registered before the first load, since Application.LoadLevel looks
		// the name up in Engine.scenes; an unknown name throws a KeyNotFoundException, which
		// Command reports.
		Engine.scenes["Main"] = MainScene;
		Engine.scenes["Fight"] = FightScene;
		Engine.scenes["Shop"] = () => Canvas(false).gameObject.SetActive(true);
		Engine.scenes["Editor"] = EditorScene;
		Command("load Main");
		string line;
		// Stops at end of input or on a line that reads quit once trimmed; blank lines return from
		// Command before any frame runs, and every other line costs one frame.
		while((line = input.ReadLine()) != null && line.Trim() != "quit") {
			Command(line);
		}
	}

	static void MainScene() {
		// Canvas(true) gives an inactive root, so no AddComponent below wakes a script; Awake and
		// OnEnable run only at the SetActive(true) at the end, after every field is set.
		Transform root = Canvas(true);
		GameMain main = Add<GameMain>("GameMain", root);
		main.UIMain = Make("UIMain", main.transform);
		// These panels start inactive, so their scripts, such as Endless, neither wake nor update
		// until something activates them.
		main.UILevel = Make("UILevel", main.transform, false);
		main.UIEndless = Make("UIEndless", main.transform, false);
		main.UIRanking = Make("UIRanking", main.transform, false);
		main.UISetting = Make("UISetting", main.transform, false);
		main.UIOperation = Make("UIOperation", main.transform, false);
		Transform ui = main.UIMain.transform;
		Btn("Level", ui, main.LevelBtn);
		Btn("Endless", ui, main.EndlessBtn);
		Btn("Store", ui, main.StoreBtn);
		Btn("Setting", ui, main.SettingBtn);
		Btn("Operation", ui, main.OperationBtn);
		Btn("Ranking", ui, main.RankingBtn);
		Btn("LevelStore", main.UILevel.transform, main.LevelStoreBtn);
		Btn("LevelBack", main.UILevel.transform, main.LevelBackBtn);

		Endless endless = main.UIEndless.AddComponent<Endless>();
		ui = endless.transform;
		// Btn returns the Button; btn_prev holds the Image added beside it on the same object.
		endless.btn_prev = Btn("Prev", ui, endless.PrevChapter).gameObject.AddComponent<Image>();
		endless.btn_next = Btn("Next", ui, endless.NextChapter).gameObject.AddComponent<Image>();
		endless.AniBtn = Btn("Fight", ui, endless.OnFight).gameObject;
		endless.btn_unlock = Btn("Unlock", ui, endless.OnUnlock).gameObject;
		Add<Text>("Num", endless.btn_unlock.transform);
		endless.lockBg = Add<Image>("LockBg", ui);
		endless.txt_chapterName = Add<Text>("ChapterName", ui);
		endless.RankingText = Add<Text>("RankingText", ui);
		endless.sceneRoot = Make("SceneRoot", ui).transform;
		Btn("EndlessStore", ui, main.EndlessStoreBtn);
		Btn("EndlessBack", ui, main.EndlessBackBtn);
		// Activation Syncs the whole tree: each object's scripts in the order they were added,
		// then its children in order.
		root.gameObject.SetActive(true);
	}

	static void FightScene() {
		Transform root = Canvas(true);
		// Prefabs stays inactive, so the models kept under it, such as Effect, are neither woken
		// nor listed by show.
		Transform prefabs = Make("Prefabs", root, false).transform;
		Guide guide = Add<Guide>("Guide", root);
		guide.uiComabt = Add<UICombat>("UICombat", root);
		GameObject[] monsters = new GameObject[3];
		for(int i = 0; i < 3; i++) {
			monsters[i] = Add<Image>("Monster" + i, guide.transform).gameObject;
			Make("Arrow", monsters[i].transform);
		}
		guide.monster0 = monsters[0];
		guide.monster1 = monsters[1];
		guide.monster2 = monsters[2];
		guide.txt0 = Add<Text>("Txt0", guide.transform).gameObject;
		guide.txt1 = Add<Text>("Txt1", guide.transform).gameObject;

		FrontMask mask = Add<FrontMask>("FrontMask", root);
		mask.tl = Add<Image>("TL", mask.transform);
		mask.tr = Add<Image>("TR", mask.transform);
		mask.bl = Add<Image>("BL", mask.transform);
		mask.br = Add<Image>("BR", mask.transform);
		mask.circle = Add<Image>("Circle", mask.transform);
		mask.gun = Make("Gun", mask.transform).transform;
		// Giving the mask image a Material makes show print its _U, _V, _Radius and _whRatio,
		// which read 0 until set.
		Add<FrontSightMask>("FrontSightMask", root).gameObject.AddComponent<Image>().material = new Material();
		Add<Camera>("Camera", root);

		Hostage hostage = Add<Hostage>("Hostage", root);
		hostage.gameObject.AddComponent<Image>();
		hostage.effectRoot = Make("EffectRoot", hostage.transform).transform;
		hostage.effectModel = Make("Effect", prefabs);
		HostageItem item = Add<HostageItem>("HostageItem", root);
		item.image = item.gameObject.AddComponent<Image>();
		item.deadFlag = Make("DeadFlag", item.transform, false);
		root.gameObject.SetActive(true);
	}

	static void EditorScene() {
		Transform root = Canvas(false);
		SceneEditor editor = Add<SceneEditor>("SceneEditor", root);
		editor.sceneRoot = Make("SceneRoot", editor.transform).transform;
		Transform chapter = Make("chapter1", editor.sceneRoot).transform;
		Make("npc_root0", chapter);
		Make("npc_root1", chapter);
		editor.flagRoot = Make("FlagRoot", editor.transform).transform;
		Transform prefabs = Make("Prefabs", editor.transform, false).transform;
		Flag flag = Add<Flag>("Flag", prefabs);
		flag.gameObject.AddComponent<Image>();
		flag.gameObject.AddComponent<Button>().onClick.AddListener(flag.OnClick);
		editor.flagBtn = flag.gameObject;
		editor.npcModel = Add<Monster>("Monster", prefabs).gameObject;

		MessagBox_flag box = Add<MessagBox_flag>("MsgBox", editor.transform);
		editor.msgBox = box.gameObject;
		RadioDepth radio = box.radio = Add<RadioDepth>("RadioDepth", box.transform);
		radio.radios = new[] { Add<Button>("Depth0", radio.transform), Add<Button>("Depth1", radio.transform) };
		foreach(Button b in radio.radios) {
			// Each iteration's b is a fresh variable, so each listener passes its own button.
			b.onClick.AddListener(() => radio.clickRadio(b));
			// Only the first radio starts with its Selected marker active.
			Make("Selected", b.transform, b == radio.radios[0]);
		}
		box.toggle = Add<Toggle>("Hide", box.transform);
		Btn("Ensure", box.transform, box.EnsureAddFlag);
		Btn("Cancel", box.transform, box.CancelAddFlag);
		// The box is switched off while the root is still inactive, so its scripts stay asleep
		// when the root is activated.
		box.gameObject.SetActive(false);

		EditMenu menu = Add<EditMenu>("EditMenu", root);
		menu.editor = editor;
		Btn("Edit", menu.transform, menu.ShowMenu);
		menu.menu = Make("Menu", menu.transform, false);
		Transform m = menu.menu.transform;
		menu.id = Add<Text>("Id", m);
		menu.chapterId = Add<Text>("ChapterId", m);
		menu.chapterName = Add<Text>("ChapterName", m);
		Btn("Save", m, menu.Save);
		Btn("Close", m, menu.HideMenu);
		root.gameObject.SetActive(true);
	}

	// An inactive root, activated once the scene is wired.
	static Transform Canvas(bool sound) {
		GameObject root = new GameObject("Canvas");
		root.SetActive(false);
		root.AddComponent<CanvasScaler>().referenceResolution = new Vector2(1280, 720);
		if(sound) {
			root.AddComponent<SoundController>().click = Add<AudioSource>("Click", root.transform);
		}
		return root.transform;
	}

	static GameObject Make(string name, Transform parent, bool active = true) {
		GameObject g = new GameObject(name);
		// Setting the parent takes the new object out of Engine.roots, where its constructor put
		// it, and Syncs it; under an inactive parent this wakes nothing.
		g.transform.parent = parent;
		g.SetActive(active);
		return g;
	}

	static T Add<T>(string name, Transform parent) where T : Component, new() {
		return Make(name, parent).AddComponent<T>();
	}

	static Button Btn(string name, Transform parent, UnityAction action) {
		Button b = Add<Button>(name, parent);
		b.onClick.AddListener(action);
		return b;
	}

	// One command, then one frame, as a player's input falls between frames.
	static void Command(string line) {
		// Runs of spaces count as one separator, so "click  Fight 2" gives the three words click,
		// Fight and 2.
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if(w.Length == 0) {
			return;
		}
		try {
			switch(w[0]) {
			case "load":
				Application.LoadLevel(w[1]);
				break;
			case "click":
				// The optional third word picks among the active objects of that name, counting
				// from 1: "click Fight 2" takes the second.
				Click(w[1], w.Length > 2 ? int.Parse(w[2]) : 1);
				break;
			case "rightclick":
				// GetMouseButtonDown(1) sees the press only during the frame run below, because
				// buttonDown goes back to -1 after it.
				Input.mousePosition = new Vector3(Num(w[1]), Num(w[2]));
				Input.buttonDown = 1;
				break;
			case "type":
				Find(w[1]).GetComponent<Text>().text = string.Join(" ", w.Skip(2));
				break;
			case "send":
				Send(Find(w[1]), w[2], w.Skip(3).ToArray());
				break;
			case "wait":
				// Together with the frame every command runs below, this makes round(seconds /
				// deltaTime) frames: wait 1 at 0.02 gives 49 here plus 1, so 50.
				for(int i = 1; i < Math.Round(Num(w[1]) / Time.deltaTime); i++) {
					Engine.Frame();
				}
				break;
			// Without a name, every active root is printed; with one, the first object of that
			// name is printed, even if it is inactive.
			case "show":
				(w.Length > 1 ? new[] { Find(w[1]) } : Engine.roots.Where(g => g.activeSelf)).ToList().ForEach(g => Show(g, ""));
				break;
			default:
				Console.WriteLine("unknown command: " + line);
				break;
			}
		}
		catch(Exception e) {
			// Missing words, bad numbers and errors thrown by the game are printed here, and the
			// frame still runs; Report unwraps the TargetInvocationException from Send.
			Engine.Report(e);
		}
		Engine.Frame();
		Input.buttonDown = -1;
	}

	static float Num(string s) {
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	static IEnumerable<GameObject> All(GameObject g) {
		// Pre-order: the object, then each child's subtree in child order, inactive ones included.
		return new[] { g }.Concat(Enumerable.Range(0, g.transform.childCount).SelectMany(i => All(g.transform.GetChild(i).gameObject)));
	}

	static GameObject Find(string name) {
		// Roots are searched in Engine.roots order, so among duplicate names the first one in this
		// walk wins.
		return Engine.roots.SelectMany(All).FirstOrDefault(g => g.name == name) ?? throw new ArgumentException("no object named " + name);
	}

	// An enabled Button runs its onClick, a Toggle flips.
	static void Click(string name, int n) {
		// An n of 0 or less, or one above the count, gives null and so the ArgumentException.
		GameObject g = Engine.roots.SelectMany(All).Where(o => o.name == name && o.activeInHierarchy).ElementAtOrDefault(n - 1)
			?? throw new ArgumentException("no active object named " + name);
		Button b = g.GetComponent<Button>();
		Toggle t = g.GetComponent<Toggle>();
		// A disabled Button with no Toggle beside it leaves the click silently ignored.
		if(b != null && b.enabled) {
			b.onClick.Invoke();
		}
		else if(t != null) {
			t.isOn = !t.isOn;
		}
	}

	// Calls the public method of that name and arity on the object's scripts or the object itself.
	static void Send(GameObject g, string method, string[] args) {
		// The RectTransform comes first, then scripts in the order added, then the GameObject, so
		// "send Monster0 SetActive false" reaches GameObject.SetActive with false.
		foreach(object target in g.GetComponents<Component>().Append<object>(g)) {
			// Overloads are told apart only by argument count; the first match in GetMethods order
			// is used.
			MethodInfo m = target.GetType().GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
			if(m != null) {
				m.Invoke(target, m.GetParameters().Select((p, i) => Parse(args[i], p.ParameterType)).ToArray());
				return;
			}
		}
		throw new MissingMethodException(g.name + " has no " + method);
	}

	static object Parse(string s, Type type) {
		if(type.IsEnum) {
			// Names are matched case-sensitively, such as Dead for HostageState.
			return Enum.Parse(type, s);
		}
		if(type == typeof(Vector2) || type == typeof(Vector3)) {
			// "1,2" gives Vector2(1, 2), or Vector3(1, 2, 0); a single number for a Vector2 throws
			// IndexOutOfRangeException.
			float[] f = s.Split(',').Select(Num).ToArray();
			return type == typeof(Vector2) ? new Vector2(f[0], f[1]) : new Vector3(f[0], f[1], f.Length > 2 ? f[2] : 0);
		}
		// Invariant culture: "0.5" needs a point, and "false" becomes a bool.
		return Convert.ChangeType(s, type, CultureInfo.InvariantCulture);
	}

	// The object, then its active children, each with what applies to it.
	static void Show(GameObject g, string indent) {
		List<string> parts = new List<string> { indent + g.name };
		Text text = g.GetComponent<Text>();
		Graphic graphic = g.GetComponent<Graphic>();
		// The cast holds because each GameObject's first component is the RectTransform its
		// constructor adds.
		RectTransform t = (RectTransform)g.transform;
		if(text != null) {
			// Text derives from Graphic, so a Text line shows both its quoted text and its color.
			parts.Add("\"" + text.text + "\"");
		}
		if(graphic != null) {
			parts.Add("color " + F(graphic.color.r, graphic.color.g, graphic.color.b, graphic.color.a));
		}
		if(graphic?.material != null) {
			parts.AddRange(new[] { "_U", "_V", "_Radius", "_whRatio" }.Select(n => n + " " + F(graphic.material.GetFloat(n))));
		}
		// Default values are left out: a fresh Text at the origin prints as Num  ""  color
		// 1,1,1,1.
		if(!t.localPosition.Equals(Vector3.zero)) {
			parts.Add("pos " + F(t.localPosition.x, t.localPosition.y, t.localPosition.z));
		}
		if(!t.localScale.Equals(Vector3.one)) {
			parts.Add("scale " + F(t.localScale.x, t.localScale.y, t.localScale.z));
		}
		if(t.localRotation.eulerAngles.z != 0) {
			// eulerAngles wraps into [0, 360), so a rotation of -90 prints rot 270.
			parts.Add("rot " + F(t.localRotation.eulerAngles.z));
		}
		if(!t.sizeDelta.Equals(new Vector2(0, 0))) {
			parts.Add("size " + F(t.sizeDelta.x, t.sizeDelta.y));
		}
		if(g.GetComponent<Button>()?.enabled == false) {
			parts.Add("[disabled]");
		}
		if(g.GetComponent<Toggle>() != null) {
			parts.Add(g.GetComponent<Toggle>().isOn ? "[on]" : "[off]");
		}
		Console.WriteLine(string.Join("  ", parts));
		for(int i = 0; i < t.childCount; i++) {
			// Only children that are active themselves are listed, while the object named in show
			// prints even if inactive.
			if(t.GetChild(i).gameObject.activeSelf) {
				Show(t.GetChild(i).gameObject, indent + "  ");
			}
		}
	}

	static string F(params float[] v) {
		// Up to three decimals without trailing zeros: 0.5 prints 0.5, 1 prints 1 and 0.12345
		// prints 0.123.
		return string.Join(",", v.Select(x => x.ToString("0.###", CultureInfo.InvariantCulture)));
	}
}
