/*
 * Tracks local hit points for a shape. SetGameValues picks max health, experience reward and
 * particle color from the shape kind. TakeDamage subtracts damage and redraws healthBar as health
 * over maxHealth. At zero or below it calls RespawnLogic, which deactivates the object, hands it
 * to shapes_Manager.SetShape and restores full health. Trigger contacts only reveal the bar;
 * damage arrives only through TakeDamage.
 */
using UnityEngine;

public class ShapeTakeDamage : MonoBehaviour
{
    //Script References
    private Shapes_Manager shapes_Manager;
    private Particles_Manager particles_Manager;

    //Components
    private GameObject thisGO;
    private Transform thisTransform;

    [Header("Values")]
    //Shape Values
    public Shapes shape;
    //Health Values
    public GameObject healthCanvas;
    public Transform healthBar;
    /// <summary>
    /// Set by SetGameValues per kind: 10 for Cube, 20 for Pyramid, 100 for IcoSphere.
    /// </summary>
    private int maxHealth;
    private int health;
    /// <summary>
    /// Experience returned by the killing hit: 10, 25 or 150 by kind.
    /// </summary>
    private int exp;
    //Particle Color
    private Color32 particleColor;

    public SpriteRenderer shapeRenderer;

	// Use this for initialization
	void Awake ()
    {
        shapes_Manager = GameObject.FindWithTag("Shapes_Manager").GetComponent<Shapes_Manager>();
        particles_Manager = GameObject.FindWithTag("Particles_Manager").GetComponent<Particles_Manager>();

        thisGO = gameObject;
        thisTransform = transform;
        healthCanvas.SetActive(false);
        SetGameValues();
    }

    //Check If player bullet hit a shape
    void OnTriggerEnter(Collider other)
    {
        // Any of these five tags reveals the bar, but no damage is taken here.
        if(other.tag.Equals("Bullet") || other.tag.Equals("Player") || other.tag.Equals("Enemy") || other.tag.Equals("MobTriangle") || other.tag.Equals("MobSquare"))
        {
           if(!healthCanvas.activeInHierarchy && shapeRenderer.isVisible)
           {
               healthCanvas.SetActive(true);
           }   
        }
    }

    //Takes shape health
    public float TakeDamage(float damage)
    {
        //Damage received
        health -= (int)damage;

        //Health bar
        Vector3 healthScale = healthBar.localScale;
        // Float division gives the bar width. Damage was truncated to int above, so 7.9 damage to
        // a 20-point Pyramid leaves 13 and a width of 0.65.
        float healthValue = (float)health/ (float)maxHealth;
        healthBar.localScale = new Vector3(healthValue, healthScale.y, healthScale.z);

        //Respawn when destroyed
        if (health <= 0)
        {
            // Respawn refills health before the reward is returned.
            RespawnLogic();
            return exp;
        }

        // Non-lethal hits return no experience.
        return 0f;
    }

    //Sets gameValues as the respective shape
    void SetGameValues()
    {
        //Set Values
        if (shape == Shapes.Cube)
        {
            maxHealth = 10;
            health = 10;
            exp = 10;

            particleColor = new Color32(255,255,0,255);

            // Health equals max here, so the bar returns to full width, which is how it resets
            // after a respawn.
            Vector3 healthScale = healthBar.localScale;
            float healthValue = (float)health/ (float)maxHealth;
            healthBar.localScale = new Vector3(healthValue, healthScale.y, healthScale.z);
        }

        else if (shape == Shapes.Pyramid)
        {
            maxHealth = 20;
            health = 20;
            exp = 25;


            particleColor = new Color32(255,0,0,255);

            Vector3 healthScale = healthBar.localScale;
            float healthValue = (float)health/ (float)maxHealth;
            healthBar.localScale = new Vector3(healthValue, healthScale.y, healthScale.z);
        }

        else if (shape == Shapes.IcoSphere)
        {
            maxHealth = 100;
            health = 100;
            exp = 150;

            particleColor = new Color32(255,0,255,255);

            Vector3 healthScale = healthBar.localScale;
            float healthValue = (float)health/ (float)maxHealth;
            healthBar.localScale = new Vector3(healthValue, healthScale.y, healthScale.z);
        }
    }

    //Respawn Logic
    void RespawnLogic()
    {
        //Particles
        if(shapeRenderer.isVisible)
        {
            particles_Manager.PlayShapeParticle(thisTransform.position, particleColor);
        }

        // The canvas is switched off so a respawned shape starts without a visible bar.
        thisGO.SetActive(false);
        healthCanvas.SetActive(false);

        //Set Position
        shapes_Manager.SetShape(thisGO);
        // Runs after SetShape so the next life starts at full health.
        SetGameValues();
    }

    //Check if current shape is full
    public bool IsFull()
    {
        bool state = false;

        // ShapeEnabler reads this to decide whether to show the bar when the shape comes back into
        // view.
        if(maxHealth == health)
        {
            state = true;
        }

        return state;
    }


}
