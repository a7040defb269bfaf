using UnityEngine;

/// <summary>
/// Plays its AudioSource when its object is switched on.
/// </summary>
public class ExplosionSound : MonoBehaviour {
	void OnEnable() {
		GetComponent<AudioSource>().Play();
	}
}
