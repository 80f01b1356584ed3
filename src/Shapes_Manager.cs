/*
 * Creates the level's shapes: single-player scenes spawn a random mix locally, and in the
 * multiplayer scene one object is built for each shape the server describes. Awake makes three
 * parent objects, looks up GameValues_Manager and, outside "MultiplayerScene", runs
 * InitSpawnShapes. That method picks each shape's type by cumulative probability, instantiates it
 * inactive, registers its components in ShapesValues by name, and then hands every shape to
 * SetShape for placement and activation. MPInitSpawnShapes instead registers each object in
 * MPShapesTakeDamage under its server ID, and it relies on Awake having already created the
 * parents.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Holds the two components of one single-player shape; ShapesValues keys it by the spawned
/// object's name.
/// </summary>
public class ShapeValues
{
    public ShapeLogic shapeLogic;
    public ShapeTakeDamage shapeTakeDamage;
}

public class Shapes_Manager : MonoBehaviour
{
    private bool isMulti;

    private GameValues_Manager gameValues_Manager;

    [Header("Values")]
    public GameObject Cube;
    public GameObject Pyramid;
    public GameObject IcoSphere;

    public GameObject MPCube;
    public GameObject MPPyramid;
    public GameObject MPIcoSphere;

    public int startShapes;
    private GameObject[] Cubes;
    private GameObject[] Pyramids;
    private GameObject[] IcoSpheres;

    private GameObject CubesParent;
    private GameObject PyramidsParent;
    private GameObject IcoSpheresParent;

    /// <summary>
    /// Keys look like "Cube_0" or "IcoSphere_2"; each type has its own counter and prefix, so Add
    /// never meets a duplicate within one call of InitSpawnShapes.
    /// </summary>
    public Dictionary <string, ShapeValues> ShapesValues = new Dictionary<string, ShapeValues>();

    /// <summary>
    /// Keyed by the server shape ID as a string; Dictionary.Add throws if the same ID is passed in
    /// twice.
    /// </summary>
    public Dictionary<string, MPShapeTakeDamage> MPShapesTakeDamage = new Dictionary<string, MPShapeTakeDamage>();

    /// <summary>
    /// These become cumulative thresholds 0.6, 0.85 and 1.0 in InitSpawnShapes, so together they
    /// must sum to 1.
    /// </summary>
    private float possibilityCube = 0.6f;
    private float possibilityPyramid = 0.25f;
    private float possibilityIcoSphere = 0.15f;


    private void Awake()
    {
        CubesParent = new GameObject("Cubes Parent");
        PyramidsParent = new GameObject("Pyramids Parent");
        IcoSpheresParent = new GameObject("IcoSpheres Parent");

        isMulti = SceneManager.GetActiveScene().name.Equals("MultiplayerScene");

        // Needs a scene object tagged "GameValues_Manager"; SetShape reads the level bounds, spawn
        // height and spawn mask from it.
        gameValues_Manager = GameObject.FindWithTag("GameValues_Manager").GetComponent<GameValues_Manager>();

        if (!isMulti)
        {
            InitSpawnShapes();
        }
    }

    private void InitSpawnShapes ()
    {
        // Worked example: Random.value 0.7 is not below 0.6 but is below 0.85, so it yields a
        // pyramid; 0.9 yields an IcoSphere.
        float cube = possibilityCube;
        float pyramid = possibilityCube + possibilityPyramid;
        float icoSphere = possibilityCube + possibilityPyramid + possibilityIcoSphere;

        // If the sum is off, an error is logged and Debug.Break pauses the editor.
        if(icoSphere != 1)
        {
            Debug.LogError("Possibilities sum is wrong! Set Possibitilies again!");
            Debug.Break();
        }
   
        // All shapes are created and registered before any is placed. Inactive objects' colliders
        // are ignored by Physics.CheckBox, so each placement only tests against shapes that are
        // already active.
        GameObject[] allShapes = new GameObject[startShapes];

        int cubeCounter = 0;
        int pyramidCounter = 0;
        int icoSphereCounter = 0;

        for (int shape = 0; shape < startShapes; shape ++)
        {
            // Random.value can return exactly 1, which is why the last branch uses <= rather than
            // <.
            float value = Random.value;
            if (value < cube)
            {
                // Spawned at (0,100,0) and deactivated; SetShape later moves it and turns it on.
                var cubeObject = Instantiate(Cube, new Vector3(0,100,0), Quaternion.identity);

                cubeObject.name = "Cube_" + cubeCounter;
                cubeObject.transform.SetParent(CubesParent.transform);
                cubeObject.SetActive(false);

                ShapeValues shapeValue = new ShapeValues();
                shapeValue.shapeLogic = cubeObject.GetComponent<ShapeLogic>();
                shapeValue.shapeTakeDamage = cubeObject.GetComponent<ShapeTakeDamage>();

                ShapesValues.Add(cubeObject.name, shapeValue);

                allShapes[shape] = cubeObject;

                cubeCounter++;
            }
            else if (value >= cube && value < pyramid)
            {
                var pyramidObject = Instantiate(Pyramid, new Vector3(0, 100, 0), Quaternion.identity);

                pyramidObject.name = "Pyramid_" + pyramidCounter;
                pyramidObject.transform.SetParent(PyramidsParent.transform);
                pyramidObject.SetActive(false);

                ShapeValues shapeValue = new ShapeValues();
                shapeValue.shapeLogic = pyramidObject.GetComponent<ShapeLogic>();
                shapeValue.shapeTakeDamage = pyramidObject.GetComponent<ShapeTakeDamage>();

                ShapesValues.Add(pyramidObject.name, shapeValue);

                allShapes[shape] = pyramidObject;

                pyramidCounter++;
            }
            else if (value >= pyramid && value <= icoSphere)
            {
                var icoSphereObject = Instantiate(IcoSphere, new Vector3(0, 100, 0), Quaternion.identity);

                icoSphereObject.name = "IcoSphere_" + icoSphereCounter;
                icoSphereObject.transform.SetParent(IcoSpheresParent.transform);
                icoSphereObject.SetActive(false);

                ShapeValues shapeValue = new ShapeValues();
                shapeValue.shapeLogic = icoSphereObject.GetComponent<ShapeLogic>();
                shapeValue.shapeTakeDamage = icoSphereObject.GetComponent<ShapeTakeDamage>();

                ShapesValues.Add(icoSphereObject.name, shapeValue);

                allShapes[shape] = icoSphereObject;

                icoSphereCounter++;
            }
        }

        // With startShapes at 0 both loops are skipped and nothing is spawned.
        for(int shape = 0; shape < startShapes; shape++)
        {
            SetShape(allShapes[shape]);
        }
    }

    /// <summary>
    /// Picks a random point inside the level bounds at spawn height and activates the shape only
    /// once that point is free; after 100 tries the last point is taken, so a full level cannot
    /// overflow the stack.
    /// </summary>
    public void SetShape(GameObject shape, int tries = 0)
    {
        // The x and z ranges are symmetric around the origin and use the manager's bound extents.
        float randomX = Random.Range(-gameValues_Manager.ReturnLevelBounds().x, gameValues_Manager.ReturnLevelBounds().x);
        float randomZ = Random.Range(-gameValues_Manager.ReturnLevelBounds().z, gameValues_Manager.ReturnLevelBounds().z);

        shape.transform.position = new Vector3(randomX, gameValues_Manager.heightSpawn, randomZ);
      
        // Vector3.one * 3 gives the half extents, so the box tested is 6 units wide. Triggers
        // count as blockers, and each retry recurses with tries + 1.
        if (Physics.CheckBox(shape.transform.position, Vector3.one * 3, Quaternion.identity, gameValues_Manager.spawnMask, QueryTriggerInteraction.Collide) && tries < 100) SetShape(shape, tries + 1);
        else shape.SetActive(true);
    }

    /// <summary>
    /// Called once per server shape, not from Awake. A shape type outside the three handled values
    /// creates nothing.
    /// </summary>
    public void MPInitSpawnShapes (ServerShape serverShape)
    {
        Shapes shape = serverShape.shapeType;
        if (shape == Shapes.Cube)
        {
            GameObject cube = Instantiate(MPCube);

            // Concatenating with string.Empty turns the ID into the object's name, which then
            // serves as the dictionary key.
            cube.name = serverShape.ID + string.Empty;
            cube.transform.SetParent(CubesParent.transform);

            MPShapesTakeDamage.Add(cube.name, cube.GetComponent<MPShapeTakeDamage>());
            // serverShape is assigned before InitSetPosition runs on the same component.
            MPShapesTakeDamage[cube.name].serverShape = serverShape;
            
            MPShapesTakeDamage[cube.name].InitSetPosition();
        }
        else if (shape == Shapes.Pyramid)
        {
            GameObject pyramid = Instantiate(MPPyramid);

            pyramid.name = serverShape.ID + string.Empty;
            pyramid.transform.SetParent(PyramidsParent.transform);

            MPShapesTakeDamage.Add(pyramid.name, pyramid.GetComponent<MPShapeTakeDamage>());
            MPShapesTakeDamage[pyramid.name].serverShape = serverShape;

            MPShapesTakeDamage[pyramid.name].InitSetPosition();
        }
        else if (shape == Shapes.IcoSphere)
        {
            GameObject icosphere = Instantiate(MPIcoSphere);

            icosphere.name = serverShape.ID + string.Empty;
            icosphere.transform.SetParent(IcoSpheresParent.transform);

            MPShapesTakeDamage.Add(icosphere.name, icosphere.GetComponent<MPShapeTakeDamage>());
            MPShapesTakeDamage[icosphere.name].serverShape = serverShape;

            MPShapesTakeDamage[icosphere.name].InitSetPosition();
        }
    }
}
