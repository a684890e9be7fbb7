/*
 * Drives one pooled floating number: DisplayHurt shows combat values and DisplayBless shows power
 * changes. Both recolour or localize the text, replay the label's alpha and position tweens and,
 * for crits, scale them up. The caller passes the shared pool list, whose element 0 is the
 * template; its label tweens supply the original from and to values, so the list must not be
 * empty. RestoreScales runs before each use. Finishing, or an unknown type, parks the object at
 * (10000, 10000) and adds it back to the pool list.
 */
using UnityEngine;
using System.Collections.Generic;
using TcpProto;

public class ValueDisplay : MonoBehaviour
{

    public UILabel m_kLabelValue = null;   

    /// <summary>
    /// Shared pool list, supplied on each display call; element 0 is the template, and parked
    /// objects are appended to it.
    /// </summary>
    private List<GameObject> m_kValueDisplays = null;

    public void DisplayHurt( List<GameObject> kValueDisplays, HurtValueType type, string parameter )
    {
        m_kValueDisplays = kValueDisplays;
        // This runs before the switch, so only the crit branches below enlarge the scale again.
        RestoreScales();
        switch ( type )
        {
            case HurtValueType.Damage:                         //伤害
                parameter = "[c80000]" + parameter;
                break;
            case HurtValueType.Crit:                           //暴击
                parameter = "[ffff00]" + parameter;
                // Crit tweens are paired by index with the template label's tweens and set to 1.5
                // times their from and to values; a template scale of 1 to 2 plays 1.5 to 3.
                m_aOriginalScales = m_kValueDisplays[ 0 ].GetComponent<ValueDisplay>().m_kLabelValue.GetComponents<TweenScale>();
                m_aTweenScales = this.GetComponentsInChildren<TweenScale>();
                for ( int i = 0; i < m_aTweenScales.Length && i < m_aOriginalScales.Length; i++ )
                {
                    m_aTweenScales[ i ].ResetToBeginning();
                    m_aTweenScales[ i ].from = m_aOriginalScales[ i ].from * 1.5f;
                    m_aTweenScales[ i ].to = m_aOriginalScales[ i ].to * 1.5f;
                    m_aTweenScales[ i ].PlayForward();
                }
                break;
            case HurtValueType.Dodge:                          //闪避
                parameter = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ValueDisplay_1);
                break;
            case HurtValueType.Recover:                        //治疗
                parameter = "[00ff00]+" + parameter;
                break;
            // Unknown types show nothing: the object is moved off-screen and returned to the pool,
            // and the method exits early.
            default:
                m_kValuePos.x = 10000;
                m_kValuePos.y = 10000;
                transform.localPosition = m_kValuePos;
                m_kValueDisplays.Add( gameObject );
                return;
        }
        m_kLabelValue.text = parameter;
        // Alpha is forced to full before the fade tweens restart from the template's values.
        m_kLabelValue.alpha = 1.0f;
        m_aOriginalAlphas = m_kValueDisplays[ 0 ].GetComponent<ValueDisplay>().m_kLabelValue.GetComponents<TweenAlpha>();
        m_aTweenAlphas = this.GetComponentsInChildren<TweenAlpha>();		
        // Each pairing stops at the shorter of the two tween arrays.
        for ( int i = 0; i < m_aTweenAlphas.Length && i < m_aOriginalAlphas.Length; i++ )
        {
            m_aTweenAlphas[ i ].ResetToBeginning();
            m_aTweenAlphas[ i ].from = m_aOriginalAlphas[ i ].from;
            m_aTweenAlphas[ i ].to = m_aOriginalAlphas[ i ].to;
            m_aTweenAlphas[ i ].PlayForward();
        }		
        // Random.Range with ints excludes the upper bound, so rand is -1, 0 or 1. It mirrors,
        // removes or keeps the horizontal drift; for example, a template from.x of 30 becomes -30,
        // 0 or 30.
        int rand = Random.Range( -1, 2 );
        m_aOriginalPositions = m_kValueDisplays[ 0 ].GetComponent<ValueDisplay>().m_kLabelValue.GetComponents<TweenPosition>();
        m_aTweenPositions = this.GetComponentsInChildren<TweenPosition>();
        for ( int i = 0; i < m_aTweenPositions.Length && i < m_aOriginalPositions.Length; i++ )
        {
            m_aTweenPositions[ i ].ResetToBeginning();
            m_aTweenPositions[ i ].from = m_aOriginalPositions[ i ].from;
            m_aTweenPositions[ i ].from.x *= rand;
            m_aTweenPositions[ i ].to = m_aOriginalPositions[ i ].to;
            m_aTweenPositions[ i ].to.x *= rand;
            m_aTweenPositions[ i ].PlayForward();
        }
    }

    /// <summary>
    /// Follows the same flow as DisplayHurt for power changes. Each text comes from a localized
    /// format with the value as its argument, and both crit sizes use the same 1.5 scale.
    /// </summary>
    public void DisplayBless( List<GameObject> kValueDisplays, BlessValueType type, string parameter )
    {
        m_kValueDisplays = kValueDisplays;
        RestoreScales();
        switch ( type )
        {
            case BlessValueType.Increase:                       //战力增加
                parameter = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ValueDisplay_2, parameter);
                break;
            case BlessValueType.Decrease:                       //战力减少
                parameter = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ValueDisplay_3, parameter);
                break;
            case BlessValueType.SmallCrit:                      //小暴击
                parameter = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ValueDisplay_4, parameter);
                m_aOriginalScales = m_kValueDisplays[ 0 ].GetComponent<ValueDisplay>().m_kLabelValue.GetComponents<TweenScale>();
                m_aTweenScales = this.GetComponentsInChildren<TweenScale>();
                for ( int i = 0; i < m_aTweenScales.Length && i < m_aOriginalScales.Length; i++ )
                {
                    m_aTweenScales[ i ].ResetToBeginning();
                    m_aTweenScales[ i ].from = m_aOriginalScales[ i ].from * 1.5f;
                    m_aTweenScales[ i ].to = m_aOriginalScales[ i ].to * 1.5f;
                    m_aTweenScales[ i ].PlayForward();
                }
                break;
            case BlessValueType.BigCrit:                        //大暴击
                parameter = Singleton<LanguageWrapper>.Instance.ChangeDynamicText(DynamicTextType.ValueDisplay_5, parameter);
                m_aOriginalScales = m_kValueDisplays[ 0 ].GetComponent<ValueDisplay>().m_kLabelValue.GetComponents<TweenScale>();
                m_aTweenScales = this.GetComponentsInChildren<TweenScale>();
                for ( int i = 0; i < m_aTweenScales.Length && i < m_aOriginalScales.Length; i++ )
                {
                    m_aTweenScales[ i ].ResetToBeginning();
                    m_aTweenScales[ i ].from = m_aOriginalScales[ i ].from * 1.5f;
                    m_aTweenScales[ i ].to = m_aOriginalScales[ i ].to * 1.5f;
                    m_aTweenScales[ i ].PlayForward();
                }
                break;
            // Unlisted types are parked, as in DestoryObject, and the method returns early.
            default:
                m_kValuePos.x = 10000;
                m_kValuePos.y = 10000;
                transform.localPosition = m_kValuePos;
                m_kValueDisplays.Add( gameObject );
                return;
        }
        m_kLabelValue.text = parameter;
        m_kLabelValue.alpha = 1.0f;
        m_aOriginalAlphas = m_kValueDisplays[ 0 ].GetComponent<ValueDisplay>().m_kLabelValue.GetComponents<TweenAlpha>();
        m_aTweenAlphas = this.GetComponentsInChildren<TweenAlpha>();
        for ( int i = 0; i < m_aTweenAlphas.Length && i < m_aOriginalAlphas.Length; i++ )
        {
            m_aTweenAlphas[ i ].ResetToBeginning();
            m_aTweenAlphas[ i ].from = m_aOriginalAlphas[ i ].from;
            m_aTweenAlphas[ i ].to = m_aOriginalAlphas[ i ].to;
            m_aTweenAlphas[ i ].PlayForward();
        }
        // The same -1, 0 or 1 horizontal factor as in DisplayHurt applies here.
        int rand = Random.Range( -1, 2 );
        m_aOriginalPositions = m_kValueDisplays[ 0 ].GetComponent<ValueDisplay>().m_kLabelValue.GetComponents<TweenPosition>();
        m_aTweenPositions = this.GetComponentsInChildren<TweenPosition>();
        for ( int i = 0; i < m_aTweenPositions.Length && i < m_aOriginalPositions.Length; i++ )
        {
            m_aTweenPositions[ i ].ResetToBeginning();
            m_aTweenPositions[ i ].from = m_aOriginalPositions[ i ].from;
            m_aTweenPositions[ i ].from.x *= rand;
            m_aTweenPositions[ i ].to = m_aOriginalPositions[ i ].to;
            m_aTweenPositions[ i ].to.x *= rand;
            m_aTweenPositions[ i ].PlayForward();
        }
    }

    /// <summary>
    /// Parks the object at (10000, 10000) and appends it to the pool for reuse; the object is not
    /// destroyed.
    /// </summary>
    public void DestoryObject()
    {
        m_kValuePos.x = 10000;
        m_kValuePos.y = 10000;
        transform.localPosition = m_kValuePos;
        m_kValueDisplays.Add( gameObject );
    }


    /// <summary>
    /// Tween arrays cached by the display calls: the Original arrays come from the template label,
    /// the others from this object and its children.
    /// </summary>
    private TweenScale[] m_aOriginalScales;
    private TweenScale[] m_aTweenScales;
    private TweenAlpha[] m_aOriginalAlphas;
    private TweenAlpha[] m_aTweenAlphas;
    private TweenPosition[] m_aOriginalPositions;
    private TweenPosition[] m_aTweenPositions;
    /// <summary>
    /// Parking position buffer; only x and y are ever set, so z stays 0.
    /// </summary>
    private Vector3 m_kValuePos;

    //复用时先还原模板的缩放,暴击的放大不留给之后的数值
    private void RestoreScales()
    {
        m_aOriginalScales = m_kValueDisplays[ 0 ].GetComponent<ValueDisplay>().m_kLabelValue.GetComponents<TweenScale>();
        m_aTweenScales = this.GetComponentsInChildren<TweenScale>();
        for ( int i = 0; i < m_aTweenScales.Length && i < m_aOriginalScales.Length; i++ )
        {
            m_aTweenScales[ i ].from = m_aOriginalScales[ i ].from;
            m_aTweenScales[ i ].to = m_aOriginalScales[ i ].to;
            // Sample(1f, true) applies the end value at once, so the label shows the template's
            // final scale before it is reused.
            m_aTweenScales[ i ].Sample( 1f, true );
        }
    }
}
