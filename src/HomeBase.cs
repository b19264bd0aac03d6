/*
 * Flattens a square patch of the terrain heightmap around this object, in the editor as well as in
 * play. Ticking FlattenArea makes the next Update run SetupBase once with strength 0.05, then
 * clears the flag. SetupBase maps the object's position to heightmap indices, reads a 150 by 150
 * block, pulls each sample toward the centre height, and writes the block back.
 */
using UnityEngine;

[ExecuteInEditMode]
public class HomeBase : MonoBehaviour {

    public bool FlattenArea;

    public Terrain GameTerrain;

	// Use this for initialization
	void Start () {

    }
	
	// Update is called once per frame
	void Update () {
        if (FlattenArea)
        {
            SetupBase(GameTerrain, 0.05f);
        }
        FlattenArea = false;
	}

    public void SetupBase(Terrain gameTerrain, float flattenAmount)
    {
        int tWidth = gameTerrain.terrainData.heightmapWidth;
        int tHeight = gameTerrain.terrainData.heightmapHeight;

        int sampleWidth = 150;

        Vector3 cPos = gameTerrain.transform.position;
        int x = (int)((cPos.x - transform.position.x) / gameTerrain.terrainData.size.x * tWidth);
        int z = (int)((cPos.z - transform.position.z) / gameTerrain.terrainData.size.z * tHeight);


        Vector3 targetLocalPos = transform.position - gameTerrain.transform.position;

        Vector3 temp;
        temp.x = targetLocalPos.x / gameTerrain.terrainData.size.x;
        temp.y = targetLocalPos.y / gameTerrain.terrainData.size.y;
        temp.z = targetLocalPos.z / gameTerrain.terrainData.size.z;


        // The indices are the position's fraction of the terrain size times the heightmap
        // resolution. An object 250 units into a 500-wide terrain with a 513 heightmap gives 256.
        x = (int)(temp.x * tWidth);
        z = (int)(temp.z * tHeight);

        int far = 64;
        int center = 96;

        
        float[,] heightValues = gameTerrain.terrainData.GetHeights(x - far, z - center, sampleWidth, sampleWidth);

        float y = heightValues[sampleWidth / 2, sampleWidth / 2];



        for( int a = 0; a < sampleWidth; a++)
        {
            for (int b = 0; b < sampleWidth; b++)
            {
                float current = heightValues[a, b];

                // The weight is (distance × flattenAmount) squared, and Lerp clamps it at 1. At
                // 0.05 and distance 10 it is 0.25, so a quarter of the sample's difference from
                // the centre height remains. From distance 20 outward, samples are unchanged.
                float flat = Vector2.Distance(new Vector2(a, b), new Vector2(sampleWidth / 2, sampleWidth / 2)) * flattenAmount;

                heightValues[a, b] = Mathf.Lerp(y, current, flat * flat); 
            }
        }


        gameTerrain.terrainData.SetHeights(x - far, z - center, heightValues);
    }
}
