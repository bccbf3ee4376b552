/*
 * Saves the scene editor's flags and the entered ids into a per-chapter text config, merging them
 * with what the file already holds. The file is made of blocks ended by '$'. They are a "pos:"
 * line of integer x,y,depth,hidden quadruples separated by '|', an optional "chapterName:" line,
 * and pass blocks made of passId and chapterId lines. Save reads the whole file, rebuilds it in
 * memory, truncates the file, writes the rebuilt text back and then appends the current ids.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.IO;
using System;
using System.Linq;

public class EditMenu : MonoBehaviour {

	public GameObject menu;
	public SceneEditor editor;
	public Text id;
	public Text chapterId;
	public Text chapterName;

	public void ShowMenu() {
		menu.SetActive(true);
	}

	public void HideMenu() {
		menu.SetActive(false);
	}

	public void Save() {
		int chapterIndex = int.Parse(chapterId.text);
		// Parsed before the file is opened, so a bad id leaves the file as it was.
		int passId = int.Parse(id.text);
		string path = Application.dataPath + "/Resources/Config/chapter" + chapterIndex + ".txt";
		// OpenOrCreate gives a chapter without a file an empty one, so strContent is empty and
		// only the new blocks get written.
		Stream fs = new FileStream(path,FileMode.OpenOrCreate, FileAccess.ReadWrite);
		StreamReader sr = new StreamReader(fs);
		StreamWriter sw = new StreamWriter(fs);
		string strContent = sr.ReadToEnd();
		if(editor.flags.Count > 0) {
			// A new pos block is written here only when the file has none; an existing pos block
			// is rebuilt in the loop below instead.
			if(strContent.Length <= 0 || strContent.IndexOf("pos:") < 0) {
				Debug.Log("<color=yellow>未找到pos字段，直接写入</color>");
				sw.Write("pos:");
				foreach(var v in editor.flags) {
					Vector4 pos = v.Value;
					sw.Write((int)(pos.x) + "," + (int)(pos.y) + "," + (int)pos.z + "," + (int)pos.w + "|");
				}
				sw.Write("\n");
				sw.WriteLine("$");
			}
		}

		if(!string.IsNullOrEmpty(chapterName.text)) {
			if(strContent.Length > 0 && strContent.IndexOf("chapterName:") >=0 ) {
				// Replaces the text running from "chapterName:" through the next newline with the
				// new name.
				int index = strContent.IndexOf("chapterName:");
				int end = strContent.IndexOf('\n',index);
				string context = strContent.Substring(index,end + 1 - index);
				strContent = strContent.Replace(context,"chapterName:"+chapterName.text);
			}
			else {
				sw.WriteLine("chapterName:" + chapterName.text);
				sw.Write("\n");
				sw.WriteLine("$");
			}
		}

		if(strContent.Length > 0) {
			string[] arr = strContent.Split('$');
		
			strContent = string.Empty;
			for(int i = 0; i < arr.Length; i++) {
				Debug.Log("element:" + arr[i] + '|');
				arr[i] = arr[i].Trim();
				if(arr[i].IndexOf("pos:") >= 0) {
					Debug.Log("<color=yellow>查找到已有pos字段写入</color>");
					// The current flags replace the old coordinates; with none placed the old ones stay.
					if(editor.flags.Count > 0) {
						arr[i] = "pos:";
					}
					else {
						int index = arr[i].LastIndexOf('|');
						arr[i] = arr[i].Substring(0,index);
						arr[i] += '|';
					}
					foreach(var v in editor.flags) {
						Vector4 pos = v.Value;
						arr[i] += (int)(pos.x) + "," + (int)(pos.y) + "," + (int)pos.z + "," + (int)pos.w + "|";
					}
					arr[i] += "\n";
					arr[i] += "$\n";
				}
				else if(arr[i].Split('\r','\n').Contains("passId:" + passId)) {
					Debug.Log("查找到相同ID");
					arr[i] = string.Empty;//移除该元素
				}
				else {
					arr[i] += '\n';
                		arr[i] += "$\n";
				}
			}
			strContent = string.Join("", arr);
		}

		

		// Truncating first makes the rebuilt text replace the old file instead of being added
		// after it.
		fs.SetLength(0);
		sw.Write(strContent);
		sw.Flush();
		try{
			sw.WriteLine("passId:" + passId);
			sw.WriteLine("chapterId:" + chapterIndex);
			sw.Flush();
		}catch(Exception e) {
			// On a write error the menu stays open, and the finally block still closes the writer
			// and the stream.
			Debug.Log(e);
			return;
		}
		finally {
			sw.Close();
			fs.Close();
		}
		
		menu.SetActive(false);
		Debug.LogFormat("<color=lime><size=20>保存成功！</size></color>");
	}
}
