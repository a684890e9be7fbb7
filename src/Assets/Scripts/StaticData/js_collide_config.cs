using UnityEngine;

public class js_collide_config : MonoBehaviour
{
}
