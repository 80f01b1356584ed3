/*
 * Builds the playing field and hands out spawn positions and bot names. Awake scales the floor,
 * derives the spawn bounds from its renderer and places four walls just outside its edges;
 * ReturnLevelBounds then serves those bounds to other spawners. SetPlayer tries one random spawn
 * and reports whether it was free, and GetName draws names from a pool shared by every instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameValues_Manager : MonoBehaviour {

    /// <summary>
    /// Static, so every instance and every scene load shares and changes the same pool through
    /// GetName.
    /// </summary>
    public static List<string> Names = new List<string>()
    {
        "Johny Hou", "Fonat",   "Hi",   "Come And Get Me",  "Ha Ha Ha", "Jeny 2000",    "Power Gun",    "Soldier Pro",  "Pro Guns", "Andy", "Tony Ty",  "NoN33d",   "Diamond Power",    "How Oh",   "Boom Boom",    "Ja Ja Ja",
        "Hello!!!", "What", "Lucky Boy",    "Bolt", "Counter",  "Apiko",    "Herta",    "Lambodi",  "MbaM", "Ch1cken",  "Smart",    "Sm4arto",  "You Lose I Win",   "Booom",    "James",    "Hooba",    "PRO",
        "Team = Spin",  "Dark Power",  "asd",  "Dafuq",    "GOD",  "team bro", "lalalal",  "Little Bee",    "Tank",  "qwesdfui", "no ks!",   "trump",    "obama",    "putin",    "USA",  "Jack", "Luci",
        "Go Go",    "Montana2000",  "Bemba",    "Liong5k",  "Jou",  "Jo Jo",    "Mouaaa",   "123456",   "Fish", "Blue", "chios",    "go or dont go",    "Boom Boom",    "I am super",   "Bat",  "Greek Power",
        "Snow", "Black",    "Sun",  "Solar Sytem ", "2017", "Loading",  "Fast Guns",    "IP",   "Geni 1986",    "Java", "home alone",   "Gr8",  "Sniperrrr",    "Super girl",   "Im the top",   "Dark power",   "Extreme",
        "Biker",    "gamer",    "newbie",   "dont kill me please",  "overloard!!",  "YOLO", "zero time",    "plzzzzz",  "BRAZIL",   "br",   "afk",  "dont know"
    };

    [Header("Values")]
	public Transform floor;
	public GameObject wall;

	public float floorSize;
    public float heightSpawn;

	public LayerMask spawnMask;

	private Vector3 Bounds;
	private Vector3 SpawnBounds;

	private Vector3 LevelSize;

	private float offset = 1f;

	public PlayerMovement playerMovement { get; set; }

	void Awake ()
	{
		SetLevelBounds ();
	}

	public bool SetPlayer (GameObject player)
	{
		playerMovement = player.GetComponent<PlayerMovement> ();

		bool spawned = false;

		float randomX = Random.Range (-ReturnLevelBounds().x, ReturnLevelBounds().x); 
        float randomZ = Random.Range(-ReturnLevelBounds().z, ReturnLevelBounds().z);
		
		player.transform.position = new Vector3 (randomX, heightSpawn, randomZ);

		// A free spot needs a clear 10x10x10 box on spawnMask; on false the player is still moved,
		// and the caller decides whether to try again.
		if (Physics.CheckBox (player.transform.position, Vector3.one*5, Quaternion.identity, spawnMask, QueryTriggerInteraction.Collide)) {
			spawned = false;
		} else {
			spawned = true;
		}

		return spawned;
	}

	public Vector3 ReturnLevelBounds ()
	{
		return SpawnBounds;
	}

	private void SetLevelBounds ()
	{
		float wallSize = 4f;

		floor.localScale = new Vector3 (floorSize, floorSize, 1);

		MeshRenderer floorRenderer = floor.GetComponent<MeshRenderer> ();

		// extents is half the floor's world size, so the floor must be scaled first for the bounds
		// to match it.
		Bounds = floorRenderer.bounds.extents;

		// Shrinks only X and Z by offset, e.g. extents (20, y, 20) give SpawnBounds (19, y, 19),
		// keeping spawns off the edge.
		SpawnBounds = Bounds - new Vector3 (offset, 0, offset);

		LevelSize = new Vector3 (floorSize, 0, floorSize);

		//WALLS

		//Left
		var LeftWall = Instantiate (wall);
		LeftWall.name = "Left Wall";
		LeftWall.transform.SetParent (floor.transform.parent);
		// Side walls run the full depth plus wallSize, so they reach past the top and bottom walls
		// and close the corners.
		LeftWall.transform.localScale = new Vector3 (2, 0.01f, LevelSize.z + wallSize);
		// A wall 2 wide is centred one unit beyond the edge, e.g. Bounds.x 20 puts it at -21, so
		// its inner face lies on the floor edge.
		LeftWall.transform.position = new Vector3 (-Bounds.x - (LeftWall.transform.localScale.x / 2), -0.5f, 0);
		LeftWall.transform.FindChild ("Quad_Left").gameObject.SetActive (true);

		//Right
		var RightWall = Instantiate (wall);
		RightWall.name = "Right Wall";
		RightWall.transform.SetParent (floor.transform.parent);
		RightWall.transform.localScale = new Vector3 (2, 0.01f, LevelSize.z + wallSize);
		RightWall.transform.position = new Vector3 (Bounds.x + (RightWall.transform.localScale.x / 2), -0.5f, 0);
		RightWall.transform.FindChild ("Quad_Right").gameObject.SetActive (true);

		//Top
		var TopWall = Instantiate (wall);
		TopWall.name = "Top Wall";
		TopWall.transform.SetParent (floor.transform.parent);
		TopWall.transform.localScale = new Vector3 (LevelSize.x, 0.01f, 2);
		TopWall.transform.position = new Vector3 (0f, -0.5f, Bounds.z + (TopWall.transform.localScale.z / 2));
		TopWall.transform.FindChild ("Quad_Top").gameObject.SetActive (true);

		//Bottom
		var BottomWall = Instantiate (wall);
		BottomWall.name = "Bottom Wall";
		BottomWall.transform.SetParent (floor.transform.parent);
		BottomWall.transform.localScale = new Vector3 (LevelSize.x, 0.01f, 2);
		BottomWall.transform.position = new Vector3 (0f, -0.5f, -Bounds.z - (BottomWall.transform.localScale.z / 2));
		BottomWall.transform.FindChild ("Quad_Bottom").gameObject.SetActive (true);

	}

	public string GetName (string previousName)
	{
		if (previousName != null)
			Names.Add (previousName);

		string randomName = Names [Random.Range (0, Names.Count)];

		// Removing the drawn name keeps two callers from holding it at once; Remove takes only the
		// first match.
		Names.Remove (randomName);

		return randomName;
	}
}
