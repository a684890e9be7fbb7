using UnityEngine;

public class GVGMiniMap : MonoBehaviour
{
}
