/*
 * Shows one of three story prefabs under a parent, chosen by story_type, and points the draggable
 * viewport camera found in the scene at the UI camera. Unlike the world and method panels, Show
 * always destroys any existing instance and builds a fresh one. Changing story_type between calls
 * therefore swaps the content.
 */
using UnityEngine;

public class ShopInfoStoryPanel
{
    public GameObject panelbg;
    public STORY_TYPE story_type;
    public GameObject dragable_camera;
    void Start()
    {
        story_type = STORY_TYPE.YAO;
    }

    public void Show(GameObject p_parent)
    {
        if (panelbg != null)
        {
            GameUITool.Destroy(panelbg);
            panelbg = null;
        }
        // The ANNIE, TIANLING and YAO values each load their own prefab from the shop folder and
        // name the instance after it.
        switch (story_type)
        {
            case STORY_TYPE.ANNIE:
                panelbg = Object.Instantiate(csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Prefab/Shop/", "ShopInfoStoryPanel_Annie")) as GameObject;
                panelbg.name = "ShopInfoStoryPanel_Annie";
                break;
            case STORY_TYPE.TIANLING:
                panelbg = Object.Instantiate(csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Prefab/Shop/", "ShopInfoStoryPanel_TianLing")) as GameObject;
                panelbg.name = "ShopInfoStoryPanel_TianLing";
                break;
            case STORY_TYPE.YAO:
                panelbg = Object.Instantiate(csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/Prefab/Shop/", "ShopInfoStoryPanel_Yao")) as GameObject;
                panelbg.name = "ShopInfoStoryPanel_Yao";
                break;
        }
        panelbg.transform.parent = p_parent.transform;
        panelbg.transform.localPosition = new Vector3(0, 0, -1);
        panelbg.transform.localScale = new Vector3(1, 1, 1);
        // The camera is looked up by name on every call, so a GameObject named
        // ShopInfoDraggableCamera must exist in the scene when Show runs.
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
