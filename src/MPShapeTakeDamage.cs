/*
 * Displays the state of a shape whose health and position are supplied from outside.
 * SetPercentHealth stores a fraction from 0 to 1, and TakeDamage draws it as healthBar's X scale.
 * SetPosition and InitSetPosition move the shape to serverShape's x and z while keeping its
 * height. No damage is computed here, so callers must set the percent before TakeDamage for the
 * bar to change. Sound and particles play only while shapeRenderer is visible.
 */
using UnityEngine;

public class MPShapeTakeDamage : MonoBehaviour
{
    
    //Script References
    private Audio_Manager audio_Manager;
    private Particles_Manager particles_Manager;

    //Components
    private Transform thisTransform;

    [Header("Values")]
    //Shape Values
    public Shapes shape;
    //Health Values
    public GameObject healthCanvas;
    public Transform healthBar;    
    /// <summary>
    /// Fraction of full health, where 1 means full. IsFull compares against exactly 1, and
    /// MPShapeEnabler uses it to decide whether to reshow the bar.
    /// </summary>
    private float healthPercent = 1f;
    //Particle Color
    private Color32 particleColor;

    /// <summary>
    /// Must be assigned before SetPosition or InitSetPosition, which read its positionValues.
    /// </summary>
    public ServerShape serverShape {get; set;}
    public SpriteRenderer shapeRenderer;

	// Use this for initialization
	void Awake ()
    {
        audio_Manager = GameObject.FindWithTag("Audio_Manager").GetComponent<Audio_Manager>();
        particles_Manager = GameObject.FindWithTag("Particles_Manager").GetComponent<Particles_Manager>();
        thisTransform = transform;
        SetHealthCanvas(false);
        SetGameValues();
        ResetHealthBar();
    }

    //Sets gameValues as the respective shape
    void SetGameValues()
    {
        if (shape == Shapes.Cube)
        {
            particleColor = new Color32(255,255,0,255);
        }

        else if (shape == Shapes.Pyramid)
        {
            particleColor = new Color32(255,0,0,255);
        }

        else if (shape == Shapes.IcoSphere)
        {
            particleColor = new Color32(255,0,255,255);
        }
    }

    //Reset Health Bar 
    void ResetHealthBar()
    {
        //Health
        Vector3 healthScale = healthBar.localScale;
        // Restores full width (X scale 1) while keeping the bar's Y and Z.
        healthBar.localScale = new Vector3(1f, healthScale.y, healthScale.z);
    }

    //Plays Audio --> Shape
    void PlayAudio()
    {
        if (shapeRenderer.isVisible)
        {
            audio_Manager.Shape();
        }
    }

    //Play Particle --> Shape
    void PlayParticle()
    {
        if (shapeRenderer.isVisible)
        {
            //Play particle
            particles_Manager.PlayShapeParticle(thisTransform.position, particleColor);
        }
    }

    //Enable/Disable Health Canvas
    public void SetHealthCanvas(bool state)
    {
        healthCanvas.SetActive(state);
    }

    //Check if current shape health is full
    public bool IsFull()
    {
        bool state = false;

        if(healthPercent == 1)
        {
            state = true;
        }

        return state;
    }

    //Sets Percent Value Health
    public void SetPercentHealth(float percent)
    {
        // Only stores the value. For example, SetPercentHealth(0.4f) followed by TakeDamage()
        // redraws the bar at 40% width.
        healthPercent = percent;
    }

    //Updates HealthBar when gets hit
    public void TakeDamage()
    {
        // The bar appears on a hit only while the shape is on screen. Off-screen hits resize it
        // without showing it.
        if(!healthCanvas.activeInHierarchy && shapeRenderer.isVisible)
        {
            SetHealthCanvas(true);
        }

        //Health
        Vector3 healthScale = healthBar.localScale;
        healthBar.localScale = new Vector3(healthPercent, healthScale.y, healthScale.z);
    }

    //Respawn Logic
    public void SetPosition()
    {
        healthPercent = 1f;
        SetHealthCanvas(false);
        // Sound and particles play before the move, so they appear at the old position.
        PlayAudio();
        PlayParticle();
        ResetHealthBar();

        // Height is kept; only X and Z come from serverShape.
        float tempY = thisTransform.position.y;
        thisTransform.position = new Vector3(serverShape.positionValues.xPos, tempY, serverShape.positionValues.zPos);
    }

    //Sets shape position
    public void InitSetPosition()
    {
        // Same reset as SetPosition, but without sound or particles.
        healthPercent = 1f;
        SetHealthCanvas(false);
        ResetHealthBar();

        float tempY = thisTransform.position.y;
        thisTransform.position = new Vector3(serverShape.positionValues.xPos, tempY, serverShape.positionValues.zPos);
    }

}
