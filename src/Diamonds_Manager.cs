/*
 * Spawns the collectible diamonds: in single-player a fixed number are created and scattered at
 * random free spots inside the level, and in the multiplayer scene one diamond is built per server
 * record. Placement reads the spawn bounds and spawn mask from GameValues_Manager, so that manager
 * must have set its bounds before InitDiamonds runs. Multiplayer diamonds are kept in
 * MPDiamondsLogic, keyed by their server ID.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Diamonds_Manager : MonoBehaviour {

	private bool isMulti;

	private GameValues_Manager gameValues_Manager;

	[Header ("Values")]
	public GameObject Diamond;
	public GameObject MPDiamond;

	public int startDiamond;

	private GameObject DiamondsParent;

	public Dictionary<string, MPDiamondLogic> MPDiamondsLogic = new Dictionary<string, MPDiamondLogic> ();

	void Awake ()
	{
		// Created first, so that both single-player placement and MPInitDiamonds have a parent for
		// every diamond they spawn.
		DiamondsParent = new GameObject ("Diamonds Parent");

		isMulti = SceneManager.GetActiveScene ().name.Equals ("MultiplayerScene");

		gameValues_Manager = GameObject.FindWithTag ("GameValues_Manager").GetComponent<GameValues_Manager> ();

		// In the multiplayer scene nothing is pre-spawned here; diamonds arrive one at a time
		// through MPInitDiamonds.
		if (!isMulti) {
			InitDiamonds ();
		}
	}

	private void InitDiamonds ()
	{
		// All startDiamond copies are created inactive before any is placed, and each becomes
		// active only once SetDiamond settles its position.
		GameObject[] diamonds = new GameObject[startDiamond];

		for (int i = 0; i < startDiamond; i++) {
			
			GameObject diamond = Instantiate (Diamond);
			diamond.name = "Diamond_" + i;
			diamond.transform.SetParent (DiamondsParent.transform);
			diamond.SetActive (false);

			diamonds [i] = diamond;

		}

		for (int i = 0; i < startDiamond; i++) {
			SetDiamond (diamonds [i]);
		}
	}

	public void SetDiamond (GameObject diamond, int tries = 0)
	{

		// X and Z are drawn uniformly inside SpawnBounds, e.g. bounds of (19, y, 19) give a spot
		// in [-19, 19] on each axis; Y is kept from the prefab.
		float randomX = Random.Range (-gameValues_Manager.ReturnLevelBounds ().x, gameValues_Manager.ReturnLevelBounds ().x); 
		float currentY = diamond.transform.position.y;
		float randomZ = Random.Range (-gameValues_Manager.ReturnLevelBounds ().z, gameValues_Manager.ReturnLevelBounds ().z); 

		diamond.transform.position = new Vector3 (randomX, currentY, randomZ);

		// Retries recursively until a 6x6x6 box is free of spawnMask colliders; after 100 tries the
		// last position is taken, so a field with no free spot cannot overflow the stack.
		if (Physics.CheckBox (diamond.transform.position, Vector3.one * 3, Quaternion.identity, gameValues_Manager.spawnMask, QueryTriggerInteraction.Collide) && tries < 100) {
			SetDiamond (diamond, tries + 1);
		} else
			diamond.SetActive (true);
	}

	public void MPInitDiamonds (ServerDiamond serverDiamond)
	{
		GameObject diamond = Instantiate (MPDiamond);
		diamond.name = serverDiamond.ID + "";
		diamond.transform.SetParent (DiamondsParent.transform);

		// The GameObject name is the server ID and doubles as the dictionary key, so a second
		// diamond with the same ID makes Add throw.
		MPDiamondsLogic.Add (diamond.name, diamond.GetComponent <MPDiamondLogic> ());

		MPDiamondsLogic [diamond.name].serverDiamond = serverDiamond;

		// The server record is stored on the component before InitSetPosition is called on it.
		MPDiamondsLogic [diamond.name].InitSetPosition ();

	}

}
