// Stand-in for UnityEngine's Font: a placeholder font asset whose glyph advances are computed from the font size.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct CharacterInfo
    {
        public int index;
        public int size;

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

        static long Key(char ch, int size)
        {
            return ((long)ch << 32) | (uint)size;
        }

        static int EffectiveSize(int size)
        {
            return size <= 0 ? DefaultFontSize : size;
        }

        // A glyph's advance in pixels: full width for CJK and other wide characters, half for the rest,
        // a quarter plus one for a space. Control characters have none.
        internal static int Advance(char ch, int size)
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

        public void RequestCharactersInTexture(string characters, int size)
        {
            if (characters == null)
            {
                return;
            }
            size = EffectiveSize(size);
            foreach (char ch in characters)
            {
                m_Requested.Add(Key(ch, size));
            }
        }

        // As Unity: only characters requested before (at that size) are answered.
        public bool GetCharacterInfo(char ch, out CharacterInfo info, int size)
        {
            info = new CharacterInfo();
            size = EffectiveSize(size);
            if (!m_Requested.Contains(Key(ch, size)))
            {
                return false;
            }
            info.index = ch;
            info.size = size;
            info.advance = Advance(ch, size);
            return true;
        }
    }
}
