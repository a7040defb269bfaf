/*
 * Turns emission off on every child particle system in Awake, then one frame later re-enables
 * emission and plays each system.
 */
using System.Collections;
using UnityEngine;

public class CFX_ShurikenThreadFix : MonoBehaviour {

private ParticleSystem[] systems;

private void Awake()
{
    systems = GetComponentsInChildren<ParticleSystem>();

    foreach (ParticleSystem ps in systems)
        ps.enableEmission = false;
    StartCoroutine("WaitFrame");
}

private IEnumerator WaitFrame()
{
    // Returning null resumes the coroutine on the next frame.
    yield return null;

    foreach (ParticleSystem ps in systems)
    {
        ps.enableEmission = true;
        ps.Play(true);
    }
}

}
