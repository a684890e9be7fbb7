/*
 * Sets renderQueue on each non-null material of this object's renderer and of its direct children
 * once at Start, using 3000 unless SetRenderQ was written before then.
 */
using UnityEngine;

public class RenderQueueSet : MonoBehaviour
{
	int mRenderQ = 3000;
	
	public int SetRenderQ
	{
		set
		{
			mRenderQ = value;
		}
	}

	void Start()
	{
		SetSetRenderQ(renderer);

		int count = transform.childCount;
		for (int i = 0; i < count; ++i)
		{
			SetSetRenderQ(transform.GetChild(i).renderer);
		}
	}

	void SetSetRenderQ(Renderer render)
	{
		if (null == render)
		{
			return;
		}

		//渲染队列
		Material[] ms = render.materials;
		if(ms == null)
		{
			return;
		}
		for(int j = 0; j < ms.Length; j++)
		{	
			if(null != ms[j])
				ms[j].renderQueue = mRenderQ;
		}
	}
}
