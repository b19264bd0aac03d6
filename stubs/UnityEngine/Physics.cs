// Stand-in for the Unity engine: rigidbodies that move by their velocity, sphere triggers,
// terrains with real heights, and raycasts that hit terrains. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        internal Vector3 force;

        // Applied at the next fixed step, mass 1.
        public void AddForce(Vector3 force) { this.force += force; }
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        internal bool Overlaps(SphereCollider other)
        {
            return Vector3.Distance(transform.position, other.transform.position) < Reach() + other.Reach();
        }

        float Reach()
        {
            Vector3 s = transform.lossyScale;
            return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
    }

    public class TerrainData
    {
        float[,] heights = new float[33, 33];
        public Vector3 size = new Vector3(32, 32, 32);

        public int heightmapResolution
        {
            get { return heights.GetLength(0); }
            set { heights = new float[value, value]; }
        }

        public int heightmapWidth { get { return heights.GetLength(1); } }
        public int heightmapHeight { get { return heights.GetLength(0); } }

        // Heights 0..1 in [y, x]; out of range throws.
        public float[,] GetHeights(int xBase, int yBase, int width, int height)
        {
            float[,] h = new float[height, width];
            for (int i = 0; i < height; i++)
                for (int j = 0; j < width; j++)
                    h[i, j] = heights[yBase + i, xBase + j];
            return h;
        }

        public void SetHeights(int xBase, int yBase, float[,] h)
        {
            for (int i = 0; i < h.GetLength(0); i++)
                for (int j = 0; j < h.GetLength(1); j++)
                    heights[yBase + i, xBase + j] = h[i, j];
        }

        // Bilinear, in heightmap samples, clamped to the edges.
        internal float Interpolate(float x, float y)
        {
            x = Mathf.Clamp(x, 0, heightmapWidth - 1);
            y = Mathf.Clamp(y, 0, heightmapHeight - 1);
            int x0 = Math.Min((int)x, heightmapWidth - 2), y0 = Math.Min((int)y, heightmapHeight - 2);
            float fx = x - x0, fy = y - y0;
            return Mathf.Lerp(Mathf.Lerp(heights[y0, x0], heights[y0, x0 + 1], fx),
                Mathf.Lerp(heights[y0 + 1, x0], heights[y0 + 1, x0 + 1], fx), fy);
        }
    }

    public class Terrain : Component
    {
        public TerrainData terrainData;

        // The height above the terrain's position.
        public float SampleHeight(Vector3 worldPosition)
        {
            Vector3 p = worldPosition - transform.position, size = terrainData.size;
            return terrainData.Interpolate(p.x / size.x * (terrainData.heightmapWidth - 1),
                p.z / size.z * (terrainData.heightmapHeight - 1)) * size.y;
        }

        internal bool Contains(Vector3 worldPosition)
        {
            Vector3 p = worldPosition - transform.position;
            return p.x >= 0 && p.z >= 0 && p.x <= terrainData.size.x && p.z <= terrainData.size.z;
        }
    }

    public static class Physics
    {
        const float RayStep = 0.05f, RayLimit = 1000f;

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, ~0);
        }

        // Hits terrains only; every terrain is on the default layer.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            // The layerMask argument is ignored, so even a mask of 0 hits terrain, where Unity
            // would hit nothing. The hit distance comes from stepping 0.05 along the ray, so it is
            // only that exact.
            hitInfo = new RaycastHit();
            Vector3 dir = Vector3.Normalize(direction);
            foreach (Terrain terrain in EngineLoop.Active<Terrain>())
                for (float d = 0; d <= Math.Min(maxDistance, RayLimit); d += RayStep)
                {
                    Vector3 p = origin + dir * d;
                    float ground = terrain.SampleHeight(p) + terrain.transform.position.y;
                    if (terrain.Contains(p) && p.y <= ground)
                    {
                        float e = terrain.terrainData.size.x / (terrain.terrainData.heightmapWidth - 1);
                        hitInfo.point = new Vector3(p.x, ground, p.z);
                        hitInfo.normal = Vector3.Normalize(new Vector3(
                            terrain.SampleHeight(p - Vector3.right * e) - terrain.SampleHeight(p + Vector3.right * e), 2 * e,
                            terrain.SampleHeight(p - Vector3.forward * e) - terrain.SampleHeight(p + Vector3.forward * e)));
                        hitInfo.distance = d;
                        return true;
                    }
                }
            return false;
        }

        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        // One fixed step: bodies move by their velocity, then triggers that start to overlap are told.
        internal static void Step()
        {
            float dt = Time.fixedDeltaTime;
            foreach (Rigidbody body in EngineLoop.Active<Rigidbody>())
            {
                // Unity also adds gravity at each step unless useGravity is off, but this stub has
                // no gravity, so a body keeps its velocity until a force is added.
                body.velocity += body.force * dt;
                body.force = Vector3.zero;
                body.transform.position += body.velocity * dt;
            }
            SphereCollider[] colliders = EngineLoop.Active<SphereCollider>().ToArray();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Length; i++)
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    SphereCollider a = colliders[i], b = colliders[j];
                    // Pairs here are reported even when neither side has a Rigidbody, whereas
                    // Unity needs one. OnTriggerStay and OnTriggerExit are never sent.
                    if (!(a.isTrigger || b.isTrigger) || !a.Overlaps(b) || !now.Add((a, b)) || touching.Contains((a, b)))
                        continue;
                    a.gameObject.SendMessage("OnTriggerEnter", b);
                    b.gameObject.SendMessage("OnTriggerEnter", a);
                }
            touching = now;
        }
    }
}
