// Stand-in for UnityEngine's Font: a placeholder font asset whose glyph advances are computed from the font size.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum FontStyle
    {
        Normal = 0,
        Bold = 1,
        Italic = 2,
        BoldAndItalic = 3
    }

    public struct CharacterInfo
    {
        public int index;
        public int size;
        public FontStyle style;

        public int advance { get; set; }
    }

    public sealed class Font : Object
    {
        // Unity's built-in default size, used when a size of 0 is asked for.
        internal const int DefaultFontSize = 14;

        readonly HashSet<long> m_Requested = new HashSet<long>();

        public Font()
        {
        }

        public Font(string name)
        {
            this.name = name;
        }

        static long Key(char ch, int size, FontStyle style)
        {
            return ((long)ch << 32) | ((long)size << 4) | (long)style;
        }

        static int EffectiveSize(int size)
        {
            return size <= 0 ? DefaultFontSize : size;
        }

        // A glyph's advance in pixels: full width for CJK and other wide characters, half for the rest,
        // a quarter plus one for a space; bold adds a tenth. Control characters have none.
        public static int Advance(char ch, int size, FontStyle style)
        {
            size = EffectiveSize(size);
            float width;
            if (char.IsControl(ch))
            {
                return 0;
            }
            if (ch == ' ')
            {
                width = size * 0.25f + 1f;
            }
            else if (IsWide(ch))
            {
                width = size;
            }
            else
            {
                width = size * 0.5f;
            }
            if (style == FontStyle.Bold || style == FontStyle.BoldAndItalic)
            {
                width *= 1.1f;
            }
            return Mathf.CeilToInt(width);
        }

        static bool IsWide(char ch)
        {
            return (ch >= 0x1100 && ch <= 0x115F)
                || (ch >= 0x2E80 && ch <= 0xA4CF)
                || (ch >= 0xAC00 && ch <= 0xD7A3)
                || (ch >= 0xF900 && ch <= 0xFAFF)
                || (ch >= 0xFE30 && ch <= 0xFE4F)
                || (ch >= 0xFF00 && ch <= 0xFF60)
                || (ch >= 0xFFE0 && ch <= 0xFFE6);
        }

        public void RequestCharactersInTexture(string characters)
        {
            RequestCharactersInTexture(characters, 0, FontStyle.Normal);
        }

        public void RequestCharactersInTexture(string characters, int size)
        {
            RequestCharactersInTexture(characters, size, FontStyle.Normal);
        }

        public void RequestCharactersInTexture(string characters, int size, FontStyle style)
        {
            if (characters == null)
            {
                return;
            }
            size = EffectiveSize(size);
            foreach (char ch in characters)
            {
                m_Requested.Add(Key(ch, size, style));
            }
        }

        // As Unity: only characters requested before (at that size and style) are answered.
        public bool GetCharacterInfo(char ch, out CharacterInfo info)
        {
            return GetCharacterInfo(ch, out info, 0, FontStyle.Normal);
        }

        public bool GetCharacterInfo(char ch, out CharacterInfo info, int size)
        {
            return GetCharacterInfo(ch, out info, size, FontStyle.Normal);
        }

        public bool GetCharacterInfo(char ch, out CharacterInfo info, int size, FontStyle style)
        {
            info = new CharacterInfo();
            size = EffectiveSize(size);
            if (!m_Requested.Contains(Key(ch, size, style)))
            {
                return false;
            }
            info.index = ch;
            info.size = size;
            info.style = style;
            info.advance = Advance(ch, size, style);
            return true;
        }
    }
}
