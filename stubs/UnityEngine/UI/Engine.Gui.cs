// Stand-in host-facing part of the engine for GUI: queue IMGUI clicks, read what IMGUI drew, list visible uGUI.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine.UI;

namespace UnityEngine
{
    public static partial class Engine
    {
        public static void ClickGui(string textOrStyleName)
        {
            if (!string.IsNullOrEmpty(textOrStyleName)) GUI.PendingClicks.Add(textOrStyleName);
        }

        public static List<string> DrawnLastFrame()
        {
            List<string> lines = new List<string>(GUI.Drawn.Count);
            foreach (GuiDrawn d in GUI.Drawn) lines.Add(d.ToString());
            return lines;
        }

        public static List<string> ShownUi()
        {
            CultureInfo ci = CultureInfo.InvariantCulture;
            List<string> lines = new List<string>();
            foreach (Text t in Object.FindObjectsOfType<Text>())
                if (t.isActiveAndEnabled)
                    lines.Add("Text \"" + t.text + "\" at " + UiPath(t));
            foreach (Image i in Object.FindObjectsOfType<Image>())
                if (i.isActiveAndEnabled)
                    lines.Add("Image sprite=" + (i.sprite != null ? i.sprite.name : "none")
                        + (i.fillAmount < 1f ? " fill=" + i.fillAmount.ToString("0.##", ci) : string.Empty)
                        + " at " + UiPath(i));
            foreach (Button b in Object.FindObjectsOfType<Button>())
                if (b.isActiveAndEnabled)
                    lines.Add("Button " + UiPath(b) + (b.interactable ? string.Empty : " (not interactable)"));
            foreach (Toggle t in Object.FindObjectsOfType<Toggle>())
                if (t.isActiveAndEnabled)
                    lines.Add("Toggle " + UiPath(t) + " isOn=" + (t.isOn ? "true" : "false"));
            foreach (Slider s in Object.FindObjectsOfType<Slider>())
                if (s.isActiveAndEnabled)
                    lines.Add("Slider " + UiPath(s) + " value=" + s.value.ToString("0.##", ci));
            foreach (GUITexture g in Object.FindObjectsOfType<GUITexture>())
                if (g.isActiveAndEnabled)
                    lines.Add("GUITexture tex=" + (g.texture != null ? g.texture.name : "none") + " at " + UiPath(g)
                        + string.Format(ci, " inset=({0:0.#},{1:0.#},{2:0.#},{3:0.#})",
                            g.pixelInset.x, g.pixelInset.y, g.pixelInset.width, g.pixelInset.height));
            return lines;
        }

        private static string UiPath(Component c)
        {
            string path = c.gameObject.name;
            for (Transform p = c.transform.parent; p != null; p = p.parent) path = p.name + "/" + path;
            return path;
        }
    }
}
