/*
 * Shows a newly opened city function. Create fills the bar and description and keeps the callback,
 * and OpenFunctionClick runs that callback, if set, and then destroys the panel.
 */
using UnityEngine;

public class NewFunctionOpenPanel : MonoBehaviour
{
	public FunctionBar bar;

	public UILabel txtDesc;

	public Callback CallBack;

	public NewFunctionOpenPanel()
	{
	}

	public void Create(cs_city_function_base cs, Callback callback)
	{
		this.CallBack = callback;
		this.bar.Create(cs);
		this.txtDesc.text = cs.openDesc;
		// Strips the bar's BoxCollider after the bar is built.
		GameUITool.Destroy(this.bar.transform.GetComponent<BoxCollider>());
	}

	public void Create(cs_city_small_function_base cs, Callback callback)
	{
		this.CallBack = callback;
		this.bar.Create(cs);
		this.txtDesc.text = cs.openDesc;
		GameUITool.Destroy(this.bar.transform.GetComponent<BoxCollider>());
	}

	public void OpenFunctionClick()
	{
		if (this.CallBack != null)
		{
			this.CallBack();
		}
		GameUITool.Destroy(base.gameObject);
	}
}
