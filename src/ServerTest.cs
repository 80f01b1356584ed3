/*
 * Keeps diamond and shape state for single-player test matches. With TestMode on, Awake keeps the
 * object across scene loads and builds 20 random spawn points, then gives 3 to diamonds and 10 to
 * shapes. Points move between an available list and a taken list, so no two objects share one and
 * 7 stay free for relocation. InitPositions must run first, since the diamond and shape setups
 * draw from the available list. With TestMode off the arrays stay null and the public methods
 * cannot be used.
 */
using UnityEngine;
using System.Collections.Generic;

public class ServerTest : MonoBehaviour {

	// Has to be only for singlePlayer, Multi has his own server test.

	public bool TestMode; // While TestMode is true, the match is running with test log in information

	ServerDiamond[] ServerDiamonds;
	ServerShape[] ServerShapes;

	float distance = 3f; // Distance Between Positions
	float floorBoundary = 19f; // This is based on the floor size * 2 paying attention to the borders.

	int positionsNumber = 20;
	int diamondsNumber = 3;
	int shapesNumber = 10;

	List<Positions> AvailablePositions = new List<Positions>();
	List<Positions> NotAvailablePositions = new List<Positions>();

	float possibilityCube = 0.6f;
	float possibilityPyramid = 0.25f;
	float possibilityIcoSphere = 0.15f;

	void Awake () 
	{
		if (TestMode) {
			DontDestroyOnLoad (gameObject);
			InitPositions ();
			InitDiamondsValues ();
			InitShapesValues ();
		}
	}

	void InitPositions()
	{
		for (int i = 0; i < positionsNumber; i++) {
			SetPositionValues (i);
		}
	}

	void SetPositionValues(int ID)
	{
		float posX = Random.Range (-floorBoundary, floorBoundary);
		float posZ = Random.Range (-floorBoundary, floorBoundary);

		bool PosEnter = true;
		PosEnter = CheckEnterPosition (posX, posZ);
	
		if (PosEnter == true) { // PosEnter is true if the Position Enters in the distance.
			Positions pos = new Positions ();
			pos.ID = ID;
			pos.xPos = posX;
			pos.zPos = posZ;
			AvailablePositions.Add (pos);
		} else {
			// Retrying with the same ID keeps the IDs 0 to 19 consecutive, and each kept point is
			// at least distance from every earlier one.
			SetPositionValues (ID); // Repeat the Function Recursively till accepting the position enter in the list
		}
	}

	bool CheckEnterPosition(float posX, float posZ)
	{
		bool PosEnter = true;

		for (int i = 0, j = AvailablePositions.Count; i < j; i++) {
			float xOffset = posX - AvailablePositions [i].xPos;
			float zOffset = posZ - AvailablePositions [i].zPos;
			// Squared distances avoid a square root: offsets (2, 2) give 8 < 9 and are rejected,
			// while (3, 0) gives 9 and is kept, so points exactly 3 apart are allowed.
			if ((xOffset * xOffset) + (zOffset * zOffset) < (distance * distance)) {
				PosEnter = false;
				break;
			} 
		}

		return PosEnter;
	}

	Positions RandomPosition()
	{
		// With no free points left, Random.Range(0, 0) gives 0 and indexing the empty list throws.
		int indexPos = Random.Range (0, AvailablePositions.Count);
		Positions pos = AvailablePositions [indexPos];
		AvailablePositions.RemoveAt(indexPos);
		NotAvailablePositions.Add (pos);
		return pos;
	}

	Positions ExchangePosition(int ID)
	{
		Positions posAdd = null;
		Positions posRem = null;

		// The new point is taken before the old one is released, so an object never gets its own
		// point back. The ID passed in is a position ID, not a diamond or shape ID.
		int indexPos = Random.Range (0, AvailablePositions.Count);
		posAdd = AvailablePositions [indexPos];
		AvailablePositions.RemoveAt (indexPos);
		// If no taken point has that ID, nothing is released, but the new point is still taken.
		for (int i = 0, j = NotAvailablePositions.Count; i < j; i++) {
			if (NotAvailablePositions [i].ID == ID) {
				posRem = NotAvailablePositions [i];
				NotAvailablePositions.RemoveAt (i);
				AvailablePositions.Add (posRem);
				break;
			}
		}

		NotAvailablePositions.Add (posAdd);

		print ("A " + AvailablePositions.Count);
		print ("NA " + NotAvailablePositions.Count);
	

		return posAdd;
	}

	// Diamond

