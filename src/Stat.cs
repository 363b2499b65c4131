/*
 * Fills one results row with a name, time and reward; the "YOU" row takes GameManager's yourColor.
 */
using UnityEngine;
using UnityEngine.UI;

public class Stat : MonoBehaviour
{
    [SerializeField]
    private Text nameText, timeText, rewardText;

    public void Set(string playerName, string time, string reward)
    {
        nameText.color = playerName.Equals("YOU") ? GameManager.gameManager.yourColor : nameText.color;
        nameText.text = playerName;
        timeText.text = time;
        rewardText.text = "REWARD: " + reward;
    }
}
