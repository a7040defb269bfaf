using UnityEngine;

public class CameraSwing : MonoBehaviour
{
    public Vector3 Speed = new Vector3(0, 0.01f, 0);
	// Use this for initialization
	void Start ()
	{
	}

    // Update is called once per frame
    void Update ()
    {
        // The step changes sign every pi seconds, so the camera swings back and forth.
        transform.Rotate(Speed * Mathf.Sin(Time.time));
	}
}
