// Stand-in for Unity's immediate-mode GUI types: GUI, GUIUtility (plus the drawn-list record the host reads).
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    internal sealed class GuiDrawn
    {
        public string kind;
        public Rect rect;
        public string text;
        public string style;
        public string texture;
        public Color color;
        public float angle;
        public int depth;

        public override string ToString()
        {
            CultureInfo ci = CultureInfo.InvariantCulture;
            string s = kind;
            if (text != null) s += " \"" + text + "\"";
            if (!string.IsNullOrEmpty(style)) s += " style=" + style;
            if (texture != null) s += " tex=" + texture;
            if (!color.Equals(Color.white))
                s += string.Format(ci, " color=({0:0.##},{1:0.##},{2:0.##},{3:0.##})", color.r, color.g, color.b, color.a);
            if (angle != 0f) s += string.Format(ci, " rot={0:0.#}", angle);
            if (depth != 0) s += " depth=" + depth.ToString(ci);
            s += string.Format(ci, " at ({0:0.#},{1:0.#},{2:0.#},{3:0.#})", rect.x, rect.y, rect.width, rect.height);
            return s;
        }
    }

    public class GUI
    {
        private static GUISkin s_Skin;
        private static GUISkin s_DefaultSkin;
        private static Matrix4x4 s_Matrix = Matrix4x4.identity;
        internal static readonly List<GuiDrawn> Drawn = new List<GuiDrawn>();
        internal static readonly List<string> PendingClicks = new List<string>();

        public static Color color = Color.white;
        public static int depth;
        public static bool enabled = true;

        public static GUISkin skin
        {
            get
            {
                if (s_Skin == null) return DefaultSkin;
                return s_Skin;
            }
            set { s_Skin = value; }
        }

        internal static GUISkin DefaultSkin
        {
            get
            {
                if (s_DefaultSkin == null) s_DefaultSkin = new GUISkin { name = "DefaultSkin" };
                return s_DefaultSkin;
            }
        }

        public static Matrix4x4 matrix
        {
            get { return s_Matrix; }
            set { s_Matrix = value; }
        }

        internal static void BeginFrame()
        {
            Drawn.Clear();
            color = Color.white;
            s_Matrix = Matrix4x4.identity;
            depth = 0;
            enabled = true;
            s_Skin = null;
        }

        internal static void EndFrame()
        {
            PendingClicks.Clear();
        }

        public static void Label(Rect position, string text)
        {
            Label(position, new GUIContent(text), skin.label);
        }

        public static void Label(Rect position, string text, GUIStyle style)
        {
            Label(position, new GUIContent(text), style);
        }

        public static void Label(Rect position, GUIContent content, GUIStyle style)
        {
            Record("Label", position, content, style, null);
        }

        public static bool Button(Rect position, string text)
        {
            return Button(position, new GUIContent(text), skin.button);
        }

        public static bool Button(Rect position, string text, GUIStyle style)
        {
            return Button(position, new GUIContent(text), style);
        }

        /// <summary>
        /// Draws nothing and reads no mouse. It returns true only when a queued PendingClicks key
        /// equals the content text, the style name or the background texture name, and it removes
        /// that key. Unity returns true on a real mouse click inside the rect.
        /// </summary>
        public static bool Button(Rect position, GUIContent content, GUIStyle style)
        {
            Record("Button", position, content, style, null);
            if (!enabled) return false;
            string text = content != null ? content.text : null;
            string styleName = style != null ? style.name : null;
            Texture bg = style != null ? style.normal.background : null;
            string bgName = bg != null ? bg.name : null;
            for (int i = 0; i < PendingClicks.Count; i++)
            {
                string key = PendingClicks[i];
                if (string.IsNullOrEmpty(key)) continue;
                if (key == text || key == styleName || key == bgName)
                {
                    PendingClicks.RemoveAt(i);
                    return true;
                }
            }
            return false;
        }

        public static void DrawTexture(Rect position, Texture image)
        {
            if (image == null) return;
            GuiDrawn d = NewDrawn("DrawTexture", position);
            d.texture = image.name;
            d.color = color;
            Drawn.Add(d);
        }

        /// <summary>
        /// Label and Button only add a GuiDrawn record for the host to read, where Unity renders
        /// them on screen.
        /// </summary>
        private static void Record(string kind, Rect position, GUIContent content, GUIStyle style, Texture image)
        {
            GuiDrawn d = NewDrawn(kind, position);
            d.text = content != null ? content.text : string.Empty;
            if (style != null)
            {
                d.style = style.name;
                d.color = color * style.normal.textColor;
                if (style.normal.background != null) d.texture = style.normal.background.name;
            }
            else d.color = color;
            Drawn.Add(d);
        }

        private static GuiDrawn NewDrawn(string kind, Rect position)
        {
            GuiDrawn d = new GuiDrawn();
            d.kind = kind;
            d.rect = position;
            d.depth = depth;
            // Only the z rotation of GUI.matrix is kept, as an angle. Unlike Unity's drawing, the
            // matrix neither moves nor scales the recorded rect.
            if (!s_Matrix.Equals(Matrix4x4.identity))
                d.angle = Mathf.Atan2(s_Matrix.m10, s_Matrix.m00) * Mathf.Rad2Deg;
            return d;
        }
    }

    public class GUIUtility
    {
        public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
        {
            Vector3 p = new Vector3(pivotPoint.x, pivotPoint.y, 0f);
            GUI.matrix = Matrix4x4.TRS(p, Quaternion.Euler(0f, 0f, angle), Vector3.one)
                * Matrix4x4.TRS(-p, Quaternion.identity, Vector3.one) * GUI.matrix;
        }
    }
}
