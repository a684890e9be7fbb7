/*
 * Holds the three strings read from the login JSON; ouid comes from the "ouid" key.
 */
using UnityEngine;

public class VivoLoginInfo 
{
    public string user_id;
    public string ouid;
    public string token;
}
