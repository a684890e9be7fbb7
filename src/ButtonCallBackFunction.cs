/// <summary>
/// Button callback handed one string parameter and returning nothing.
/// </summary>
public delegate void ButtonCallBackFunction(string parameter);
