using UnityEngine;

public class NameUI : MonoBehaviour
{
}
