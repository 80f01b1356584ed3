using UnityEngine;

/// <summary>
/// Same visibility switch as the diamond, and it also shows or hides the health canvas.
/// </summary>
public class ShapeEnabler : MonoBehaviour
{
    public ShapeLogic shapeLogic;
    public ShapeTakeDamage shapeTakeDamage;
    public Collider thisCollider;

    void Awake()
    {
        shapeLogic.enabled = false;
        thisCollider.enabled = false;
    }

    //Disable logic, collider and health canvas when not visible
    void OnBecameInvisible()
    {
        shapeLogic.enabled = false;
        thisCollider.enabled = false;
        if(shapeTakeDamage.healthCanvas.activeInHierarchy)
        {
            shapeTakeDamage.healthCanvas.SetActive(false);
        }
    }

    //Enable logic and collider when visible
    void OnBecameVisible()
    {
        shapeLogic.enabled = true;
        thisCollider.enabled = true;

        //Enable health canvas if health is not full
        if(!shapeTakeDamage.IsFull())
        {
            shapeTakeDamage.healthCanvas.SetActive(true);
        }
    }

}
