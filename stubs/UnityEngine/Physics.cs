// Stand-in for UnityEngine's physics queries: Physics.Raycast against the triangles of mesh
// colliders, Physics2D.Raycast against 2D box colliders, Camera.main.ScreenPointToRay, and the
// Terrain with its TerrainData (size, heights, alphamaps).
namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public float distance { get; internal set; }
        public int triangleIndex { get; internal set; }

        public Transform transform
        {
            get { return collider ? collider.transform : null; }
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class MeshCollider : Collider
    {
        private Mesh mesh;

        /// <summary>Like Unity's, a collider added beside a MeshFilter takes its mesh.</summary>
        public Mesh sharedMesh
        {
            // While no mesh is set, this follows whatever the MeshFilter holds at each read; Unity
            // takes the filter's mesh once when the collider is added.
            get { return mesh ?? GetComponent<MeshFilter>()?.mesh; }
            set { mesh = value; }
        }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            Vector3 dir = direction.normalized;
            float nearest = maxDistance;
            // Only mesh colliders are tested, whereas Unity's Raycast also hits box, sphere,
            // capsule and terrain colliders.
            foreach (MeshCollider c in Object.FindObjectsOfType<MeshCollider>())
            {
                Mesh mesh = c.sharedMesh;
                if (!c.enabled || !mesh)
                {
                    continue;
                }
                Vector3[] vertices = mesh.vertices;
                int[] triangles = mesh.triangles;
                for (int i = 0; i + 2 < triangles.Length; i += 3)
                {
                    Vector3 a = c.transform.TransformPoint(vertices[triangles[i]]);
                    Vector3 b = c.transform.TransformPoint(vertices[triangles[i + 1]]);
                    Vector3 d = c.transform.TransformPoint(vertices[triangles[i + 2]]);
                    float t = Intersect(origin, dir, a, b, d);
                    if (t >= 0 && t <= nearest)
                    {
                        nearest = t;
                        Vector3 normal = Vector3.Cross(b - a, d - a).normalized;
                        hitInfo = new RaycastHit { collider = c, point = origin + dir * t, normal = normal, distance = t, triangleIndex = i / 3 };
                    }
                }
            }
            return hitInfo.collider;
        }

        // Moller-Trumbore: the distance along the ray to the triangle, or -1 when it misses.
        private static float Intersect(Vector3 origin, Vector3 dir, Vector3 a, Vector3 b, Vector3 c)
        {
            Vector3 e1 = b - a;
            Vector3 e2 = c - a;
            Vector3 p = Vector3.Cross(dir, e2);
            float det = Vector3.Dot(e1, p);
            // Both faces of a triangle can be hit; Unity by default misses a mesh collider's back
            // faces.
            if (System.Math.Abs(det) < 1e-8f)
            {
                return -1;
            }
            Vector3 s = origin - a;
            float u = Vector3.Dot(s, p) / det;
            Vector3 q = Vector3.Cross(s, e1);
            float v = Vector3.Dot(dir, q) / det;
            if (u < 0 || v < 0 || u + v > 1)
            {
                return -1;
            }
            return Vector3.Dot(e2, q) / det;
        }
    }

    public class Collider2D : Behaviour
    {
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        public Vector2 offset;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public float distance { get; internal set; }
    }

    public static class Physics2D
    {
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
        {
            RaycastHit2D hit = new RaycastHit2D();
            Vector2 dir = direction.normalized;
            float nearest = distance;
            foreach (BoxCollider2D box in Object.FindObjectsOfType<BoxCollider2D>())
            {
                Vector2 center = (Vector2)box.transform.position + box.offset;
                // An axis-aligned box from size and offset alone: the transform's rotation and
                // scale and the collider's enabled state are ignored, unlike Unity.
                Vector2 min = center - box.size * 0.5f;
                Vector2 max = center + box.size * 0.5f;
                float enter = 0;
                float exit = nearest;
                if (Slab(origin.x, dir.x, min.x, max.x, ref enter, ref exit) && Slab(origin.y, dir.y, min.y, max.y, ref enter, ref exit))
                {
                    nearest = enter;
                    hit = new RaycastHit2D { collider = box, point = origin + dir * enter, distance = enter };
                }
            }
            return hit;
        }

        private static bool Slab(float origin, float dir, float min, float max, ref float enter, ref float exit)
        {
            if (System.Math.Abs(dir) < 1e-8f)
            {
                return origin >= min && origin <= max;
            }
            float t1 = (min - origin) / dir;
            float t2 = (max - origin) / dir;
            enter = Mathf.Max(enter, Mathf.Min(t1, t2));
            exit = Mathf.Min(exit, Mathf.Max(t1, t2));
            return enter <= exit;
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        public static Camera main
        {
            get
            {
                foreach (Camera camera in Object.FindObjectsOfType<Camera>())
                {
                    if (camera.enabled && camera.CompareTag("MainCamera"))
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        public Ray ScreenPointToRay(Vector3 pos)
        {
            float tan = Mathf.Sin(fieldOfView * 0.5f * Mathf.Deg2Rad) / Mathf.Cos(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float aspect = (float)Screen.width / Screen.height;
            Vector3 local = new Vector3((2 * pos.x / Screen.width - 1) * tan * aspect, (2 * pos.y / Screen.height - 1) * tan, 1);
            // The ray starts at the camera position, whereas Unity's starts on the near clip
            // plane.
            return new Ray(transform.position, transform.rotation * local);
        }
    }

    public class TerrainData : Object
    {
        private float[,] heights = new float[1, 1];
        private float[,,] alphamaps = new float[1, 1, 1];

        public Vector3 size = new Vector3(1, 1, 1);

        public int alphamapWidth
        {
            get { return alphamaps.GetLength(1); }
        }

        public int alphamapHeight
        {
            get { return alphamaps.GetLength(0); }
        }

        /// <summary>Heights from 0 to 1 (times size.y), indexed [y, x] like Unity's.</summary>
        public void SetHeights(int xBase, int yBase, float[,] values)
        {
            // The offsets are ignored and the whole heightmap is replaced by values; Unity writes
            // them into the existing heightmap at that offset.
            heights = (float[,])values.Clone();
        }

        public void SetAlphamaps(int x, int y, float[,,] map)
        {
            // As with SetHeights, the offsets are ignored and the whole alphamap is replaced.
            alphamaps = (float[,,])map.Clone();
        }

        public float[,,] GetAlphamaps(int x, int y, int width, int height)
        {
            int layers = alphamaps.GetLength(2);
            float[,,] result = new float[height, width, layers];
            for (int j = 0; j < height; j++)
            {
                for (int i = 0; i < width; i++)
                {
                    for (int k = 0; k < layers; k++)
                    {
                        result[j, i, k] = alphamaps[y + j, x + i, k];
                    }
                }
            }
            return result;
        }

        internal float Height(float u, float v)
        {
            int rows = heights.GetLength(0) - 1;
            int columns = heights.GetLength(1) - 1;
            float fx = Mathf.Clamp01(u) * columns;
            float fy = Mathf.Clamp01(v) * rows;
            int x0 = Mathf.FloorToInt(fx);
            int y0 = Mathf.FloorToInt(fy);
            int x1 = System.Math.Min(x0 + 1, columns);
            int y1 = System.Math.Min(y0 + 1, rows);
            float bottom = Mathf.Lerp(heights[y0, x0], heights[y0, x1], fx - x0);
            float top = Mathf.Lerp(heights[y1, x0], heights[y1, x1], fx - x0);
            return Mathf.Lerp(bottom, top, fy - y0) * size.y;
        }
    }

    public class Terrain : Behaviour
    {
        public TerrainData terrainData;

        public float SampleHeight(Vector3 worldPosition)
        {
            Vector3 local = worldPosition - transform.position;
            return terrainData.Height(local.x / terrainData.size.x, local.z / terrainData.size.z);
        }
    }
}
