using UnityEngine;

public class UIController : MonoBehaviour {
}
