/*
 * Fills a terrain heightmap with layered Perlin noise. GenerateTerrain picks a random sample
 * offset and sums four noise layers of different frequency and weight at each heightmap point. It
 * scales the sum by WorldScale and writes the whole map in one SetHeights call.
 */
using UnityEngine;

public class RandomTerrain : MonoBehaviour {

    public float divRange = 20;

	void OnEnable () {
    }

    public void GenerateTerrain(Terrain t, float tileSize, float WorldScale, float WorldNoise)
    {
        // The integer Random.Range overload is used, so each offset is a whole number from -512 to
        // 511.
        Vector2 randOffset = new Vector2(Random.Range(-512, 512), Random.Range(-512, 512));
        float[,] heightValues = new float[t.terrainData.heightmapWidth, t.terrainData.heightmapHeight];
        tileSize *= WorldNoise;
        // Loop over each tile in the tile map
        for (int i = 0; i < t.terrainData.heightmapWidth; i++)
        {
            for (int j = 0; j < t.terrainData.heightmapHeight; j++)
            {
                // This layer is not added to the height; it sets the frequency of the next layer.
                // With divRange 20 it stays near 0 to 0.05, so that layer samples at up to about
                // 0.2 × tileSize.
                float offset = Mathf.PerlinNoise(randOffset.x + (i / (float)t.terrainData.heightmapWidth) * tileSize * 0.3f,
                    randOffset.y + (j / (float)t.terrainData.heightmapHeight) * tileSize * 0.3f) / divRange * 1.0f;

                heightValues[i, j] = Mathf.PerlinNoise(randOffset.x + (i / (float)t.terrainData.heightmapWidth) * tileSize * (4f * offset),
                    randOffset.y + (j / (float)t.terrainData.heightmapHeight) * tileSize * (4f * offset)) / divRange * .25f;

                //Second range of noise
                heightValues[i, j] += Mathf.PerlinNoise(-randOffset.x + (i / (float)t.terrainData.heightmapWidth) * tileSize,
                    -randOffset.y + (j / (float)t.terrainData.heightmapHeight) * tileSize) / divRange * .25f;

                heightValues[i, j] += Mathf.PerlinNoise(randOffset.x + (i / (float)t.terrainData.heightmapWidth) * tileSize * 0.9f,
                    randOffset.y + (j / (float)t.terrainData.heightmapHeight) * tileSize * 0.9f) / divRange * 0.5f;

                heightValues[i, j] += Mathf.PerlinNoise(randOffset.x + (i / (float)t.terrainData.heightmapWidth) * tileSize * 0.2f,
                    randOffset.y + (j / (float)t.terrainData.heightmapHeight) * tileSize * 0.2f) / divRange * 2.5f;

                heightValues[i, j] *= WorldScale;
            }
        }

        t.terrainData.SetHeights(0, 0, heightValues);
    }


}
