/*
 * Payment outcome, which is false unless the result string parses as true.
 */
using UnityEngine;

public class DownjoyPayCallbackInfo
{
	public bool isSuccess;
}
