// Plain stand-in for NGUI: UIInput, a text field. Nothing is typed on a keyboard; the host or a test
// sets `value` (which runs onChange) and calls Submit (which runs onSubmit). The label shows the value,
// or the default text (at first the label's own text) while the value is empty.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
    /// <summary>The input whose onChange or onSubmit list is running.</summary>
    public static UIInput current;
    // The input that has the (imaginary) keyboard focus.
    static UIInput selection;

    /// <summary>The label that shows the text.</summary>
    public UILabel label;
    public int characterLimit;
    public Color activeTextColor = Color.white;
    public Color caretColor = new Color(1f, 1f, 1f, 0.8f);
    public List<EventDelegate> onChange = new List<EventDelegate>();
    public List<EventDelegate> onSubmit = new List<EventDelegate>();

    [SerializeField] string mValue = "";
    [SerializeField] string mDefaultText = "";

    public string value
    {
        get { return mValue; }
        set
        {
            string v = value ?? "";
            if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
            if (v == mValue) { UpdateLabel(); return; }
            mValue = v;
            UpdateLabel();
            Run(onChange);
        }
    }

    public string defaultText { get { return mDefaultText; } set { mDefaultText = value ?? ""; UpdateLabel(); } }

    public bool isSelected
    {
        get { return selection == this; }
        set
        {
            if (value) selection = this;
            else if (selection == this) selection = null;
            UpdateLabel();
        }
    }

    void Start()
    {
        if (mDefaultText.Length == 0 && label != null && mValue.Length == 0) mDefaultText = label.text;
        UpdateLabel();
    }

    void OnDisable() { if (selection == this) selection = null; }

    /// <summary>Sends the text, as the Return key does: runs onSubmit.</summary>
    public void Submit() { Run(onSubmit); }

    void Run(List<EventDelegate> list)
    {
        UIInput before = current;
        current = this;
        try { EventDelegate.Execute(list); }
        finally { current = before; }
    }

    void UpdateLabel()
    {
        if (label == null) return;
        label.text = mValue.Length == 0 && !isSelected ? mDefaultText : mValue;
    }
}
