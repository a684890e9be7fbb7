/*
 * Builds the world info prefab under a parent on the first Show and reactivates it on later calls.
 * Remove destroys it, so the next Show builds it again.
 */
using UnityEngine;

public class ShopInfoWorldPanel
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

        panelbg = Object.Instantiate(csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Prefab/Shop/", "ShopInfoWorldPanel")) as GameObject;
        panelbg.name = "ShopInfoWorldPanel";
        panelbg.transform.parent = p_parent.transform;
        panelbg.transform.localPosition = new Vector3(0, 0, -1);
        panelbg.transform.localScale = new Vector3(1, 1, 1);
        // The viewport setup on the named draggable camera runs only when the panel is newly
        // created, not when an existing one is reactivated.
        dragable_camera = GameObject.Find("ShopInfoDraggableCamera");
        dragable_camera.GetComponent<UIViewport>().sourceCamera = GameUI.UICamera;
        dragable_camera.GetComponent<UIViewport>().enabled = true;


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
