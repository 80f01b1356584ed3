/*
 * Spins a diamond about its vertical axis at a random speed and direction, picked each time the
 * component is enabled. It also moves the diamond in the horizontal plane to the coordinates held
 * by serverDiamond and keeps its height. SetPosition plays a sound and a particle effect at the
 * old spot first, but only when the sprite is visible. InitSetPosition moves it without either
 * effect. serverDiamond must be assigned before either move method runs.
 */
using UnityEngine;
using DG.Tweening;

public class MPDiamondLogic : MonoBehaviour 
{
    //Components
    private Audio_Manager audio_Manager;
    private Particles_Manager particles_Manager;
    private Transform thisTransform;
    private Rigidbody thisRB;

    //Rotation
    [Header ("Values")]
    public SpriteRenderer diamondRenderer;
    private float rotationSpeed;
    private float rotationDirection = 1f;
    private float rotationMinSpeed = 40f;
    private float rotationMaxSpeed = 80f;
    public ServerDiamond serverDiamond { get; set; }

    void Awake()
    {
        audio_Manager = GameObject.FindWithTag("Audio_Manager").GetComponent<Audio_Manager>();
        particles_Manager = GameObject.FindWithTag("Particles_Manager").GetComponent<Particles_Manager>();
        thisTransform = transform;

        thisRB = GetComponent<Rigidbody>();
        // Kinematic, so physics never moves the diamond; its position changes only through the two
        // position methods.
        thisRB.isKinematic = true;
    }

    void OnEnable()
    {
        SetRotation();
    }

    void Update()
    {
        thisTransform.Rotate(new Vector3(0, rotationSpeed * rotationDirection, 0) * Time.deltaTime);
    }

    void SetRotation()
    {
        rotationSpeed = Random.Range(rotationMinSpeed, rotationMaxSpeed);

        if(Random.value < 0.5f)
        {
            // The sign flips from its last value rather than being set, with a 50% chance on each
            // enable.
            rotationDirection *= -1;
        }
    }

    void PlayAudio()
    {
        if(diamondRenderer.isVisible)
        {
            audio_Manager.Consumable();
        }
    }

    void PlayParticle()
    {
        if(diamondRenderer.isVisible)
        {
            particles_Manager.PlayDiamondParticle(thisTransform.position);
        }
    }

    public void SetPosition()
    {
        PlayAudio();
        PlayParticle();

        float y = thisTransform.position.y;
        thisTransform.position = new Vector3(serverDiamond.positionValues.xPos, y, serverDiamond.positionValues.zPos);
    }

    public void InitSetPosition()
    {
        float y = thisTransform.position.y;
        thisTransform.position = new Vector3(serverDiamond.positionValues.xPos, y, serverDiamond.positionValues.zPos);
    }
}
