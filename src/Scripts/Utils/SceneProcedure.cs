/// <summary>
/// Gives procedures the same event-registration helpers as SceneController, each forwarding to a
/// private EventRegister with the GameEvent cast to int. The finalizer unregisters everything, but
/// it runs only when the garbage collector collects the object, so RoleProcedure.End calls
/// UnregisterAllEvent itself.
/// </summary>
public abstract class SceneProcedure 
{
	protected SceneProcedure()
	{

	}
	~SceneProcedure()
	{
		eventRegister.UnregisterAll();
	}
	//register
	protected void RegisterEvent(GameEvent eventId, Callback handler)
	{
		eventRegister.Register((int)eventId, handler);
	}
	
	protected void RegisterEvent<T>(GameEvent eventId, Callback<T> handler)
	{
		eventRegister.Register<T>((int)eventId, handler);
	}
	
	protected void RegisterEvent<T, U>(GameEvent eventId, Callback<T, U> handler)
	{
		eventRegister.Register<T, U>((int)eventId, handler);
	}
	
	protected void RegisterEvent<T, U, V>(GameEvent eventId, Callback<T, U, V> handler)
	{
		eventRegister.Register<T, U, V>((int)eventId, handler);
	}
	
	protected void UnregisterEvent(GameEvent eventId)
	{
		eventRegister.Unregister((int)eventId);
	}
	
	protected void UnregisterAllEvent()
	{
		eventRegister.UnregisterAll();
	}	
	
	private EventRegister eventRegister = new EventRegister();
}
