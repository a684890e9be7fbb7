using UnityEngine;

public class js_main_city_role : MonoBehaviour
{
}
