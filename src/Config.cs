using UnityEngine;

public class ChapterInfo {
	public string chapterName;
}

public class Config {

	/// <summary>
	/// Reads the chapter file that EditMenu.Save writes: sections split by '$', a line each.
	/// </summary>
	public static ChapterInfo GetConfig(int chapter) {
		ChapterInfo info = new ChapterInfo();
		TextAsset asset = Resources.Load("Config/chapter" + chapter) as TextAsset;
		foreach(string line in asset.text.Split('\n', '$')) {
			if(line.Trim().StartsWith("chapterName:")) {
				info.chapterName = line.Trim().Substring("chapterName:".Length);
			}
		}
		return info;
	}
}
