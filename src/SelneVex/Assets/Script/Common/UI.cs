/*
 * Holds static references to live UI pieces and view data; Game.LoadScene calls Reset before each
 * scene change, which uninitializes the prompt UI, removes the main UI and mission system, drops
 * the other references and clears tip info.
 */
using UnityEngine;

public static class UI
{
    public static UISoundManager SoundManager = null;
    public static ViewData Data = new ViewData();

    public static UIPrompt PromptUI = null;
    public static UIMain MainUI = null;
    public static MissionSystem Mission = null;
    public static NameUI NameUI = null;

    public static void Clear()
    {
        Data = new ViewData();
    }

    //登陆界面的界面跟
    public static void CreatePromptUIRoot() {
        GameObject root = Object.Instantiate(csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Login/", "PromptUIRoot")) as GameObject;
        root.name = "PromptUIRoot";
        root.transform.localPosition = new Vector3(0, 500, 0);
    }

    //传送点场景的界面根(竞技场、商队): 返回它的 UICamera
    public static Transform CreatePortalUIRoot(string viewPath, string viewName) {
        GameObject root = Object.Instantiate(csCommon.LoadObject(cs_asset_bundle.m_UiBundle, viewPath, viewName)) as GameObject;
        root.name = "UIRoot";
        // Returns null if the instantiated prefab has no direct child named UICamera.
        return root.transform.Find("UICamera");
    }

    public static void Reset()
    {
        SoundManager = null;
        if (null != PromptUI)
        {
            PromptUI.UnInit();
            PromptUI = null;
        }

        if (null != MainUI)
        {
            MainUI.Remove();
            MainUI = null;
        }

        if (null != Mission) {
            Mission.Remove();
        }

        if (null != NameUI)
        {
            NameUI = null;
        }

        // Any audio state outside the three listed ones is replaced by the saved SoundConfig
        // preference, or 1 when none is saved.
        if (Audior.audioSate != AudioState.OPEN_ALL && Audior.audioSate != AudioState.CLOSE_ALL && Audior.audioSate != AudioState.ONLY_EFFECT)
            Audior.audioSate = (AudioState)PlayerPrefs.GetInt("SoundConfig", 1); 
    
        PublicTipPanel.ClearTipsInfo();
    }

    public static void PlaySound(string szSoundName)
    {
        // Sounds are silently skipped while no sound manager is set, as right after Reset.
        if (null != SoundManager)
        {
            SoundManager.Play(szSoundName);
        }
    }
}
