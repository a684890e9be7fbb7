using UnityEngine;

public class UIMain : MonoBehaviour
{
}
