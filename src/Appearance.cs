/*
 * Puts wear, skin and goggles materials on the skinned mesh of this object's second child, or logs
 * a message and stops if any one is missing.
 */
using UnityEngine;

public class Appearance : MonoBehaviour
{
    private SkinnedMeshRenderer mesh;
    [SerializeField]
    private Material[] materials;

    public void Set(Material goggles, Material skin, Material wear)
    {
        mesh = transform.GetChild(1).GetComponent<SkinnedMeshRenderer>();
        materials = mesh.materials;

        if (!goggles)
        {
            Debug.Log("No goggles for " + name);
            return;
        }
        if (!skin)
        {
            Debug.Log("No skin for " + name);
            return;
        }
        if (!wear)
        {
            Debug.Log("No short for " + name);
            return;
        }
        // Slot order is fixed: wear at 0, skin at 1, goggles at 2.
        mesh.materials =  materials = new Material[]{wear, skin, goggles };
    }
}
