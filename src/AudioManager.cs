using System;
using UnityEngine;

/// <summary>
/// Plays a sound by name; the clips are blank placeholders here.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public string[] sounds;

    public void Play(string name)
    {
        if (Array.IndexOf(sounds, name) < 0) {
            Debug.LogWarning("Sound: " + name + " not found!");
        }
    }
}
