using UnityEngine;

public class PopupPanel : MonoBehaviour
{
}
