using UnityEngine;

/// <summary>
/// Turns the diamond's movement and collider on only while it is visible.
/// </summary>
public class DiamondEnabler : MonoBehaviour
{

    public DiamondLogic diamondLogic;
    public Collider thisCollider;

    void Awake()
    {
        diamondLogic.enabled = false;
        thisCollider.enabled = false;
    }

    //Disable logic and collider when not visible
    void OnBecameInvisible()
    {
        diamondLogic.enabled = false;
        thisCollider.enabled = false;
    }

    //Enable logic and collider when visible
    void OnBecameVisible()
    {
        diamondLogic.enabled = true;
        thisCollider.enabled = true;
    }




}
