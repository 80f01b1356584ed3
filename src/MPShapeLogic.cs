/*
 * Spins the first child mesh about Y at a random speed, rerolled each time the component is
 * enabled. It never moves the shape, and the kinematic Rigidbody keeps physics from pushing it.
 */
using UnityEngine;

public class MPShapeLogic : MonoBehaviour
{  
    //Components
    private Transform thisTransform;
    private Transform thisMesh;
    private Rigidbody thisRB;

    //Values Rotation Shape
    private float rotationSpeed;
    private float rotationDirection = 1f;
    private float rotationMinSpeed = 10f;
    private float rotationMaxSpeed = 50f;

	// Use this for initialization
	void Awake ()
    {
        thisTransform = transform;
        thisMesh = thisTransform.GetChild(0);
        thisRB = GetComponent<Rigidbody>();
        thisRB.isKinematic = true;
    }

    void OnEnable()
    {
        SetRotation();
    }
	
	// Update is called once per frame
	void Update ()
    {
        thisMesh.Rotate(new Vector3(0,rotationSpeed * rotationDirection, 0) * Time.deltaTime);        
    }

    //Set Rotation of Shape
    void SetRotation()
    {
        rotationSpeed = Random.Range(rotationMinSpeed, rotationMaxSpeed);
        if(Random.value < 0.5f)
        {
            // Inverts the previous sign rather than setting it, so the spin direction toggles with
            // a 50% chance on each enable.
            rotationDirection *= -1f;
        }

    }

}
