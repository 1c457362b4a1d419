/*
 * Holds the gameplay scene's object pools, one for each POOL, and finds one by its kind. It lives
 * in the gameplay scene only.
 */
using System.Collections.Generic;
using UnityEngine;

public class TheObjectPoolingManager : SingletonMonoBehaviour<TheObjectPoolingManager>
{
    [SerializeField]
    private List<ObjectPooling> LIST_POOLING;

    public ObjectPooling GetObjectPooling(TheEnumManager.POOL _pool)
    {
        foreach (ObjectPooling item in LIST_POOLING)
        {
            if (item.ePool == _pool)
                return item;
        }
        return null;
    }
}
