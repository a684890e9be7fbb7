/*
 * A scene controller whose hooks are all empty, so only the SceneController base behaviour runs.
 */
using UnityEngine;



public class PreloadController : SceneController
{
	public PreloadController()
	{

	}

	protected override void OnAwake()
	{

	}

	protected override void OnStart()
	{

	}

	protected override void OnUpdate()
	{

	}

	protected override void OnQuit()
	{
		
	}
}
