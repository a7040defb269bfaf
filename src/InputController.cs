using UnityEngine;

/// <summary>
/// On the camera rig: while allowed, a drag turns the rig by the drag times the sensitivity.
/// </summary>
public class InputController : MonoBehaviour {
	[HideInInspector]
	public float touchSensitivity = Constants.Camera_Default_Touch_Sensitive;
	[HideInInspector]
	public bool allow;

	private float rotationX;
	private float rotationY;

	void Start () {
		rotationX = transform.localRotation.eulerAngles.y;
		rotationY = transform.localRotation.eulerAngles.x;
	}

	void Update () {
		if(!allow) return;
		for(int i = 0; i < Input.touchCount; i++) {
			Touch touch = Input.GetTouch(i);
			if(touch.phase != TouchPhase.Moved) continue;
			rotationX += touch.deltaPosition.x * touchSensitivity;
			rotationY -= touch.deltaPosition.y * touchSensitivity;
			transform.localRotation = Quaternion.Euler(rotationY, rotationX, 0f);
		}
	}
}
