/*
 * Turns a diamond's logic component and collider on only while a camera sees it. Awake starts both
 * off, and the visibility callbacks then switch them on and off.
 */
using UnityEngine;

public class MPDiamondEnabler : MonoBehaviour {
    public MPDiamondLogic mpDiamondLogic;
    public Collider thisCollider;

    void Awake()
    {
        mpDiamondLogic.enabled = false;
        thisCollider.enabled = false;
    }

    void OnBecameInvisible()
    {
        mpDiamondLogic.enabled = false;
        thisCollider.enabled = false;
    }

    void OnBecameVisible()
    {
        mpDiamondLogic.enabled = true;
        thisCollider.enabled = true;
    }
}
