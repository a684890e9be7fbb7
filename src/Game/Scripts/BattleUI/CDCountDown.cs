using UnityEngine;

public class CDCountDown : MonoBehaviour
{
}
