/*
 * Every LateUpdate moves this object to the target's x and to its z minus 3, at the height it had
 * on Awake; breakParent first detaches it from its parent.
 */
using UnityEngine;

public class TargetFollow : MonoBehaviour
{
    Transform thisTransform;

    Vector3 StartPosition;

    public Transform target;
    public bool breakParent;


	void Awake () 
    {
        if (breakParent)
        {
            transform.SetParent(null);
        }

        thisTransform = transform;
        StartPosition = thisTransform.position;
	}

    void LateUpdate()
    {
        thisTransform.position = new Vector3(target.position.x, StartPosition.y, target.position.z - 3);
    }
}
