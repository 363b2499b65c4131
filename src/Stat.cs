/*
 * Fills one results row with a name, time and reward; the "YOU" row takes GameManager's yourColor.
 */
using UnityEngine;
using UnityEngine.UI;

public class Stat : MonoBehaviour
{
    [SerializeField]
    private Text nameText, timeText, rewardText;

    public void Set(string n, string t, string r)
    {
        nameText.color = n.Equals("YOU") ? GameManager.gameManager.yourColor : nameText.color;
        nameText.text = n;
        timeText.text = t;
        rewardText.text = "REWARD: " + r;
    }
}
