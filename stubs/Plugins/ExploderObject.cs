// Stand-in for the exploder asset (breaks meshes into flying pieces): the tagged objects of the body are
// broken up by hiding them.
using UnityEngine;

public class ExploderObject : MonoBehaviour
{
    const string ExploderTag = "Exploder";

    public void ExplodeObject(GameObject target)
    {
        foreach (Transform t in target.GetComponentsInChildren<Transform>())
            if (t.gameObject.tag == ExploderTag && t != target.transform) t.gameObject.SetActive(false);
    }
}
