/*
 * Switches the main menu's panels. OnEnable reopens the panel matching Global.LevelType, so coming
 * back to this scene shows the Level or Endless list again. The entry buttons set that type, and
 * the back buttons reset it to None. The store buttons all load the Shop scene, while settings,
 * operation and ranking open over the main panel without hiding it.
 */
using UnityEngine;

using UnityEngine.UI;

public class GameMain : MonoBehaviour {

    public GameObject UIMain;
    public GameObject UILevel;
    public GameObject UIEndless;
    public GameObject UIRanking;
    public GameObject UISetting;
	public GameObject UIOperation;
	
	void OnEnable()
	{
		// None keeps the main panel, turning it on only if it is off.
		if(Global.LevelType == LevelType.None)
		{
			if(!UIMain.gameObject.activeSelf)
            {
                UIMain.gameObject.SetActive(true);
            }
		}
		else if(Global.LevelType == LevelType.Level)
		{
			UIMain.gameObject.SetActive(false);
			UILevel.gameObject.SetActive(true);
		}
		else
		{
			UIMain.gameObject.SetActive(false);
			UIEndless.gameObject.SetActive(true);
		}
	}

    public void LevelBtn()
    {
        UIMain.gameObject.SetActive(false);
        UILevel.gameObject.SetActive(true);
        SoundController.Instance.Click();
        // Recorded so that OnEnable reopens this list later.
        Global.LevelType = LevelType.Level;
    }

    public void EndlessBtn()
    {
        UIMain.gameObject.SetActive(false);
        UIEndless.gameObject.SetActive(true);
        SoundController.Instance.Click();
        Global.LevelType = LevelType.Endless;
    }

    public void LevelStoreBtn()
    {
        SoundController.Instance.Click();
        Application.LoadLevel("Shop");
    }

    public void StoreBtn()
    {
        SoundController.Instance.Click();
        Application.LoadLevel("Shop");
    }

    public void EndlessStoreBtn()
    {
        SoundController.Instance.Click();
        Application.LoadLevel("Shop");
    }

    public void SettingBtn()
    {
        SoundController.Instance.Click();
        UISetting.gameObject.SetActive(true);
    }

    public void OperationBtn()
    {
        SoundController.Instance.Click();
        UIOperation.gameObject.SetActive(true);
    }

    public void LevelBackBtn()
    {
        SoundController.Instance.Click();
		UIMain.gameObject.SetActive(true);
		UILevel.gameObject.SetActive(false);

		Global.LevelType = LevelType.None;
    }

    public void EndlessBackBtn()
    {
        SoundController.Instance.Click();
		UIMain.gameObject.SetActive(true);
		UIEndless.gameObject.SetActive(false);

		Global.LevelType = LevelType.None;
    }

    public void RankingBtn()
    {
        SoundController.Instance.Click();
        UIRanking.gameObject.SetActive(true);
    }
}
