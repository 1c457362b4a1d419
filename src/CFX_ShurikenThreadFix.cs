/*
 * When enabled, turns off emission on every child particle system, waits one frame, then turns
 * emission back on and restarts each system along with its children.
 */
using System.Collections;
using UnityEngine;

public class CFX_ShurikenThreadFix : MonoBehaviour
{
    ParticleSystem[] systems;

    void OnEnable()
    {
        systems = GetComponentsInChildren<ParticleSystem>();
        foreach(var sys in systems)
        {
            sys.enableEmission = false;
        }
        StartCoroutine("WaitFrame");
    }

    IEnumerator WaitFrame()
    {
        yield return null;
        foreach(var sys in systems)
        {
            sys.enableEmission = true;
            sys.Play(true);
        }
    } 
}
