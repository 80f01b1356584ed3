using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Offline shape that drifts inside the bounds and spins its child mesh. It bounces harder than a
/// diamond when hitting another shape.
/// </summary>
public class ShapeLogic : MonoBehaviour
{   

    //Script References
    private GameValues_Manager gameValues_Manager;
    private Shapes_Manager shapes_Manager;

    //Components
    private Transform thisTransform;
    private Transform thisMesh;
    private Rigidbody thisRB;

    //Values Movemnt
    private Vector3 moveDirection;
    private float speed = 0.5f;
    private float boost;
    private float startBoost = 1f;

    //Values Rotation Shape
    private float rotationSpeed;
    private float rotationDirection = 1f;
    private float rotationMinSpeed = 10f;
    private float rotationMaxSpeed = 50f;

    //Values Time change Direction
    private float timeCounter = 0f;
    private float timeChange = 0f;
    private float minTimechange = 1f;
    private float maxtimeChange = 100f;

    //Values Force
    private float minForce = 1f;
    private float maxForce = 2f;

    //Waits For Time Squash and Streatch
    private WaitForSeconds delay = new WaitForSeconds(0.1f);

	// Use this for initialization
	void Awake ()
    {
        //Set script references
        gameValues_Manager = GameObject.FindWithTag("GameValues_Manager").GetComponent<GameValues_Manager>();
        shapes_Manager = GameObject.FindWithTag("Shapes_Manager").GetComponent<Shapes_Manager>();

        //Set components
        thisTransform = transform;
        thisMesh = thisTransform.GetChild(0);
        thisRB = GetComponent<Rigidbody>();

        thisRB.isKinematic = true;

        boost = startBoost;
    }

    void OnTriggerEnter(Collider other)
    {
        //Boosts Up when collides with a Shape
        if(other.CompareTag("Shape"))
        {
            float tempForce = Random.Range(minForce, maxForce);
            Vector3 tempDirection = (thisTransform.position - other.transform.position).normalized * tempForce;
            tempDirection.y = 0f;

            // A boost of 5 decays to 1. At speed 0.5 the shape briefly moves up to 5 times faster.
            BoostSpeed(5f);
            MoveAwayFromShape(tempDirection);
            // Both shapes in a pair get this trigger, so each pushes the other, and the last call
            // wins.
            shapes_Manager.ShapesValues[other.name].shapeLogic.MoveAwayFromShape(-tempDirection);
        }
    }

    //Update Values
    void OnEnable()
    {
        SetRotation();
        RandomDirection();
    }

	// Update is called once per frame
	void Update ()
    {
        Vector3 tempTranslate = moveDirection * Time.deltaTime * speed * boost; //Next Move
        Vector3 tempCalculate = thisTransform.position + tempTranslate; //Calculate Limits
        bool changeDirection = false;

        #region Bounds       
        //Limits Checkers, avoid shapes from going out of bounds
        if(tempCalculate.x >= gameValues_Manager.ReturnLevelBounds().x)//Limit x Positive
        {
            tempCalculate.x = gameValues_Manager.ReturnLevelBounds().x;
            changeDirection = true;
        }

        if(tempCalculate.x <= -gameValues_Manager.ReturnLevelBounds().x)//Limit x Negative
        {
            tempCalculate.x = -gameValues_Manager.ReturnLevelBounds().x;
            changeDirection = true;
        }

        if(tempCalculate.z >= gameValues_Manager.ReturnLevelBounds().z)//Limit z Positive
        {
            tempCalculate.z = gameValues_Manager.ReturnLevelBounds().z;
            changeDirection = true;
        }

        if(tempCalculate.z <= -gameValues_Manager.ReturnLevelBounds().z)//Limit z Negative
        {
            tempCalculate.z = -gameValues_Manager.ReturnLevelBounds().z;
            changeDirection = true;
        }

        //Change direction
        if(changeDirection)
        {
            RandomDirection();
        }
        #endregion
        
        //Move Direction
        thisTransform.position = tempCalculate;

        //Rotation
        thisMesh.Rotate(new Vector3(0,rotationSpeed * rotationDirection, 0) * Time.deltaTime, Space.World);

        //Change Direction with time
        timeCounter += Time.deltaTime;
        if(timeCounter > timeChange)
        {
            RandomDirection();
        }
    }

    //Set Rotation of Shape
    void SetRotation()
    {
        rotationSpeed = Random.Range(rotationMinSpeed, rotationMaxSpeed);
        if(Random.value < 0.5f)
        {
            rotationDirection *= -1f;
        }

    }

    //Change Movement Direction
    void RandomDirection()
    {
        timeCounter = 0f;
        timeChange = Random.Range(minTimechange, maxtimeChange);
        moveDirection = new Vector3(Random.Range(-1f, 1f), 0, Random.Range(-1f, 1f));
    }

    //Direction of movement when collide with shape
    public void MoveAwayFromShape(Vector3 direction)
    {
        //Calculate force
        float force = Random.Range(minForce, maxForce);

        //Move Direction
        moveDirection = direction.normalized * force;
    }

    //Boost jump when colliding
    public void BoostSpeed(float tempBoost)
    {
        StartCoroutine(BoostSpeed_CR(tempBoost));
    }

    IEnumerator BoostSpeed_CR(float tempBoost)
    {
        float time = 0;
        float duration = 0.5f;

        // Each step waits 0.1 s (delay) and adds that much, so the decay takes 5 steps, 0.5 s.
        while(time < 1)
        {
            time += 0.1f / duration;
            boost = Mathf.Lerp(tempBoost, startBoost, time);
            yield return delay;
        }
    }
}
