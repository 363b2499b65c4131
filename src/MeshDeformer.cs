/*
 * Removes triangles from a clicked mesh at runtime. Update raycasts from the mouse through the
 * main camera and collects the hit triangle's neighbours by shared vertex index. If clickToDestroy
 * is set, it deletes the hit triangle, plus those neighbours when destroyNeighnours is set.
 * DeleteTriangles sorts the indices and deletes from the highest down through DeleteTriangle.
 * DeleteTriangle rebuilds the triangle array and replaces the MeshCollider, so later raycasts hit
 * the new shape.
 */
using System.Collections.Generic;
using UnityEngine;

public class MeshDeformer : MonoBehaviour {
    [SerializeField]
    private int range=1000;

    public static MeshDeformer instance;

    void Start()
    {
        instance = this;
    }

    [SerializeField]
    private bool clickToDestroy;

    [SerializeField]
    private List<int> neighbours = new List<int>();

    [SerializeField]
    private bool destroyNeighnours;

    /// <summary>
    /// index counts triangles, not array entries. A mesh with 4 triangles has 12 entries, so index
    /// 3 passes (9 &lt; 12) and index 4 is rejected (12 &gt;= 12). After a deletion, every later
    /// triangle moves down one index.
    /// </summary>
    public void DeleteTriangle(GameObject obj, int index)
    {
        if (index < 0 || index * 3 >= obj.GetComponent<MeshFilter>().mesh.triangles.Length)
        {
            Debug.LogError("index is out of the triangles' range.");
            return;
        }
        // The collider is removed first and added back only after the triangles change, so the new
        // collider is built from the edited mesh.
        DestroyImmediate(obj.GetComponent<MeshCollider>());
        MeshFilter meshFilter = obj.GetComponent<MeshFilter>();
        Mesh mesh = meshFilter.mesh;

        int[] oldTriangles = mesh.triangles;
        int[] newTriangles = new int[mesh.triangles.Length - 3];
        int x = 0;

        // Steps three entries at a time and copies every triangle except the one starting at index
        // * 3. For index 1, entries 3, 4 and 5 are skipped. The vertex array itself is left
        // unchanged.
        for (int i = 0; i < mesh.triangles.Length;)
        {
            if (i != index * 3)
            {
                newTriangles[x++] = oldTriangles[i++];
                newTriangles[x++] = oldTriangles[i++];
                newTriangles[x++] = oldTriangles[i++];

            }
            else
            {
                i += 3;
            }
        }
        meshFilter.mesh.triangles = newTriangles;
        obj.AddComponent<MeshCollider>();
    }

    /// <summary>
    /// Finds triangles that share at least one vertex index with the given one. Triangles that meet
    /// at the same position through separate vertices are not found. The inner loop breaks on the
    /// first shared corner, so each triangle is added at most once.
    /// </summary>
    List<int> GetNeighboursByIndex(Mesh mesh, int index)
    {
        bool triangleMatch;
        List<int> all = new List<int>();
        List<int> corners = new List<int>(mesh.triangles).GetRange(index * 3, 3);

        for (int i = 0; i < mesh.triangles.Length / 3; ++i)//Loop through all the triangles in the mesh
        {

            triangleMatch = false;

            for (int n = 0; n < 3; ++n)//Loop through the 3 vertex positions for this triangle
            {
                int vertIndex = mesh.triangles[i * 3 + n];//Get the vertex index from the triangles int array

                triangleMatch = corners.Contains(vertIndex) && i != index; //If this vertex index is a corner of the given triangle set the triangleMatch to true and break out of the loop.
                if (triangleMatch)
                {
                    break;
                }
            }

            if (triangleMatch)//If we have found a matching triangle, add it to the all list.
            {
                all.Add(i);
            }
        }
        return all;
    }

    /// <summary>
    /// Compares corner positions rather than indices, so triangles built on duplicated vertices at
    /// the same spot still count as neighbours. The given triangle is excluded and each neighbour
    /// is listed once.
    /// </summary>
    List<int> GetNeighboursByPosition(Mesh mesh, int triangleIndex)
    {
        List<int> neighbours = new List<int>();

        Vector3[] vertices = mesh.vertices;
        int[] triangles = mesh.triangles;

        Vector3 vert0 = vertices[triangles[triangleIndex * 3 + 0]];
        Vector3 vert1 = vertices[triangles[triangleIndex * 3 + 1]];
        Vector3 vert2 = vertices[triangles[triangleIndex * 3 + 2]];

        for (int i = 0; i < triangles.Length; i++)
        {
            Vector3 thisVert = vertices[triangles[i]];

            if (thisVert == vert0 || thisVert == vert1 || thisVert == vert2)
            {
                int neighbourHit = i / 3;

                if (neighbourHit != triangleIndex && !neighbours.Contains(neighbourHit))
                {
                    neighbours.Add(neighbourHit);
                }
            }
        }
        return neighbours;
    }

    /// <summary>
    /// method 1 matches by position and 2 by shared vertex index. Any other value leaves the list
    /// empty, so nothing is deleted.
    /// </summary>
    public void DeleteNeighbours(GameObject obj, int index, int method)
    {
        MeshFilter meshFilter = obj.GetComponent<MeshFilter>();
        List<int> neighbours = new List<int>();
        if (method == 1)
        {
            neighbours = GetNeighboursByPosition(meshFilter.mesh, index);
        }
        if (method == 2)
        {
            neighbours = GetNeighboursByIndex(meshFilter.mesh, index);
        }

        DeleteTriangles(meshFilter.gameObject, neighbours);
    }

    // Deletes from the highest index down, so that each deletion leaves the lower indices in place.
    void DeleteTriangles(GameObject obj, List<int> indices)
    {
        indices.Sort();
        for (int k = indices.Count - 1; k >= 0; k--)
        {
            DeleteTriangle(obj, indices[k]);
        }
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            RaycastHit hit;
            Ray inputRay = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(inputRay, out hit, range))
            {
                // The serialized list is overwritten on each hit, so the inspector shows the
                // neighbours of the last click.
                neighbours = GetNeighboursByIndex(hit.collider.GetComponent<MeshFilter>().mesh, hit.triangleIndex);
                if (clickToDestroy)
                {
                    // Copying keeps the hit triangle out of the serialized list. The hit index is
                    // never among the neighbours, so the combined list has no duplicates.
                    List<int> deleted = destroyNeighnours ? new List<int>(neighbours) : new List<int>();
                    deleted.Add(hit.triangleIndex);
                    DeleteTriangles(hit.collider.gameObject, deleted);
                }
            }
        }
    }
}
