using UnityEngine;

public class js_main_city_npc : MonoBehaviour
{
}
