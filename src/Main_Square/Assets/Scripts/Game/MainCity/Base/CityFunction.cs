/*
 * Abstract base for a city function behaviour. Create stores the config template, the controller
 * object and the bar object, and only then calls the subclass's OnFunctionCreate hook, so those
 * fields are set before the hook runs.
 */
using UnityEngine;

public abstract class CityFunction : MonoBehaviour {
	
	private cs_city_function_config _functionTemplate;
	
	protected GameObject _objController;
	protected GameObject _objBar;
	
	public void Create(cs_city_function_config templ , GameObject objController , GameObject objBar)
	{
		_functionTemplate = templ;
		_objController = objController;
		_objBar = objBar;
		OnFunctionCreate();
	}
	
	public cs_city_function_config GetTemplate()
	{
		return _functionTemplate;
	}
	
	public abstract void MoveTo(Vector3 pos , int tweenGroup);
	protected abstract void OnFunctionCreate();
}
