using UnityEngine;

public class UIJSControl : MonoBehaviour
{
}
