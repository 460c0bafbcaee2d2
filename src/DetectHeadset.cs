/*
 * True when any microphone device is listed by Microphone.devices.
 */
using UnityEngine;

public static class DetectHeadset
{
    public static bool Detect()
    {
        return Microphone.devices.Length > 0;
    }
}
