/*
 * Payment outcome, which is false unless the native result string parsed as true.
 */
using UnityEngine;

public class VivoPayCallbackInfo
{
    public bool isSuccess;
}
