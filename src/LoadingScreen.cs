/*
 * Draws a loading bar and a percentage label every frame. In play mode it reads
 * GameSettings.sceneProgress; in edit mode it uses the inspector slider. It finds its images and
 * texts by child order the first time they are needed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Description
/// Please place this script on a game object of name - 'LoadingScreen'
/// This script is responsible for showing loading screen, which is automatically triggered whenever a scene-change happens
/// </summary>

[ExecuteInEditMode]
public class LoadingScreen : MonoBehaviour
{
    [SerializeField, Range(0, 1)]
    private float sceneProgress;
    static public LoadingScreen loadingScreen;
    private Image loadingImage;
    private Image baseImage;
    private Text loadingText;
    private Text baseText;
    [SerializeField, Range(16f, 128f)]
    private int fontSize = 32;
    [SerializeField]
    private Color[] colors = { Color.white, Color.black };


    void Awake()
    {
        loadingScreen = this;
    }

    /// <summary>
    /// Each reference is looked up only while unset, so the child order must hold. Child 1 of this
    /// object is the base image. Its child 0 is the base text and its child 1 is the fill image,
    /// whose child 0 is the fill text.
    /// </summary>
    void GetReferences()
    {
        if (!baseImage)
        {
            baseImage = transform.GetChild(1).GetComponent<Image>();
        }

        if (!baseText)
        {
            baseText = baseImage.transform.GetChild(0).GetComponent<Text>();
        }

        if (!loadingImage)
        {
            loadingImage = baseImage.transform.GetChild(1).GetComponent<Image>();
        }

        if (!loadingText)
        {
            loadingText = loadingImage.transform.GetChild(0).GetComponent<Text>();
        }

    }

    void LateUpdate()
    {
        GetReferences();
        loadingText.fontSize = baseText.fontSize = fontSize;
        // The two colors are swapped between the layers so that each text contrasts with the layer
        // behind it. colors must have at least two entries.
        loadingImage.color = baseText.color = colors[0];
        loadingText.color = baseImage.color = colors[1];
        // Outside play mode the slider value is kept, so the bar can be previewed in the editor.
        sceneProgress = Application.isPlaying ? GameSettings.sceneProgress : sceneProgress;
        baseText.text = loadingText.text = "LOADING " + Methods.Round(sceneProgress, 2) * 100 + "%";
        loadingImage.fillAmount = sceneProgress;
    }
}
