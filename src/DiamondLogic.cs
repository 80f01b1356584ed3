/*
 * Drives a wandering collectible on the XZ plane. Each frame it steps toward moveDirection, clamps
 * to the level bounds from gameValues_Manager and spins about world Y. It picks a new random
 * heading when it hits a bound or when its random timer runs out. Trigger contacts push it away
 * from shapes, diamonds and enemies. Touching the player counts a consumable and hands the object
 * to diamonds_Manager. DiamondEnabler turns this component on and off with visibility, so OnEnable
 * rerolls spin and heading each time the diamond comes into view.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DiamondLogic : MonoBehaviour
{  
    //Script References
    private GameValues_Manager gameValues_Manager;
    private GameUi_Manager gameUi_Manager;

    private Shapes_Manager shapes_Manager;
    private Diamonds_Manager diamonds_Manager;    
    private Particles_Manager particles_Manager;
    private Audio_Manager audio_Manager;

    //Components
    private GameObject thisGO;
    private Transform thisTransform;
    private Rigidbody thisRB;

    //Values Movemnt
    private Vector3 moveDirection;
    /// <summary>
    /// Base units per second. Because moveDirection is not normalized, the real speed varies:
    /// (1,0,1) moves about 1.41 units/s at boost 1.
    /// </summary>
    private float speed = 1f;
    /// <summary>
    /// Speed multiplier written by BoostSpeed_CR. It eases back to startBoost after each boost.
    /// </summary>
    private float boost;
    private float startBoost = 1f;


    //Values Rotation Shape
    private float rotationSpeed;
    /// <summary>
    /// Sign of the spin. SetRotation flips it rather than setting it.
    /// </summary>
    private float rotationDirection = 1f;
    private float rotationMinSpeed = 40f;
    private float rotationMaxSpeed = 80f;

    //Values Time change Direction
    private float timeCounter = 0f;
    /// <summary>
    /// Seconds before the next random heading. RandomDirection draws it from 1 to 100.
    /// </summary>
    private float timeChange = 0f;
    private float minTimechange = 1f;
    private float maxtimeChange = 100f;

    //Values Force
    private float minForce = 1f;
    private float maxForce = 2f;
    
	// Use this for initialization
	void Awake ()
    {
        //Set Script References
        gameValues_Manager = GameObject.FindWithTag("GameValues_Manager").GetComponent<GameValues_Manager>();
        gameUi_Manager = GameObject.FindWithTag("GameUi_Manager").GetComponent<GameUi_Manager>();
        shapes_Manager = GameObject.FindWithTag("Shapes_Manager").GetComponent<Shapes_Manager>();
        diamonds_Manager = GameObject.FindGameObjectWithTag("Diamonds_Manager").GetComponent<Diamonds_Manager>();
        particles_Manager = GameObject.FindWithTag("Particles_Manager").GetComponent<Particles_Manager>();
        audio_Manager = GameObject.FindWithTag("Audio_Manager").GetComponent<Audio_Manager>();

        //Set components
        thisGO = gameObject;
        thisTransform = transform;
        thisRB = GetComponent<Rigidbody>();

        // Kinematic, so movement is done by writing the transform while trigger callbacks still
        // fire.
        thisRB.isKinematic = true;

        boost = startBoost; 
    }

    /// <summary>
    /// Ignores contacts with tags other than Shape, Diamond, Enemy or Player.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        //Collides with Shapes, Diamond and Enemies it will move away
        if(other.CompareTag("Shape"))
        {
            float tempForce = Random.Range(minForce, maxForce);
            Vector3 tempDirection = (thisTransform.position - other.transform.position).normalized * tempForce;
            // Flattened so the push stays on the XZ plane.
            tempDirection.y = 0f;

            //This diamond moves away
            BoostSpeed(1f);
            MoveAwayFromShape(tempDirection);

            //Shape tells to move away
            shapes_Manager.ShapesValues[other.name].shapeLogic.MoveAwayFromShape(-tempDirection);
        }

        else if(other.CompareTag("Diamond") || other.CompareTag("Enemy"))
        {
            float tempForce = Random.Range(minForce, maxForce);
            Vector3 tempDirection = (thisTransform.position - other.transform.position).normalized * tempForce;
            tempDirection.y = 0f;

            BoostSpeed(1f);
            MoveAwayFromShape(tempDirection);
        }

        else if(other.CompareTag("Player"))
        {
            // A player contact credits one consumable. It plays the particle at the current
            // position before the object is handed to SetDiamond.
            gameUi_Manager.Consumables ++;
            particles_Manager.PlayDiamondParticle(thisTransform.position);
            diamonds_Manager.SetDiamond(thisGO);
            audio_Manager.Consumable();
        }
    }

    //Update Values
    void OnEnable()
    {
        // Runs on every enable, not only once, so each reappearance gets a fresh spin and heading.
        SetRotation();
        RandomDirection();
    }

	// Update is called once per frame
	void Update ()
    {
        // Displacement for this frame. For example, direction (0.5,0,0) at speed 1, boost 1 and
        // 0.02 s gives 0.01 units along X.
        Vector3 tempTranslate = moveDirection * Time.deltaTime * speed * boost; //Next Move
        Vector3 tempCalculate = thisTransform.position + tempTranslate; //Calculate Limits
        bool changeDirection = false;

        #region Bounds   
        //Limits Checkers, avoid diamonds spawning out of bounds
        if(tempCalculate.x >= gameValues_Manager.ReturnLevelBounds().x)//Limit x Positive
        {
            // Clamps to the edge instead of crossing it. The heading is then rerolled below, which
            // may still point outward and be clamped again next frame.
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
        thisTransform.Rotate(new Vector3(0,rotationSpeed * rotationDirection, 0) * Time.deltaTime, Space.World);

        //Change Direction with time
        timeCounter += Time.deltaTime;
        // When the random interval elapses, RandomDirection also resets timeCounter to zero.
        if(timeCounter > timeChange)
        {
            RandomDirection();
        }
    }

    //Set Rotation of Diamond
    void SetRotation()
    {
        rotationSpeed = Random.Range(rotationMinSpeed, rotationMaxSpeed);
        if(Random.value < 0.5f)
        {
            // Half the time the previous direction is inverted.
            rotationDirection *= -1f;
        }

    }

    //Change Movement Direction
    void RandomDirection()
    {
        timeCounter = 0f;
        timeChange = Random.Range(minTimechange, maxtimeChange);
        // Each axis is drawn from -1 to 1 with Y at 0. A near-zero draw leaves the diamond almost
        // still until the next change.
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

    /// <summary>
    /// Eases boost from tempBoost back to startBoost over half a second. Each frame adds
    /// deltaTime/0.5, so after 0.25 s the lerp is at 0.5 and boost is halfway.
    /// </summary>
    IEnumerator BoostSpeed_CR(float tempBoost)
    {
        float time = 0;
        float duration = 0.5f;

        while(time < 1)
        {
            time += Time.deltaTime / duration;
            boost = Mathf.Lerp(tempBoost, startBoost, time);
            yield return null;
        }
    }

}
