// Stand-in for Unity's IMGUI style types: GUIStyle, GUIStyleState, RectOffset, GUIContent, GUISkin.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUIStyleState
    {
        public Texture2D background;
        public Color textColor = Color.white;
    }

    public class RectOffset
    {
        public int left;
        public int right;
        public int top;
        public int bottom;

        public RectOffset() { }

        public int horizontal { get { return left + right; } }
        public int vertical { get { return top + bottom; } }
    }

    public class GUIContent
    {
        public string text = string.Empty;

        public GUIContent(string text)
        {
            this.text = text ?? string.Empty;
        }
    }

    public class GUIStyle
    {
        private const int DefaultFontSize = 13;

        public string name = string.Empty;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
        public RectOffset padding = new RectOffset();

        public GUIStyle() { }

        /// <summary>
        /// Estimates the size from character counts instead of measuring a font as Unity does: 0.55
        /// of the font size per character and 1.2 per line, plus padding. For example, ab, newline,
        /// cde at size 13 gives 3*13*0.55 = 21.45 wide by 2*13*1.2 = 31.2 high.
        /// </summary>
        public Vector2 CalcSize(GUIContent content)
        {
            int size = fontSize > 0 ? fontSize : DefaultFontSize;
            string text = content != null && content.text != null ? content.text : string.Empty;
            int lines = 1;
            int longest = 0;
            int current = 0;
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == '\n') { lines++; current = 0; continue; }
                current++;
                if (current > longest) longest = current;
            }
            float w = longest * size * 0.55f + padding.horizontal;
            float h = lines * size * 1.2f + padding.vertical;
            return new Vector2(w, h);
        }

        public static implicit operator GUIStyle(string str)
        {
            return GUI.skin.GetStyle(str);
        }

        public override string ToString()
        {
            return name;
        }
    }

    public sealed class GUISkin : Object
    {
        private readonly Dictionary<string, GUIStyle> m_Styles =
            new Dictionary<string, GUIStyle>(StringComparer.OrdinalIgnoreCase);

        public GUIStyle label { get { return GetStyle("label"); } set { SetStyle("label", value); } }
        public GUIStyle button { get { return GetStyle("button"); } set { SetStyle("button", value); } }

        public GUIStyle GetStyle(string styleName)
        {
            if (styleName == null) styleName = string.Empty;
            GUIStyle s;
            if (!m_Styles.TryGetValue(styleName, out s))
            {
                s = new GUIStyle { name = styleName };
                m_Styles[styleName] = s;
            }
            return s;
        }

        private void SetStyle(string key, GUIStyle style)
        {
            if (style == null) m_Styles.Remove(key);
            else m_Styles[key] = style;
        }
    }
}
