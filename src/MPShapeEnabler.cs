/*
 * Ties a networked shape's rotation script and collider to camera visibility. It hides the health
 * bar when off-screen and reshows it on return only while health is below full.
 */
using UnityEngine;

public class MPShapeEnabler : MonoBehaviour
{
    public MPShapeLogic shapeLogic;
    public MPShapeTakeDamage shapeTakeDamage;
    public Collider thisCollider;

    void Awake()
    {
        shapeLogic.enabled = false;
        thisCollider.enabled = false;
    }

    void OnBecameInvisible()
    {
        shapeLogic.enabled = false;
        thisCollider.enabled = false;
        if(shapeTakeDamage.healthCanvas.activeInHierarchy)
        {
            shapeTakeDamage.SetHealthCanvas(false);
        }
    }
    void OnBecameVisible()
    {
        shapeLogic.enabled = true;
        thisCollider.enabled = true;
        if(!shapeTakeDamage.IsFull())
        {
            shapeTakeDamage.SetHealthCanvas(true);
        }
    }
}
