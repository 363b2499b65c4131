/*
 * Scrolls the water texture by 0.05 units per second; flow becomes (0, -1) after the first frame.
 */
using UnityEngine;

public class Water : MonoBehaviour
{
    [SerializeField]
    private Material material;
    private float time;

    Vector2 flow = new Vector2(0, 1);
    int[] dirs = { 1, -1, 1, -1 };
    int currentDir;

    private void Update()
    {
        time += Time.deltaTime;
        material.mainTextureOffset += flow * 0.05f * Time.deltaTime;
        flow.y = -1;
    }
}
