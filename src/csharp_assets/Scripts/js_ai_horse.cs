using UnityEngine;

public class js_ai_horse : MonoBehaviour
{
}
