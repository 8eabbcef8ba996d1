/*
 * Editor-created asset holding a serialized list of audio clips, from which callers fetch a clip
 * by its asset name.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "LocalizedAudioGroup", menuName = "123-Numbers/LocalizedAudioGroup", order = 0)]
public class LocalizedAudioGroup : ScriptableObject
{
    [SerializeField] string AudioPoolName = string.Empty;
    [SerializeField] List<AudioClip> AudioPoolList;

    public AudioClip GetAudioClip(string clipName)
    {
        // Gives the first clip whose name matches exactly, or null when none matches.
        return AudioPoolList.Find(o => o.name == clipName);
    }
}
