/*
 * Holds empty Start and Update callbacks, so attaching it adds no behaviour.
 */
using UnityEngine;

public class MainCode_LevelSelection : MonoBehaviour
{
    private void Start()
    {
    }
    private void Update()
    {
    }
}
