/*
 * A GamePanel subclass whose create and destroy hooks are empty.
 */
using UnityEngine;

public class GameStrategy : GamePanel
{
    protected override void OnCreatePanel()
    {
    }

    protected override void OnDestroyPanel()
    {
    }
}
