/*
 * Lists the horse's passive skills as a vertical column of HorseSpellItem rows. The row prefab is
 * loaded once when the panel is created. Every show destroys the current rows and rebuilds them
 * from the player's horse data.
 */
using UnityEngine;

public class HorseSpellListPanel : GamePanel
{
    public Transform ListRoot;

    private Object ItemPrefab;

    protected override void OnCreatePanel()
    {
        ItemPrefab = csCommon.LoadObject(cs_asset_bundle.m_UiBundle,
            "UI/City/Horse/", "HorseSpellItem");
    }

    protected override void OnDestroyPanel()
    {
        ClearSpellItems();
        ItemPrefab = null;
    }

    protected override void OnShowPanel()
    {
        ClearSpellItems();
        CreateSpellItems();
    }

    private void CreateSpellItems()
    {
        GameObject obj;
        int pos = 0;
        cs_passive_skill_data[] skillArray = Game.PlayerData.m_csHorse.m_pcsPassiveSkill;
        for (int i = 0; i < skillArray.Length; i++)
        {
            // Entries with id 0, or with a state other than 1 or 2, get no row. pos counts only
            // the rows actually created, so the shown rows stay packed together.
            if (skillArray[i].m_u32Id < 1 || (skillArray[i].m_i32State != 1 && skillArray[i].m_i32State != 2))
            {
                continue;
            }

            obj = Instantiate(ItemPrefab) as GameObject;
            obj.transform.parent = ListRoot;
            // Rows are 138 units apart going down, so the third shown row sits at y = -276.
            obj.transform.localPosition = new Vector3(0, 0 - pos * 138, 0);
            obj.transform.localScale = Vector3.one;
            // Hooks each row to the scroll view on ListRoot's parent, so dragging a row scrolls
            // the list.
            obj.GetComponent<UIDragScrollView>().scrollView = ListRoot.parent.GetComponent<UIScrollView>();
            obj.GetComponent<HorseSpellItem>().Init(skillArray[i]);
            pos++;
        }
    }

    private void ClearSpellItems()
    {
        for (int i = 0; i < ListRoot.childCount; i++)
        {
            Destroy(ListRoot.GetChild(i).gameObject);
        }
    }

    public void CloseClick()
    {
        GameUI.CloseCurrent();
    }
}
