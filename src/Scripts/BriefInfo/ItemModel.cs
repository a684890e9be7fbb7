/*
 * Sets the model's Animation to loop and destroys every direct child except those named "ZB" or
 * subPrefab.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemModel : MonoBehaviour
{
    public void ShowModel(string subPrefab)
    {
        Animation anim = transform.GetComponent<Animation>();
        if (null != anim)
        {
            anim.animation.wrapMode = WrapMode.Loop;
        }
        else
        {
            Debuger.Log("There is no animation of " + this.name);
        }

        GameObject obj;
        // Matching children are collected first and destroyed afterward, so the child indexes
        // don't shift during the scan.
        List<GameObject> list = new List<GameObject>();
        for (int i = 0; i < transform.childCount; ++i)
        {
            obj = transform.GetChild(i).gameObject;
            if ("ZB" != obj.name && subPrefab != obj.name)
            {
                list.Add(obj);
            }
        }

        for (int i = 0; i < list.Count; ++i)
        {
            GameUITool.Destroy(list[i]);
            list[i] = null;
        }
        list.Clear();
        list = null;
    }
}
