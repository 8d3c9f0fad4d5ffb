using System;
using System.Collections.Generic;
using UnityEngine;

//one piece of music as the sound manager plays it: its clips, how they follow each other, volume and fades
[Serializable]
public class MusicEvent
{
    public string triggerEvent;
    public SoundManager.PlayMethod playMethod;
    public List<AudioClip> music = new List<AudioClip>();
    public float volume = 1f;
    public float fadeTimeToEvent;
    public float fadeTimeWithinEvent;
}
