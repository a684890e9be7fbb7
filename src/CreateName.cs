/// <summary>
/// Delegate that returns a GameObject built from three ints, a string and a Transform.
/// </summary>
public delegate UnityEngine.GameObject CreateName(int iType, int iID, int iIndex, string nm, UnityEngine.Transform ts);
