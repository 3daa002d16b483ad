/*
 * Holds one shared audio setting, a mute flag that is off by default.
 */
using UnityEngine;

public class SharedModel
{
    public bool AudioMute = false;
}
