/*
 * Holds the two strings read from the login JSON.
 */
using UnityEngine;

public class VietnameseLoginInfo 
{
    public string user_id;
    public string klsso;
}
