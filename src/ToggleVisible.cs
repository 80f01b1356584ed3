/*
 * Forwards renderer visibility callbacks to the visibilityManager of the AllReferencesManager
 * found three parents up.
 */
using UnityEngine;

public class ToggleVisible : MonoBehaviour
{
    AllReferencesManager localReferencesManager;

    void Awake()
    {
        localReferencesManager = transform.parent.parent.parent.GetComponent<AllReferencesManager>();
    }
    void OnBecameInvisible()
    {
        localReferencesManager.visibilityManager.OnBecameInvisible();
    }

    void OnBecameVisible()
    {
        localReferencesManager.visibilityManager.OnBecameVisible();
    }
}
