// Stand-in for the iTween asset: LookTo turns an object to face a point over the given time.
using UnityEngine;

public class iTween : MonoBehaviour
{
    Quaternion from, to;
    float start, time;

    public static void LookTo(GameObject target, Vector3 looktarget, float time)
    {
        Vector3 direction = looktarget - target.transform.position;
        if (direction.sqrMagnitude < 1e-6f) return;
        iTween tween = target.AddComponent<iTween>();
        tween.from = target.transform.rotation;
        tween.to = Quaternion.LookRotation(direction, Vector3.up);
        tween.start = Time.time;
        tween.time = time;
    }

    void Update()
    {
        float k = time <= 0f ? 1f : (Time.time - start) / time;
        transform.rotation = Quaternion.Slerp(from, to, k);
        if (k >= 1f) Destroy(this);
    }
}