	void InitDiamondsValues()
	{
		ServerDiamonds = new ServerDiamond[diamondsNumber];

		for (int i = 0, j = ServerDiamonds.Length; i < j; i++) {
			ServerDiamond newDiamond = new ServerDiamond ();
			newDiamond.ID = i;
			newDiamond.positionValues = RandomPosition ();

			ServerDiamonds [i] = newDiamond;
		}
	}

	public void ExchangeDiamondPosition(int ID)
	{
		for (int i = 0, j = ServerDiamonds.Length; i < j; i++) {
			if (ServerDiamonds [i].ID == ID) {
				ServerDiamonds [i].positionValues = ExchangePosition (ServerDiamonds [i].positionValues.ID);
				break;
			}
		}
	}

	public ServerDiamond ReturnDiamondPosition(int ID)
	{
		// ID is used directly as an array index. This matches because the setup gives each object
		// its index as its ID.
		return ServerDiamonds [ID];
	}

	public ServerDiamond[] ReturnDiamonds()
	{
		return ServerDiamonds;
	}

	// Shapes

	void InitShapesValues()
	{

		ServerShapes = new ServerShape[shapesNumber];

		// The thresholds are cumulative: 0.6, 0.85 and 1.0. A roll of 0.7 is at least 0.6 and
		// below 0.85, so it becomes a Pyramid with 20 health.
		float cubeThreshold = possibilityCube;
		float pyramidThreshold = possibilityCube + possibilityPyramid;
		float icoSphereThreshold = possibilityCube + possibilityPyramid + possibilityIcoSphere;

		for (int i = 0, j = ServerShapes.Length; i < j; i++) {
			float TypeSpawn = Random.value;
			ServerShape newShape = new ServerShape ();
			newShape.ID = i;
			newShape.positionValues = RandomPosition ();

			if (TypeSpawn < cubeThreshold) {
				newShape.shapeType = Shapes.Cube;
				newShape.maxHealth = 10;
				newShape.currentHealth = 10;			
			} else if (TypeSpawn >= cubeThreshold && TypeSpawn < pyramidThreshold) {
				newShape.shapeType = Shapes.Pyramid;
				newShape.maxHealth = 20;
				newShape.currentHealth = 20;
			} else if (TypeSpawn >= pyramidThreshold && TypeSpawn < icoSphereThreshold) {
				newShape.shapeType = Shapes.IcoSphere;
				newShape.maxHealth = 100;
				newShape.currentHealth = 100;
			}

			ServerShapes [i] = newShape;
		}
	}

	public void TakeDamageShape(int ID, float damage)
	{
		for (int i = 0, j = ServerShapes.Length; i < j; i++) {
			if (ServerShapes [i].ID == ID) {
				// A shape respawns when its health reaches 0 or less. A Pyramid at 20 hit for 15
				// drops to 5, and a further hit of 5 restores it to 20 at a new point.
				ServerShapes [i].currentHealth -= damage;
				if (ServerShapes [i].currentHealth <= 0) {
					ServerShapes [i].currentHealth = ServerShapes [i].maxHealth;
					ServerShapes [i].positionValues = ExchangePosition (ServerShapes [i].positionValues.ID);
				}
				break;
			}
		}
	}

	void ExchangeShapePosition (int ID)// Private because I don't have to use it explicit. it is used in this class
	{
		for (int i = 0, j = ServerShapes.Length; i < j; i++) {
			if (ServerShapes [i].ID == ID) {
				ServerShapes [i].positionValues = ExchangePosition (ServerShapes [i].positionValues.ID);
				break;
			}
		}
	}

	public ServerShape ReturnShapePosition (int ID)
	{
		return ServerShapes [ID];
	}

	public float ReturnPercent(int ID){
		// Health as a fraction of max, e.g. 5 of 20 gives 0.25.
		return ServerShapes [ID].currentHealth / ServerShapes [ID].maxHealth;
	}

	public ServerShape[] ReturnShapes()
	{
		return ServerShapes;
	}



		
}

public class ServerDiamond
{
	public int ID;
	public Positions positionValues;
}

public class ServerShape
{
	public int ID;
	public Positions positionValues;
	public Shapes shapeType;

	public float maxHealth;
	public float currentHealth;
}

public class Positions
{
	public int ID;
	public float xPos;
	public float zPos;

	public Vector3 GetPosition()
	{
		// Height is always 0; only x and z are kept.
		return new Vector3 (xPos, 0, zPos);
	}

}
