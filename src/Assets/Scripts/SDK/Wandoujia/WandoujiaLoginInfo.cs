/*
 * Holds user_id, ouid and token as read from the login JSON.
 */
using UnityEngine;

public class WandoujiaLoginInfo 
{
    public string user_id;
    public string ouid;
    public string token;
}
