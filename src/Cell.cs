/*
 * One grid cell of the generated world, which may place one random spawnable when asked. Placement
 * must pass two chance rolls, a fruit filter and the home-base distance check before the prefab is
 * cloned onto the terrain surface and added to the caller's list.
 */
using System.Collections.Generic;
using UnityEngine;
using Extensions;

public class Cell
{
    Vector3 center;
    float width;
    float height;
    Terrain terrain;
    float noTreeRange;

    public Cell(Vector3 center, float width, float height, Terrain terrain, float noTreeRange)
    {
        this.center = center;
        this.width = width;
        this.height = height;
        this.terrain = terrain;
        this.noTreeRange = noTreeRange;
    }

    // Places at most one item, standing on the terrain, never near the home base.
    public void CreateObjectInCell(List<GameObject> spawnables, List<GameObject> spawnedObjects, float spawnChance, float offsetScale, GameObject homeBase, bool spawnFruits)
    {
        if (Random.Range(0f, 1f) > spawnChance)
            return;

        GameObject spawnable = spawnables.Random();
        TerrainItem item = spawnable.GetComponent<TerrainItem>();
        if ((spawnable.tag == "TerrainItem" && !spawnFruits) || Random.Range(0f, 1f) > item.SpawnChance)
            return;

        Vector3 pos = center + StaticRandom.RandV3(item.MaxXOffset * offsetScale, 0, item.MaxZOffset * offsetScale);
        Vector3 home = homeBase.transform.position;
        // Only horizontal distance counts; height is ignored.
        if (Vector2.Distance(new Vector2(pos.x, pos.z), new Vector2(home.x, home.z)) < noTreeRange)
            return;

        // SampleHeight is relative to the terrain's origin, so the terrain's own y is added.
        pos.y = terrain.SampleHeight(pos) + terrain.transform.position.y;
        GameObject spawned = Object.Instantiate(spawnable);
        spawned.transform.position = pos;
        spawnedObjects.Add(spawned);
    }

    public void DrawGizmo()
    {
        Gizmos.DrawCube(center, new Vector3(width, 0, height));
    }
}
