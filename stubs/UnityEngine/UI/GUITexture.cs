// Stand-in for Unity's legacy screen-space GUI elements: GUIElement, GUITexture.
using System;

namespace UnityEngine
{
    public class GUIElement : Behaviour
    {
        public bool HitTest(Vector3 screenPosition)
        {
            return HitRect().Contains(new Vector2(screenPosition.x, screenPosition.y));
        }

        internal virtual Rect HitRect()
        {
            return new Rect(0f, 0f, 0f, 0f);
        }
    }

    public sealed class GUITexture : GUIElement
    {
        public Texture texture;
        public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        public Rect pixelInset;

        internal override Rect HitRect()
        {
            return pixelInset;
        }
    }
}
