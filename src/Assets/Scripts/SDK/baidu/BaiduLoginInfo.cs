/*
 * Holds user_id, token and ouid as read from the login JSON.
 */
using UnityEngine;

public class BaiduLoginInfo 
{
	public string user_id;
	public string token;
	public string ouid;
}
