using UnityEngine;

public class ObjectSpawner : MonoBehaviour
{
    #region Serialized Variables
    [SerializeField] Terrain terrain;
    [SerializeField] GameObject prefab;
    [SerializeField] int total;
    [SerializeField] float yOffset;
    [SerializeField] float xRotation;
    [SerializeField] float yRotatioin;
    [SerializeField] float zRotation;
    [SerializeField] bool matchSlop;
    [SerializeField] bool xRandomRotation;
    [SerializeField] bool yRandomRotation;
    [SerializeField] bool zRandomRotation;
    [SerializeField] int number = 10;
    [SerializeField] string namePrefix = "Object";
    #endregion

    #region Methods
    /// <summary>
    /// Method to delete all
    /// </summary>
    public void DeleteAll()
    {
        foreach (Transform child in Methods.ChildrenArray(transform))
            DestroyImmediate(child.gameObject);
        total = transform.childCount;           // Assign current Count
    }
    /// <summary>
    /// Method to Instantiate Prefab
    /// </summary>
    public void InstantiatePrefabs()
    {
        int maxX = (int)terrain.terrainData.size.x;             // Get x and z size
        int maxZ = (int)terrain.terrainData.size.z;

        for (int i = 0; i < number; i++)                    // increment number of prefab
        {
            Vector3 random = terrain.transform.position + new Vector3(Random.Range(0, maxX), 0, Random.Range(0, maxZ));  // Get point on terrain
            float terrainhight = terrain.transform.position.y + terrain.SampleHeight(random);       // Get world height at that point
            Vector3 finalPos = new Vector3(random.x, terrainhight + yOffset, random.z);             // Store to be actual position
            GameObject obj = Instantiate(prefab, finalPos, Quaternion.identity);                    // Create an instance of prefab
           
            if (matchSlop)      // match normals if slop match is enabled ,else random or normal rotation
            {
                RaycastHit hit = Methods.Raycast3D(finalPos + Vector3.up, Vector3.down, 3);         // Get hit.normal()
                if (hit.collider)
                {
                    obj.transform.rotation = Quaternion.FromToRotation(transform.up, hit.normal) * obj.transform.rotation;    // match normals
                }
                else print("No Ray Hit");
            }
            else
            {
                obj.transform.localEulerAngles = new Vector3(xRotation, yRotatioin, zRotation);     // Normal rotation
                Methods.SetRandomRotation(obj.transform, xRandomRotation, yRandomRotation, zRandomRotation);    // Random rotation
            }

            obj.name = namePrefix + (total + i);            // Rename object : Object"i"
            obj.transform.SetParent(transform);             // Parent the object to spawner
        }
        total = transform.childCount;           // Assign current Count
    }
    #endregion
}
