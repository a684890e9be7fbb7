/*
 * Holds inspector references for a campaign map: its camera, list root and level points.
 */
using UnityEngine;
using LitJson;
using Games.GlobeDefine;

public class MapBarriers : MonoBehaviour
{
    #region public params

    public Camera MapCamera;               //上层的camera

    public Transform ListRoot;

    public LevelPoint[] BarrierPoints;
    #endregion

}
