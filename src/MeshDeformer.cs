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

    public void DeleteTriangle(GameObject obj, int index)
    {
        if (index < 0)
        {
            Debug.LogError("index is less than 0.");
            return;
        }
        DestroyObject(obj.GetComponent<MeshCollider>());
        MeshFilter meshFilter = obj.GetComponent<MeshFilter>();
        Mesh mesh = meshFilter.mesh;

        int[] oldTriangles = mesh.triangles;
        int[] newTriangles = new int[mesh.triangles.Length - 3];
        int x = 0;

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

    List<int> GetNeighbours2(Mesh mesh, int index)
    {
        bool triangleMatch;
        List<int> all = new List<int>();

        for (int i = 0; i < mesh.triangles.Length / 3; ++i)//Loop through all the triangles in the mesh
        {

            triangleMatch = false;

            for (int n = 0; n < 3; ++n)//Loop throug the 3 vertex positions for this triangle
            {
                int vertIndex = mesh.triangles[i * 3 + n];//Get the vertex index from the triangles int array

                triangleMatch = vertIndex == index; //If this vertex index matches the hitIndex set the trianlgeMatch to true and break out of the loop.
                if (triangleMatch)
                {
                    break;
                }
            }

            if (triangleMatch)//If we have found a matching triangle, process the three indices for that triangle
            {
                for (int n = 0; n < 3; ++n)
                {
                    int vertIndex = mesh.triangles[i*3+n];
                    if (all.IndexOf(vertIndex) == -1 && vertIndex != index)//Check to see if our current vertIndex is already in the all List, if it it is ignore it, otherwise add it to the uniqueIndices list.
                        all.Add(vertIndex);
                }
            }
        }
        return all;
    }

    List<int> GetNeighbours1(Mesh mesh, int trianlgeIndex)
    {
        List<int> neighbours = new List<int>();

        Vector3[] myMeshVertsWorldSpace = mesh.vertices;
        int[] myTriangles = mesh.triangles;

        Vector3 vert0 = myMeshVertsWorldSpace[myTriangles[trianlgeIndex * 3 + 0]];
        Vector3 vert1 = myMeshVertsWorldSpace[myTriangles[trianlgeIndex * 3 + 1]];
        Vector3 vert2 = myMeshVertsWorldSpace[myTriangles[trianlgeIndex * 3 + 2]];

        for (int i = 0; i < myTriangles.Length; i++)
        {
            Vector3 thisVert = myMeshVertsWorldSpace[myTriangles[i]];

            if (thisVert == vert0 || thisVert == vert1 || thisVert == vert2)
            {
                int neighbourHit = i / 3;

                if (neighbourHit != trianlgeIndex && !neighbours.Contains(neighbourHit))
                {
                    neighbours.Add(neighbourHit);
                }
            }
        }
        return (neighbours);
    }

    public void DeleteNeighbours(GameObject obj, int index,int i)
    {
        MeshFilter meshFilter = obj.GetComponent<MeshFilter>();
        List<int> neighbours = new List<int>();
        if (i == 1)
        {
            neighbours = GetNeighbours1(meshFilter.mesh, index);
        }
        if (i == 2)
        {
            neighbours = GetNeighbours2(meshFilter.mesh, index);
        }

        foreach (int n in neighbours)
        {
            DeleteTriangle(meshFilter.gameObject, n);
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
                neighbours = GetNeighbours2(hit.collider.GetComponent<MeshFilter>().mesh, hit.triangleIndex);
                if (clickToDestroy)
                {
                    DeleteTriangle(hit.collider.gameObject, hit.triangleIndex);
                    if (destroyNeighnours)
                    {
                        foreach (int n in neighbours)
                        {
                            DeleteTriangle(hit.collider.gameObject, n);
                        }
                    }
                }
            }
        }
    }
}
