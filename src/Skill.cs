/*
 * Shows and sells one upgrade skill, whose level is kept in PlayerPrefs under "Skill " plus the
 * object's name. Buy takes the next level's price from GameSettings.Coins when there is enough and
 * raises the level. Set then refreshes the level pips and the price or max marker.
 */
using UnityEngine;
using UnityEngine.UI;

public class Skill : MonoBehaviour
{
    [SerializeField]
    private Text priceText;
    [SerializeField]
    private GameObject priceObj, maxObj;
    [SerializeField]
    private Image[] levels;
    /// <summary>
    /// prices[i] buys the step from level i to i + 1, so five purchases reach level 5.
    /// </summary>
    private int[] prices = { 100, 200, 300, 400, 500 };

    public int Level
    {
        get { return PlayerPrefs.GetInt("Skill " + name, 0); }
        set
        {
            PlayerPrefs.SetInt("Skill " + name, value);
            PlayerPrefs.Save();
        }
    }

    public void Buy()
    {
        if (Level == 5)
            return;

        int price = prices[Level];

        if (GameSettings.Coins >= price)
        {
            GameSettings.Coins -= price;
            Level++;
        }

        Set();
    }

    private void OnEnable()
    {
        Set();
    }

    private void Set()
    {
        for (int i = 0; i < levels.Length; i++)
        {
            // At level 2, pips 0 and 1 are shown at full alpha and the rest at half.
            levels[i].color = levels[i].color.SetAlpha(i >= Level ? 0.5f : 1);
        }

        maxObj.SetActive(Level == 5);
        priceObj.SetActive(Level < 5);

        if (Level < 5)
            priceText.text = prices[Level].ToString("N0");
    }
}
