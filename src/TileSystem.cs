/*
 * Builds and clears a level from inspector flags, and runs in edit mode too. Setting
 * GenerateWorld, or pushing ClearWorld above 10000, triggers a rebuild or a wipe on the next
 * Update. A rebuild clears the old objects, regenerates the terrain, splits the area under this
 * object into a GridCount by GridCount grid of cells, and drops the home base at a random spot.
 * Each cell then spawns objects, which are tracked in SpawnedObjects. Every Update also snaps the
 * home base onto the ground below it.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class TileSystem : MonoBehaviour
{
	public Terrain GameTerrain;

	[Range(2, 128)]
	public int GridCount = 16;

	[Range(0.005f, 0.25f)]
	public float flattenAmount = 0.03f;

	private List<Cell> cells = new List<Cell>();

	[Range(0.1f, 150.0f)]
	public float NoTreeRange = 1.0f;
	[Range(0.0f, 5.0f)]
	public float OffsetScale = 1.0f;
	[Range(0.0f, 1.0f)]
	public float SpawnChance = 0.5f;

	[Range(0.1f, 5.0f)]
	public float WorldNoise = 1.0f;
	[Range(0.1f, 5.0f)]
	public float WorldScale = 1.0f;

	public List<GameObject> Spawnables = new List<GameObject>();
	public List<GameObject> SpawnedObjects = new List<GameObject>();
	
	public bool GenerateWorld = false;
	public int ClearWorld = 0;

	public bool SpawnFruits = false;

	public GameObject HomeBase;

	void HandleOnPlayModeChanged()
	{
	}

	// Use this for initialization
	void Start ()
	{
		
	}

    void OnApplicationQuit()
    {
        Debug.Log("Application ending after " + Time.time + " seconds");
    }

    void Update()
	{
		if(GenerateWorld)
		{
			OnGenerateLevel();
		}
		
		// A wipe needs ClearWorld past 10000, and both triggers are reset right after, so each
		// request runs only once.
		if(ClearWorld > 10000)
		{
			OnClearLevel();
		}

		GenerateWorld = false;
		ClearWorld = 0;

		// The ray starts 5 units above the base and has no length limit. On a hit, the base is
		// tilted so its up axis matches the surface normal, then moved to the hit point.
		Ray ray = new Ray(HomeBase.transform.position + new Vector3(0,5,0), Vector3.down);
		RaycastHit hit;
		bool raycast = Physics.Raycast (ray, out hit, Mathf.Infinity);
		if(raycast)
		{
			HomeBase.transform.rotation = Quaternion.FromToRotation(HomeBase.transform.up, hit.normal) * HomeBase.transform.rotation;
			Debug.DrawRay(hit.point, hit.normal * 1000);
			HomeBase.transform.position = hit.point;
		}
	}

	void OnGenerateLevel()
	{
		Debug.Log("OnGenerateLevel");

		// GenerateGrid only appends to cells, so clearing first stops old cells and objects from
		// piling up.
		OnClearLevel();

		GameTerrain.GetComponent<RandomTerrain>().GenerateTerrain(GameTerrain, 8.0f, WorldScale, WorldNoise);
		
		GenerateGrid();

		PlaceRandomly(HomeBase);

		var hb = HomeBase.GetComponent<HomeBase>();
		if(hb)
		{
			hb.SetupBase(GameTerrain, flattenAmount);
		}

		foreach (var cell in cells) 
		{
			cell.CreateObjectInCell(Spawnables, SpawnedObjects, SpawnChance, OffsetScale, HomeBase, SpawnFruits );
		}
		Debug.Log(SpawnedObjects.Count + " objects Created");
	}

	//teleport one position to random location in terrain
	void PlaceRandomly(GameObject homeBase)
    {
        // The x and z offset comes from RandV3 with 60 for both, and the y offset from 0; the
        // height is then taken from the terrain at that spot.
        Vector3 pos = transform.position + Extensions.StaticRandom.RandV3(30 * 2, 0, 30 * 2);
        float terrainHeight = GameTerrain.SampleHeight(pos);
        homeBase.transform.position = new Vector3(pos.x, terrainHeight, pos.z);
    }

	void OnClearLevel()
	{
		Debug.Log("OnClearLevel");

		Debug.Log(SpawnedObjects.Count + " objects destroyed");
		foreach (var item in SpawnedObjects) 
		{
			DestroyImmediate(item);
		}

		// Tagged objects go too, even those not listed in SpawnedObjects.
		GameObject[] pickups = GameObject.FindGameObjectsWithTag("TerrainItem");
		foreach (var pickup in pickups)
		{
			DestroyImmediate(pickup);
		}
		
		SpawnedObjects.Clear();

		cells = new List<Cell>();
	}

	void OnDrawGizmosSelected()
    {
		if(Application.isEditor)
		{
			foreach (var item in cells) 
			{
				item.DrawGizmo();
			}
		}
	}
	
	void GenerateGrid()
	{
		// The grid spans ten times this object's world scale, centred on its position. For
		// example, scale 4 with GridCount 16 gives 40-unit sides and 2.5-unit cells, and the first
		// cell centre sits at -20 + 1.25 = -18.75.
		var scale = gameObject.transform.lossyScale * 10.0f;
		var CellWidth = scale.x / GridCount;
		var CellHeight = scale.z / GridCount;

		var offset = gameObject.transform.position + new Vector3(-scale.x * 0.5f,0,-scale.z * 0.5f); 

		for (int i = 0; i < GridCount; i++) 
		{
			for (int j = 0; j < GridCount; j++) 
			{
				cells.Add(new Cell(
					offset + new Vector3( CellWidth * (i + 0.5f), 0, CellHeight * (j + 0.5f)),
					CellWidth,
					CellHeight,
					GameTerrain,
					NoTreeRange
				));
			}
		}
	}
}
