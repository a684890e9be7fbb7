/*
 * Holds an inspector-set array of GameObjects for other scripts to read.
 */
using UnityEngine;

public class js_skill_list : MonoBehaviour
{
    public GameObject[]				m_SkillList;
}
