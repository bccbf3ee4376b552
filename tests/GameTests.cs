/*
 * Drives the game headless through Program.Run, feeding it newline-separated commands (click,
 * rightclick, type, show, load, send, wait) and asserting on the console text it prints and on the
 * files it writes. Every test goes through Play, which gives the run its own temp copy of Assets
 * and its own PlayerPrefs file. The show command prints an object tree with indented children,
 * text in quotes, and color, pos, scale, rot and size fields, and the assertions match slices of
 * that dump.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class GameTests {

	/// <summary>
	/// Temp folder of the latest Play, kept so a test can read files the game saved there, as
	/// SaveWritesTheChapterFile does.
	/// </summary>
	string dir;

	// Plays the commands from the start, in a copy of the shipped Assets, with its own PlayerPrefs.
	string Play(string commands, string prefs = "") {
		// Copies keep their path relative to the base directory, "Assets/..." included, which is
		// why dataPath can point at dir/Assets.
		dir = Directory.CreateTempSubdirectory().FullName;
		foreach(string f in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Assets"), "*", SearchOption.AllDirectories)) {
			string to = Path.Combine(dir, Path.GetRelativePath(AppContext.BaseDirectory, f));
			Directory.CreateDirectory(Path.GetDirectoryName(to));
			File.Copy(f, to);
		}
		Application.dataPath = Path.Combine(dir, "Assets");
		PlayerPrefs.path = Path.Combine(dir, "prefs");
		// Written even when empty, so prefs saved by an earlier test never carry over; lines look
		// like "Diamond=250".
		File.WriteAllText(PlayerPrefs.path, prefs);
		// Global is static and outlives a test, so a mode chosen earlier, such as Endless, is
		// cleared here.
		Global.LevelType = LevelType.None;
		StringWriter output = new StringWriter();
		// Everything printed until the next Play lands in this writer, including reported
		// exceptions.
		Console.SetOut(output);
		Program.Run(new StringReader(commands));
		return output.ToString();
	}

	[Fact]
	public void MainMenuSwitchesPanelsAndRemembersTheMode() {
		string o = Play("click Level\nshow GameMain\nclick LevelBack\nclick Setting\nclick Operation\nclick Ranking\nshow GameMain\n"
			+ "click Endless\nload Fight\nload Main\nshow GameMain\nclick EndlessStore\nshow");
		Assert.Contains("GameMain\n  UILevel\n    LevelStore\n    LevelBack\n", o);
		Assert.Contains("GameMain\n  UIMain\n", o);
		Assert.Contains("  UIRanking\n  UISetting\n  UIOperation\n", o);
		Assert.Contains("GameMain\n  UIEndless\n", o);
		Assert.EndsWith("Canvas\n", o);
	}

	[Fact]
	public void EndlessBrowsesTheChapters() {
		string o = Play("click Endless\nshow UIEndless\nclick Next\nclick Next\nclick Next\nshow UIEndless\nclick Prev\nclick Prev\nclick Prev\nshow Prev");
		Assert.Contains("Prev  color 0,0,0,1  [disabled]\n", o);
		// Chapter 1 costs 100 and is still locked, hence LockBg; after two Next presses chapter 3
		// shows 300.
		Assert.Contains("Num  \"100\"", o);
		Assert.Contains("LockBg", o);
		Assert.Contains("ChapterName  \"1 Downtown\"", o);
		Assert.Contains("RankingText  \"My ranking：0\"", o);
		Assert.Contains("SceneRoot\n    chapter1(Clone)  scale 0.6,0.6,0.6\n", o);
		Assert.Contains("Next  color 0,0,0,1  [disabled]\n", o);
		Assert.Contains("ChapterName  \"3 Airport\"", o);
		Assert.Contains("Num  \"300\"", o);
		// The text is printed only twice across the three Next and three Prev clicks.
		Assert.Equal(2, o.Split("下一章节").Length - 1);
		Assert.EndsWith("Prev  color 0,0,0,1  [disabled]\n", o);
	}

	[Fact]
	public void UnlockPaysWithDiamondsOrShowsATip() {
		string o = Play("click Endless\nclick Unlock\nshow UIEndless\nshow Tips\nclick Next\nclick Unlock\nshow Tips", "Diamond=250");
		Assert.DoesNotContain("    Unlock", o);
		Assert.Contains("Tips  \"Unlocked！\"", o);
		Assert.Contains("Tips  \"Diamond is insufficient, can't unlock！\"", o);
		// 250 diamonds minus chapter 1's 100 leaves 150, which is not enough for chapter 2, so
		// only one unlock is saved.
		Assert.Equal(new[] { "Diamond=150", "Endless-1=1" }, File.ReadAllLines(PlayerPrefs.path));
	}

	[Fact]
	public void FightLoadsOnlyForAnOpenChapter() {
		string o = Play("click Endless\nclick Fight\nshow Tips\nclick Unlock\nclick Fight\nshow FrontMask", "Diamond=100");
		Assert.Contains("Tips  \"You haven't unlock the current levels!\"", o);
		Assert.Contains("FrontMask", o);
		// Even after Fight loads in Endless mode, SelectedLevel stays -1.
		Assert.Equal(-1, Global.SelectedLevel);
	}

	[Fact]
	public void TutorialFadesInThenConfirmStartsTheGame() {
		string o = Play("load Fight\nwait 0.8\nshow Guide\nwait 12\nshow Guide\nshow MessageBox\nclick Confirm\nshow");
		// At 0.8 s Monster0's alpha is still between 0 and 1; by 12.8 s the arrow and the texts
		// are shown.
		Assert.Matches("Guide\n  Monster0  color 1,1,1,0\\.[0-9]+\nGuide\n", o);
		Assert.Contains("    Arrow\n  Txt0  \"\"  color 1,1,1,1\n  Txt1", o);
		Assert.Contains("MessageBox  \"Start your journey to salvation！\"  color 1,1,1,1\n  Confirm", o);
		Assert.Contains("(sound: Click)\nFight started\n", o);
		// Nothing printed after the game starts mentions Guide.
		Assert.DoesNotContain("Guide", o.Substring(o.IndexOf("Fight started")));
	}

	[Fact]
	public void ReticleTweensToThePointAndSizesTheCorners() {
		string o = Play("load Fight\nsend FrontMask Show 300,100,0\nshow Gun\nwait 0.1\nshow FrontMask\nwait 1\nshow FrontMask\nshow Gun\n"
			+ "send FrontMask Show 305,100,0\nshow FrontMask\nsend FrontMask Show 700,-400,0\nwait 1\nshow FrontMask\nsend FrontMask Hide\nshow FrontMask");
		Assert.Matches("Gun  rot 3[0-5][0-9]\\.", o);
		// After 0.1 s the reticle is 64% of the way to 300,100 (192 = 0.64 × 300, 64 = 0.64 ×
		// 100), which suggests it started at 0,0.
		Assert.Contains("FrontMask  pos 192,64,0\n", o);
		// Corner sizes follow 640 ± x and 360 ± y: at 300,100 TL is 940 by 260 and BR is 340 by
		// 460.
		Assert.Contains("FrontMask  pos 300,100,0\n  TL  color 1,1,1,1  size 940,260\n  TR  color 1,1,1,1  size 340,260\n"
			+ "  BL  color 1,1,1,1  size 940,460\n  BR  color 1,1,1,1  size 340,460\nGun  rot 230.435\n", o);
		Assert.Contains("FrontMask  pos 305,100,0\n  TL  color 1,1,1,1  size 945,260\n", o);
		// At 700,-400 the values would go negative, yet the asserted sizes are TR 100 by 720 and
		// BL 1280 by 100.
		Assert.Contains("  TR  color 1,1,1,1  size 100,720\n  BL  color 1,1,1,1  size 1280,100\n", o);
		Assert.EndsWith("FrontMask  pos 700,-400,0\n", o);
	}

	[Fact]
	public void ReticleSpeedsUpWithEachKillInEndlessMode() {
		string o = Play("click Endless\nload Fight\nsend UICombat set_KillMosntCount 50\nsend FrontMask Show 300,100,0\nwait 0.1\nshow FrontMask");
		// With 50 kills in Endless mode the reticle covers 70% in 0.1 s (210 of 300), against 64%
		// in the story mode.
		Assert.Contains("FrontMask  pos 210,70,0\n", o);
	}

	[Fact]
	public void SightMaskSetsTheShaderValues() {
		string o = Play("load Fight\nsend FrontSightMask To 0.2,0.3\nshow FrontSightMask\nsend FrontSightMask TweenTo 0.8,0.6\nshow FrontSightMask\n"
			+ "wait 1\nshow FrontSightMask\nsend FrontSightMask TweenTo 0.5,0.5 0.2 2\nwait 1\nshow FrontSightMask");
		Assert.Contains("_U 0.2  _V 0.3  _Radius 0.09  _whRatio 1.778\n", o);
		// Both values are 16% of the way from 0.2,0.3 toward 0.8,0.6 (0.2 + 0.16 × 0.6, 0.3 + 0.16
		// × 0.3).
		Assert.Contains("_U 0.296  _V 0.348  _Radius 0.09", o);
		Assert.Contains("_U 0.8  _V 0.6  _Radius 0.09", o);
		// The extra TweenTo arguments set _Radius to 0.2 and _whRatio to 2, in place of the
		// defaults 0.09 and 1.778.
		Assert.Contains("_U 0.5  _V 0.5  _Radius 0.2  _whRatio 2\n", o);
	}

	[Fact]
	public void HostageEffectsFadeAndRestore() {
		string o = Play("load Fight\nsend Hostage BeKilled\nsend Hostage BeKilled\nsend Hostage FadeOut\nwait 0.5\nshow Hostage\nwait 1\nshow Hostage\n"
			+ "send Hostage SetActive false\nsend Hostage SetActive true\nshow Hostage");
		// Two BeKilled calls add two effects; after 0.5 s of FadeOut the alpha is 0.48, and it
		// reaches 0 by 1.5 s.
		Assert.Contains("Hostage  color 1,1,1,0.48\n  EffectRoot\n    Effect(Clone)\n    Effect(Clone)\nHostage  color 1,1,1,0\n", o);
		// Going inactive and then active again restores full alpha and leaves a single effect.
		Assert.EndsWith("Hostage  color 1,1,1,1\n  EffectRoot\n    Effect(Clone)\n", o);
	}

	[Fact]
	public void HostageItemShowsItsState() {
		string o = Play("load Fight\nsend HostageItem set_State Dead\nshow HostageItem\nsend HostageItem set_State Ordinary\nshow HostageItem\n"
			+ "send HostageItem set_State Rescued\nshow HostageItem");
		// Dead shows DeadFlag in white, Ordinary tints the item black and Rescued is white again.
		Assert.EndsWith("HostageItem  color 1,1,1,1\n  DeadFlag\nHostageItem  color 0,0,0,1\nHostageItem  color 1,1,1,1\n", o);
	}

	[Fact]
	public void EditorPlacesAndRemovesFlags() {
		string o = Play("load Editor\nrightclick 960 540\nclick Depth1\nclick Hide\nshow MsgBox\nclick Ensure\nshow SceneEditor\n"
			+ "rightclick 640 360\nclick Depth0\nclick Hide\nclick Ensure\nrightclick 0 0\nclick Cancel\nshow SceneRoot\nclick Flag(Clone) 1\nshow FlagRoot");
		Assert.Contains("    Depth0\n    Depth1\n      Selected\n  Hide  [on]\n", o);
		// The click at 960,540 becomes 320,180 under npc_root1 because Depth1 was chosen, and its
		// flag is green.
		Assert.Contains("      npc_root1\n        Monster(Clone)  pos 320,180,0\n  FlagRoot\n    Flag(Clone)  color 0,1,0,1  pos 320,180,0\n", o);
		Assert.Contains("    npc_root0\n      Monster(Clone)\n    npc_root1\n", o);
		// The final click on a Flag(Clone) leaves a single white flag under FlagRoot.
		Assert.EndsWith("FlagRoot\n  Flag(Clone)  color 1,1,1,1\n", o);
	}

	[Fact]
	public void SaveWritesTheChapterFile() {
		string o = Play("load Editor\nrightclick 960 540\nclick Depth1\nclick Hide\nclick Ensure\nclick Edit\n"
			+ "type Id 5\ntype ChapterId 2\ntype ChapterName Harbor\nclick Save\nshow EditMenu\nload Main\nclick Endless\nclick Next\nshow ChapterName");
		// Sections are split by "$" lines, and the pos line carries x,y followed by 1,1 for Depth1
		// and Hide on.
		Assert.Equal("pos:320,180,1,1|\n$\nchapterName:Harbor\n$\npassId:5\nchapterId:2\n", File.ReadAllText(Path.Combine(dir, "Assets/Resources/Config/chapter2.txt")));
		Assert.Contains("EditMenu\n  Edit\n", o);
		Assert.Contains("ChapterName  \"2 Harbor\"", o);
	}

	[Fact]
	public void SaveAgainReplacesThePassAndKeepsTheName() {
		string o = Play("load Editor\nrightclick 960 540\nclick Ensure\nclick Edit\ntype Id 12\ntype ChapterId 2\ntype ChapterName Harbor\nclick Save\n"
			+ "click Edit\ntype ChapterName\nclick Save\nclick Edit\ntype Id 1\nclick Save\nclick Edit\ntype Id x\nclick Save\nshow Menu");
		// A second save with Id 12 and an empty name keeps "Harbor" and a single passId 12 block,
		// while Id 1 adds its own block.
		Assert.Equal("pos:320,180,0,0|\n$\nchapterName:Harbor\n$\npassId:12\nchapterId:2\n$\npassId:1\nchapterId:2\n",
			File.ReadAllText(Path.Combine(dir, "Assets/Resources/Config/chapter2.txt")));
		Assert.Contains("FormatException", o);
		// The non-numeric Id reports FormatException, leaves the file as it was and keeps "x" in
		// the field.
		Assert.Contains("Menu\n  Id  \"x\"", o);
	}

	[Fact]
	public void HostReportsErrorsAndGoesOn() {
		string o = Play("click Nope\nsend GameMain Nope\nload Editor\nclick Edit\nclick Save\nshow Edit");
		Assert.Contains("ArgumentException: no active object named Nope\n", o);
		Assert.Contains("MissingMethodException: GameMain has no Nope\n", o);
		// An empty Id raises FormatException, and the next command still runs.
		Assert.EndsWith("FormatException: The input string '' was not in a correct format.\nEdit\n", o);
	}
}
