/*
 * Holds user_id, original_uid and token from the login JSON.
 */
using UnityEngine;

public class DownjoyLoginInfo 
{
	public string user_id;
	public string original_uid;
	public string token;
}
