using UnityEngine;

public class MonoBehaviourEx : MonoBehaviour
{
}
