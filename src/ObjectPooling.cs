/*
 * One pool: its kind, its prefab and the objects made from it. GetObject gives an inactive object
 * of the pool, passing over destroyed ones; when every one is in use it makes one more, inactive.
 * The caller places and activates it.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ObjectPooling
{
    public TheEnumManager.POOL ePool;
    public GameObject objPrefab;

    private List<GameObject> LIST_OBJECT = new List<GameObject>();

    public GameObject GetObject()
    {
        foreach (GameObject obj in LIST_OBJECT)
        {
            // A destroyed object compares equal to null.
            if (obj != null && !obj.activeSelf)
                return obj;
        }

        GameObject _objNew = GameObject.Instantiate(objPrefab);
        _objNew.SetActive(false);
        LIST_OBJECT.Add(_objNew);
        return _objNew;
    }
}
