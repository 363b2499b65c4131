/*
 * Manages one customization slot: it steps through a list of materials, shows each on one material
 * slot of the character mesh, and handles buying and selecting items. Ownership is saved in
 * PlayerPrefs under the object's name followed by the item index. Item 0 always counts as owned.
 * currentMaterial holds the selected item, and HomeManager reads it each frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class Option : MonoBehaviour
{
    [SerializeField] private bool status;

    public Material currentMaterial;

    [SerializeField] int currentSelected;

    [SerializeField] private int current;

    int[] prices = new int[] {0, 100, 200, 300, 400, 500, 600, 700};

    [SerializeField] private int price;

    [SerializeField] private Text priceText;

    [SerializeField] private Text selected;

    [SerializeField] private CanvasGroup prev, next;

    [SerializeField] private RectTransform title;

    [SerializeField] private SkinnedMeshRenderer mesh;
    [SerializeField] private int index;

    [SerializeField]
    private Material[] materials;

    // Prefs
    bool Status
    {
        get
        {
            status = current == 0 || PlayerPrefs.GetInt(name + current, 0) == 1;
            return status;
        }

        set
        {
            status = value;
            PlayerPrefs.SetInt(name + current, value || current == 0 ? 1 : 0);
            PlayerPrefs.Save();
        }
    }

    public void Change(int dir)
    {
        // Browsing stops at both ends. At item 0, Change(-1) stays at 0.
        current = Mathf.Clamp(current + dir, 0, materials.Length - 1);

        Set();
    }

    void Set()
    {
        priceText.transform.parent.gameObject.SetActive(!Status);
        selected.gameObject.SetActive(Status);

        selected.text = "SELECT";

        if (currentSelected == current)
        {
            selected.text = "SELECTED";
            currentMaterial = materials[current];
        }

        title.anchoredPosition = Vector2.right * (Status ? 0 : 20) + Vector2.up * 30;
        // current indexes both prices and materials, so materials can hold at most eight entries.
        price = prices[current];
        priceText.text = price.ToString("N0");
        // Renderer.materials returns a copy of the array, so the edited array has to be assigned
        // back for the mesh to change.
        Material[] meshMaterials = mesh.materials;
        meshMaterials[index] = materials[current];
        mesh.materials = meshMaterials;

        prev.alpha = current > 0 ? 1 : 0.5f;
        next.alpha = current < materials.Length - 1 ? 1 : 0.5f;
    }

    public void Select()
    {
        currentSelected = current;
        currentMaterial = materials[current];
        selected.text = "SELECTED";
    }

    public void Buy()
    {
        // A purchase goes through only for an item that is not yet owned and only if the player
        // has enough coins.
        if (!Status && GameSettings.Coins >= price)
        {
            GameSettings.Coins -= price;
            Status = true;
            Set();
        }
    }

}
