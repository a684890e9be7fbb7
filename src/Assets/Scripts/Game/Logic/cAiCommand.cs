/*
 * Plain mutable record holding an AI command ID, destination position and two integers.
 */
using UnityEngine;

public class cAiCommand
{
    public AI_COMMAND m_AiCommandID;
    public Vector3 m_DestPos;
    public int m_Index;
    public int m_TabCount;

    public cAiCommand()
    {
    }
}
