/*
 * Pairs one audio type with its clip.
 */
using UnityEngine;

[System.Serializable]
public class AudioSetting {
	public Constants.AudioType type;
	public AudioClip clip;
}
