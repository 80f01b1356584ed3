using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds the offline enemy pool once in Awake, then puts each enemy at a random place away from
/// the player.
/// </summary>
public class AIEnemies_Manager : MonoBehaviour
{
    [Header("References")]
    public GameController gameController;
    public GameValues_Manager gameValues_Manager;
    public PlayerPrefs_Players playerPrefs_Players;

    [Header("Enemies")]
    //Enemy Prefab
    public GameObject Enemy;
    //Enemy Total Number
    public int enemyNumber;
    public Dictionary<string, AIMovement> EnemiesAI = new Dictionary<string, AIMovement>();

    [Header("Values")]
    //Gets the minimum distance between Enemy and Player when spawnning
    public float minSpawnEnemyDistance;
    //Possibility Value to spawn an enemy without players Bodies
    [Range(0, 1)] public float possibilityBodies;
    //Enemies Color
    public Color32[] EnemiesColor;

    void Awake()
    {
        InstantiateEnemies() ;
        SpawnEnemies();
    }

    //Instantiate Enemies
    void InstantiateEnemies()
    {
        //This gameObject makes it easier to travel between GameObjects in Hierarchy
        GameObject Parent = new GameObject("Enemies Parent");

        //Get all enemies size
        gameController.Enemies = new Transform[enemyNumber];

        // Each name "Enemy_i" is a key in EnemiesAI, so names must stay unique or Add throws.
        for (int i = 0; i < enemyNumber; i++)
        {
            //Instantiate Enemy
            GameObject tempEnemy= Instantiate(Enemy, new Vector3(0,100,0), Quaternion.identity);
            tempEnemy.name = "Enemy_" + i;
            tempEnemy.transform.SetParent(Parent.transform);

            // Enemies stay inactive until SetEnemy finds a free spot for them.
            tempEnemy.SetActive(false);

            gameController.Enemies[i] = tempEnemy.transform;
            
            EnemiesAI.Add(gameController.Enemies[i].name, gameController.Enemies[i].GetComponent<AIMovement>());
        }
    }

    void SpawnEnemies()
    {
        for (int i = 0; i < enemyNumber; i++)
        {
            //Set Enemy Position
            SetEnemy(gameController.Enemies[i].GetComponent<AIMovement>());

            string tempBody = "Default";

            //Ensures that there is a possibility of have some enemies bodies
            if(Random.value < possibilityBodies)
            {
                tempBody = EnemyAvailableBodies(); //Selects the enemy body
            }

            //Set color if body is default
            if(tempBody == "Default")
            {
                //Define Enemy Color
                Color32 enemyColor = EnemiesColor[Random.Range(0, EnemiesColor.Length)];

                // Here tempBody is "Default", so this colors the default sprite.
                gameController.Enemies[i].Find("Mesh").Find("Bodies").Find(tempBody).GetComponent<SpriteRenderer>().color = enemyColor;
            }

            //Set body
            else
            {
                gameController.Enemies[i].Find("Mesh").Find("Bodies").Find("Default").gameObject.SetActive(false);
                gameController.Enemies[i].Find("Mesh").Find("Bodies").Find(tempBody).gameObject.SetActive(true);
            }

            //Set Enemy Rotation Type
            gameController.Enemies[i].GetComponent<AllReferencesManager>().SetRotationType(playerPrefs_Players.ReturnRotateType(tempBody), gameController.Enemies[i].Find("Mesh").Find("Bodies").Find(tempBody));
        }
    }

    //Spawns Enemie Randomly in the world
    //After 100 tries the last position is taken, so a full level cannot overflow the stack
    public void SetEnemy(AIMovement enemyAI, int tries = 0)
    {
        //Set Enemy position
        float newXPosition = Random.Range(-gameValues_Manager.ReturnLevelBounds().x, gameValues_Manager.ReturnLevelBounds().x);
        float newZPosition = Random.Range(-gameValues_Manager.ReturnLevelBounds().z, gameValues_Manager.ReturnLevelBounds().z);
        enemyAI.transform.position = new Vector3(newXPosition, gameValues_Manager.heightSpawn, newZPosition);

        //Set distance between Player and Enemy
        float distancePlayer = 100f;
        // With no player the distance stays 100, so only the box test decides.
        if(gameController.player != null)
        {
            distancePlayer = Mathf.Abs(Vector3.Distance(enemyAI.transform.position, gameController.player.position)); 
        }

        //Check if enemy will be colliding with shape, then find a new position
        if((Physics.CheckBox(enemyAI.transform.position, Vector3.one *5f, Quaternion.identity, gameValues_Manager.spawnMask,QueryTriggerInteraction.Collide) || distancePlayer < minSpawnEnemyDistance) && tries < 100)
        {
            SetEnemy(enemyAI, tries + 1); 
        } 

        //Activate Enemy
        else
        {
            enemyAI.gameObject.SetActive(true);
            enemyAI.InitializeValues();
        }

    }

    //Gets Available Bodies from the Players
    string EnemyAvailableBodies()
    {
        string[] AllPlayers = playerPrefs_Players.ReturnAllPlayers();
        // Needs at least one player entry, or Random.Range(0, 0) returns 0 and the index is out of
        // range.
        return AllPlayers[Random.Range(0, AllPlayers.Length)];
    }
}
