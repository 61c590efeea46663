/*
 * On Awake, instantiates the referenced prefab as a child of this object, names it InstanceName or
 * else the prefab's name, and copies the prefab root's local scale, position and rotation. The
 * serialized isInstantiated flag blocks a second copy. The Execute menu entry clears that flag to
 * force another instance.
 */
using UnityEngine;

public class BRINENEX_PrefabLink : MonoBehaviour
{
    public string InstanceName;
    public BRINENEX_Prefab prefab;
    [SerializeField]
    private bool isInstantiated;

    [ContextMenu("Execute")]
    void Execute()
    {
        isInstantiated = false;
        PrefabLinkInstantiated();
    }

    void Awake()
    {
        PrefabLinkInstantiated();
    }

    private void PrefabLinkInstantiated()
    {
        if (prefab != null && prefab.gameObject != null && !isInstantiated)
        {
            isInstantiated = true;
            GameObject instance = Instantiate(prefab.gameObject)as GameObject;
            Transform pInstTransform = prefab.gameObject.transform;
            instance.name = (!string.IsNullOrEmpty(InstanceName)) ? InstanceName : prefab.gameObject.name;
            // The local values are set after parenting, so they are relative to this object.
            instance.transform.parent = transform;
            instance.transform.localScale = pInstTransform.localScale;
            instance.transform.localPosition = pInstTransform.localPosition;
            instance.transform.localRotation = pInstTransform.localRotation;
        }

        // Disabled whether or not an instance was created.
        enabled = false;
    }
}
