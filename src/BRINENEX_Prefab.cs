/*
 * Serializable holder that exposes a serialized GameObject reference read-only through its
 * gameObject property.
 */
using UnityEngine;

[System.Serializable]
public class BRINENEX_Prefab
{
    [SerializeField]
    private GameObject _gameObject;

    public GameObject gameObject
    {
        get { return _gameObject; }
    }
}
