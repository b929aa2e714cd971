// Stand-in for UnityEngine.UI's Text: a label's string and style, with preferred sizes measured from the font's advances.
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        // Line height as a share of the font size (a typical UI font's ascent plus descent).
        const float LineHeightFactor = 1.15f;

        static readonly Regex s_RichTextTag = new Regex("</?(b|i|color|size|material)(=[^>]*)?>|<quad[^>]*>", RegexOptions.IgnoreCase);

        string m_Text = string.Empty;
        Font m_Font;
        int m_FontSize = 14;

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? string.Empty; }
        }

        public Font font
        {
            get { return m_Font; }
            set { m_Font = value; }
        }

        public int fontSize
        {
            get { return m_FontSize; }
            set { m_FontSize = value; }
        }

        // The width of the longest line, unwrapped (a Text with no font measures with the default advances).
        public virtual float preferredWidth
        {
            get
            {
                float widest = 0f;
                foreach (float w in LineWidths(float.PositiveInfinity))
                {
                    widest = Mathf.Max(widest, w);
                }
                return widest;
            }
        }

        // The height of the lines, wrapped at the rect's width.
        public virtual float preferredHeight
        {
            get
            {
                float width = float.PositiveInfinity;
                RectTransform rt = rectTransform;
                if (rt != null && rt.rect.width > 0f)
                {
                    width = rt.rect.width;
                }
                int lines = LineWidths(width).Count;
                return lines * m_FontSize * LineHeightFactor;
            }
        }

        string PlainText()
        {
            return s_RichTextTag.Replace(m_Text, string.Empty);
        }

        static bool BreaksAnywhere(char ch)
        {
            return ch > 0x2E80;
        }

        // Lays out the text greedily: breaks at newlines, and when a line would pass maxWidth, before the word
        // (a run of non-space characters; each CJK character is a word of its own) that does not fit.
        List<float> LineWidths(float maxWidth)
        {
            List<float> lines = new List<float>();
            string s = PlainText();
            if (s.Length == 0)
            {
                return lines;
            }
            float line = 0f;
            int i = 0;
            while (i <= s.Length)
            {
                if (i == s.Length || s[i] == '\n')
                {
                    lines.Add(line);
                    line = 0f;
                    i++;
                    continue;
                }
                if (s[i] == ' ')
                {
                    float space = Font.Advance(' ', m_FontSize);
                    if (line + space > maxWidth && line > 0f)
                    {
                        lines.Add(line);
                        line = 0f;
                    }
                    else
                    {
                        line += space;
                    }
                    i++;
                    continue;
                }
                int end = i + 1;
                if (!BreaksAnywhere(s[i]))
                {
                    while (end < s.Length && s[end] != ' ' && s[end] != '\n' && !BreaksAnywhere(s[end]))
                    {
                        end++;
                    }
                }
                float word = 0f;
                for (int k = i; k < end; k++)
                {
                    word += Font.Advance(s[k], m_FontSize);
                }
                if (line + word <= maxWidth)
                {
                    line += word;
                }
                else if (line > 0f && word <= maxWidth)
                {
                    lines.Add(line);
                    line = word;
                }
                else
                {
                    // A word longer than the line: split it between characters.
                    for (int k = i; k < end; k++)
                    {
                        float advance = Font.Advance(s[k], m_FontSize);
                        if (line + advance > maxWidth && line > 0f)
                        {
                            lines.Add(line);
                            line = 0f;
                        }
                        line += advance;
                    }
                }
                i = end;
            }
            return lines;
        }
    }
}
