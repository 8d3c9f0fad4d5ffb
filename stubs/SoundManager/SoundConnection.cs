// Stand-in for the sound-manager asset's SoundConnection: a named list of clips and how to play them.
using System.Collections.Generic;
using UnityEngine;

public class SoundConnection
{
    public string level;
    public SoundManager.PlayMethod playMethod;
    public List<AudioClip> soundsToPlay;

    public SoundConnection(string level, SoundManager.PlayMethod method, AudioClip[] audioList)
    {
        this.level = level;
        playMethod = method;
        soundsToPlay = new List<AudioClip>(audioList);
    }
}
