/*
 * A GamePanel subclass whose create and destroy hooks are empty.
 */
using UnityEngine;

public class MsgMumboStory : GamePanel
{
	protected override void OnCreatePanel()
	{
	}

	protected override void OnDestroyPanel()
	{
	}
}
