/*
 * Gives each MonoBehaviour subclass one static instance. Awake stores the object that woke most
 * recently. Instance searches the scene only when nothing is stored. Destroy removes the stored
 * object and clears the reference.
 */
using UnityEngine;

public class SingletonMonoBehaviour <T> : MonoBehaviour where T : MonoBehaviour
{
    private static T m_Instance;

    public static T Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = GameObject.FindObjectOfType <T>();
            }
            return m_Instance;
        }
    }

    protected virtual void Awake()
    {
        m_Instance = this as T;
    }

    public static T Get()
    {
        return Instance;
    }

    public static void Destroy()
    {
        if (m_Instance != null)
        {
            GameObject.Destroy(m_Instance.gameObject);
            m_Instance = null;
        }
    }
}
