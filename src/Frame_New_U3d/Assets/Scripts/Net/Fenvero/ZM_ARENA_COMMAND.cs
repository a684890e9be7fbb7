/// <summary>
/// Arena command codes: GET_INFO is 0, and END, at 1, follows the last command.
/// </summary>
public enum ZM_ARENA_COMMAND
{
	GET_INFO,
	END
}
