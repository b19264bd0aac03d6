using UnityEngine;

public class TerrainItem : MonoBehaviour
{
	[Range(0.0f, 8.0f)]
	public float MaxXOffset;
	[Range(0.0f, 8.0f)]
	public float MaxZOffset;
	[Range(0.0f, 1.0f)]
	public float SpawnChance;
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
}
