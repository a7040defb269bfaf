using UnityEngine;

/// <summary>
/// Plays a clip once at a point, from a temporary source removed after the clip's length.
/// </summary>
public class PlayAudioAtPos : MonoBehaviour {
	public static PlayAudioAtPos instance;

	void Awake () {
		instance = this;
	}

	public AudioSource PlayClipAt(AudioClip clip, Vector3 pos) {
		GameObject temp = new GameObject("TempAudio");
		temp.transform.position = pos;
		AudioSource source = temp.AddComponent<AudioSource>();
		source.clip = clip;
		source.Play();
		Destroy(temp, clip.length);
		return source;
	}
}
