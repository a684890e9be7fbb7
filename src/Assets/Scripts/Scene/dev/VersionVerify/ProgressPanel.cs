using UnityEngine;

public class ProgressPanel : MonoBehaviour
{
}
