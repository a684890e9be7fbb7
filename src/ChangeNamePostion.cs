/// <summary>
/// Delegate given a Transform and a text GameObject, returning nothing.
/// </summary>
public delegate void ChangeNamePostion(UnityEngine.Transform ts,UnityEngine.GameObject goText);
