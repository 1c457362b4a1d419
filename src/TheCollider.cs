/*
 * Tags a game object with a collider kind for other code.
 */
using UnityEngine;

public class TheCollider : MonoBehaviour
{
    public TheEnumManager.COLLIDER eCollider;

}
