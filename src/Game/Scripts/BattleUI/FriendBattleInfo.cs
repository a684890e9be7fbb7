using UnityEngine;

public class FriendBattleInfo : MonoBehaviour
{
}
