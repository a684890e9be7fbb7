using UnityEngine;

public class MissionSystem : MonoBehaviour
{
}
