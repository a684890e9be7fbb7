/// <summary>
/// Base for role-scene steps: Start, Update and End call the abstract hooks, and End also drops
/// every event the step registered.
/// </summary>
public abstract class RoleProcedure : SceneProcedure
{
	public RoleProcedure(RoleController controller)
	{
		_controller = controller;
	}

	public void Start()
	{
		OnStart();
	}

	public void Update()
	{
		OnUpdate();
	}

	public void End()
	{
		OnEnd();
		UnregisterAllEvent();
	}

	public abstract void OnStart();
	public abstract void OnUpdate();
	public abstract void OnEnd();

	protected RoleController _controller;
}
