/*
 * Payment outcome, which stays false unless the result string parses as true.
 */
using UnityEngine;

public class WandoujiaPayCallbackInfo
{
    public bool isSuccess;
}
