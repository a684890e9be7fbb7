/*
 * Lists the local player's learned skills among the first two slots as ItemSkill rows under
 * listRoot. The rows are stacked downward one cell height apart, and each unfolds with a staggered
 * scale tween; OnDestroyPanel destroys the rows.
 */
using UnityEngine;

public class PlayerSpellDetail : GamePanel
{
    public Transform listRoot;

    protected override void OnCreatePanel()
    {
        this.ShowSkillList();
    }

    protected override void OnDestroyPanel()
    {
        GameUITool.DestroyChildren(listRoot);
    }

    private void ShowSkillList()
    {
        // Counts only shown rows, so a skipped slot leaves no gap: if slot 0 is unlearned, slot 1
        // sits at y 0.
        int index = 0;
        for (int i = 0; i < 2; i++)
        {
            if (Game.PlayerData.m_MainChar.m_pSkill.m_pSkillArray[i].m_pcsSkill.m_i32SkillLevel > 0)
            {
                GameObject itemSkill = Instantiate(csCommon.LoadObject(cs_asset_bundle.m_UiBundle, "UI/City/Equip/", "ItemSkill") as GameObject, listRoot.position, listRoot.rotation) as GameObject;
                itemSkill.transform.parent = listRoot;

                itemSkill.transform.localPosition = new Vector3(0, -1 * ConstValue.NormalCellHigh * index, 0);
                itemSkill.transform.localScale = new Vector3(1, 1, 1);
                // listRoot's parent must carry the UIScrollView that the rows drag.
                itemSkill.GetComponent<UIDragScrollView>().scrollView = listRoot.parent.GetComponent<UIScrollView>();
                itemSkill.GetComponent<ItemSkill>().ShowSkillDetail(Game.PlayerData.m_MainChar.m_pSkill.m_pSkillArray[i]);

                // The first child is flattened vertically before the tween below plays.
                itemSkill.transform.GetChild(0).localScale = new Vector3(1, 0, 1);
                TweenScale tweenScale = itemSkill.GetComponentInChildren<TweenScale>();
                // The delay uses the slot index: slot 0 waits 0.2 s, slot 1 waits 0.3 s.
                tweenScale.delay = .2f + 0.1f * i;
                tweenScale.enabled = true;
                tweenScale.PlayForward();

                index++;
            }
        }
    }

    void Return()
    {
        GameUI.CloseCurrent();
    }
}
