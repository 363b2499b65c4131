/*
 * Toast: sits on the services prefab and shows a short message in its Text, hiding it again after
 * the given seconds of real time (so a paused game still hides it); a newer toast restarts the timer.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Toast : MonoBehaviour
{
    [SerializeField] private Text text;

    private static Toast instance;

    void Awake()
    {
        instance = this;
        if (text)
        {
            text.gameObject.SetActive(false);
        }
    }

    public static void Show(string message, float seconds)
    {
        if (instance && instance.text)
        {
            instance.Display(message, seconds);
        }
        else
        {
            Debug.Log("Toast: " + message);
        }
    }

    private void Display(string message, float seconds)
    {
        StopAllCoroutines();
        text.text = message;
        text.gameObject.SetActive(true);
        StartCoroutine(HideAfter(seconds));
    }

    private IEnumerator HideAfter(float seconds)
    {
        yield return new WaitForSecondsRealtime(seconds);
        text.gameObject.SetActive(false);
    }
}
