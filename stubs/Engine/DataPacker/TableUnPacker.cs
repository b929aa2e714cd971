// Stand-in for the DataPacker table pack reader. It reads the plain text pack of DESIGN.md: a line "#name" starts a
// table, its next line holds the column names, each following line is one row with its cells separated by tabs.
// Cells are handed out as indexes into one string cache, as the game's TableSerializer expects.
using System;
using System.Collections.Generic;
using System.Text;

namespace DataPacker
{
    public class TableUnPacker
    {
        private readonly string _content;
        private readonly Dictionary<string, ushort> _stringIndexes = new Dictionary<string, ushort>();

        public readonly List<string> TableNames = new List<string>();
        public readonly List<List<List<ushort>>> TableContents = new List<List<List<ushort>>>();
        public readonly List<string> StringCache = new List<string>();

        public int TableCount
        {
            get { return TableNames.Count; }
        }

        public TableUnPacker(byte[] packBytes)
        {
            _content = null == packBytes ? string.Empty : Encoding.UTF8.GetString(packBytes).TrimStart('\uFEFF');
        }

        public void UnpackAll()
        {
            TableNames.Clear();
            TableContents.Clear();
            StringCache.Clear();
            _stringIndexes.Clear();

            List<List<ushort>> rows = null;
            var lines = _content.Split('\n');
            for (var i = 0; i < lines.Length; ++i)
            {
                var line = lines[i].TrimEnd('\r');
                if (line.StartsWith("#"))
                {
                    TableNames.Add(line.Substring(1).Trim());
                    ++i; // the column names
                    rows = new List<List<ushort>>();
                    TableContents.Add(rows);
                    continue;
                }

                if (null == rows || line.Length == 0)
                {
                    continue;
                }

                var row = new List<ushort>();
                foreach (var cell in line.Split('\t'))
                {
                    row.Add(IndexOf(cell));
                }
                rows.Add(row);
            }
        }

        private ushort IndexOf(string cell)
        {
            ushort index;
            if (_stringIndexes.TryGetValue(cell, out index))
            {
                return index;
            }

            if (StringCache.Count > ushort.MaxValue)
            {
                throw new InvalidOperationException("DataPacker: more distinct cells than a pack can index");
            }

            index = (ushort)StringCache.Count;
            StringCache.Add(cell);
            _stringIndexes.Add(cell, index);
            return index;
        }
    }
}
