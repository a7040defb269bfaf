/*
 * Holds one audio clip with its subtitle and its length.
 */
using UnityEngine;

[System.Serializable]
public class GameAudioClipSetting {
	public AudioClip clip;
	public string subtitle;
	public float length;
}
