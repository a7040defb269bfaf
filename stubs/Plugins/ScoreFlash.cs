// Stand-in for the ScoreFlash asset (floating score texts on screen): the text goes to the log.
using UnityEngine;

public class ScoreFlash : MonoBehaviour
{
    public static ScoreFlash Instance;

    void Awake()
    {
        Instance = this;
    }

    public void PushScreen(Vector2 screenPosition, string text, Color color)
    {
        Debug.Log("ScoreFlash " + screenPosition + " " + color + ": " + text);
    }
}
