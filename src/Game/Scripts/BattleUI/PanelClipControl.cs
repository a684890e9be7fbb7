using UnityEngine;

public class PanelClipControl : MonoBehaviour
{
}
