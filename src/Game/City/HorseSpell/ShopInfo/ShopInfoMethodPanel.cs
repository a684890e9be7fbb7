/*
 * Creates the walkthrough panel under a parent the first time Show is called, and just reactivates
 * it on later calls. Remove destroys it and clears both references, so the next Show builds a new
 * one.
 */
using UnityEngine;

public class ShopInfoMethodPanel
{
    public GameObject panelbg;
    public GameObject dragable_camera;
    public void Show(GameObject p_parent)
    {
        if (panelbg != null)
        {
            NGUITools.SetActive(panelbg, true);
            return;
        }

        panelbg = Object.Instantiate(csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Prefab/Walkthrough/", "GameWalkthroughPanel")) as GameObject;
        panelbg.name = "ShopInfoMethodPanel";
        panelbg.transform.parent = p_parent.transform;
        panelbg.transform.localPosition = Vector3.zero;
        panelbg.transform.localScale = Vector3.one;
    }

    public void Remove()
    {
        if (panelbg == null)
        {
            return;
        }
        GameUITool.Destroy(panelbg);
        panelbg = null;
        dragable_camera = null;
    }

}
