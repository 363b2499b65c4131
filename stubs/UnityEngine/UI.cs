// Stand-in for UnityEngine.UI's Image, Text, Toggle and ToggleGroup, and UnityEngine's CanvasGroup:
// they keep the values set on them for the scripts and the host to read.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public float fillAmount = 1;
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
    }

    public class Toggle : MonoBehaviour
    {
        public bool isOn;
        public ToggleGroup group;
    }

    public class ToggleGroup : MonoBehaviour
    {
        public IEnumerable<Toggle> ActiveToggles()
        {
            foreach (Toggle toggle in Object.FindObjectsOfType<Toggle>())
            {
                if (toggle.group == this && toggle.isOn)
                {
                    yield return toggle;
                }
            }
        }
    }
}
