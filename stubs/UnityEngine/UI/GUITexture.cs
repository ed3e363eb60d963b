// Stand-in for Unity's legacy screen-space GUI elements: GUIElement, GUITexture.
using System;

namespace UnityEngine
{
    public class GUIElement : Behaviour { }

    public sealed class GUITexture : GUIElement
    {
        public Texture texture;
        public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        public Rect pixelInset;
    }
}
