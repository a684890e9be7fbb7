/*
 * Shows a text on a label and can destroy its own object.
 */
using UnityEngine;

public class TipsEffect : MonoBehaviour
{
	public UILabel txt=null;
	public void Create(string str)
	{
		txt.text=str;

	}

	public void Destroy()
	{
		Destroy(gameObject);
	}

}
