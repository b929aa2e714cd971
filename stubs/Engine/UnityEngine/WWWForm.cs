// Stand-in for UnityEngine's WWWForm: form fields encoded as application/x-www-form-urlencoded, or multipart/form-data once binary data is added.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class WWWForm
    {
        private sealed class Field
        {
            public string Name;
            public byte[] Data;
            public string FileName;
            public string MimeType;
        }

        private readonly List<Field> m_Fields = new List<Field>();
        private readonly string m_Boundary = "----UnityStandInBoundary" + Guid.NewGuid().ToString("N");
        private bool m_Multipart;

        public void AddField(string fieldName, string value)
        {
            // A null value becomes an empty field in this stub, while Unity passes it to
            // Encoding.GetBytes, which throws ArgumentNullException.
            m_Fields.Add(new Field { Name = fieldName, Data = Encoding.UTF8.GetBytes(value ?? string.Empty) });
        }

        public void AddField(string fieldName, int i)
        {
            AddField(fieldName, i.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        public void AddBinaryData(string fieldName, byte[] contents)
        {
            AddBinaryData(fieldName, contents, null, null);
        }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName)
        {
            AddBinaryData(fieldName, contents, fileName, null);
        }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
        {
            m_Multipart = true;
            // Null contents become an empty part in this stub, while Unity stores the null array
            // as given.
            m_Fields.Add(new Field
            {
                Name = fieldName,
                Data = contents ?? new byte[0],
                FileName = fileName ?? fieldName + ".dat",
                MimeType = mimeType ?? "application/octet-stream",
            });
        }

        public Dictionary<string, string> headers
        {
            get
            {
                Dictionary<string, string> h = new Dictionary<string, string>();
                h["Content-Type"] = m_Multipart ? "multipart/form-data; boundary=" + m_Boundary : "application/x-www-form-urlencoded";
                return h;
            }
        }

        public byte[] data
        {
            get { return m_Multipart ? Multipart() : UrlEncoded(); }
        }

        private byte[] UrlEncoded()
        {
            StringBuilder sb = new StringBuilder();
            foreach (Field f in m_Fields)
            {
                if (sb.Length > 0)
                {
                    sb.Append('&');
                }
                sb.Append(Uri.EscapeDataString(f.Name)).Append('=').Append(Uri.EscapeDataString(Encoding.UTF8.GetString(f.Data)));
            }
            return Encoding.UTF8.GetBytes(sb.ToString());
        }

        private byte[] Multipart()
        {
            using (MemoryStream ms = new MemoryStream())
            {
                foreach (Field f in m_Fields)
                {
                    StringBuilder head = new StringBuilder();
                    head.Append("--").Append(m_Boundary).Append("\r\n");
                    head.Append("Content-Disposition: form-data; name=\"").Append(f.Name).Append('"');
                    if (f.FileName != null)
                    {
                        head.Append("; filename=\"").Append(f.FileName).Append('"');
                    }
                    head.Append("\r\n");
                    head.Append("Content-Type: ").Append(f.MimeType ?? "text/plain; charset=\"utf-8\"").Append("\r\n\r\n");
                    byte[] headBytes = Encoding.UTF8.GetBytes(head.ToString());
                    ms.Write(headBytes, 0, headBytes.Length);
                    ms.Write(f.Data, 0, f.Data.Length);
                    ms.Write(Encoding.ASCII.GetBytes("\r\n"), 0, 2);
                }
                byte[] tail = Encoding.ASCII.GetBytes("--" + m_Boundary + "--\r\n");
                ms.Write(tail, 0, tail.Length);
                return ms.ToArray();
            }
        }
    }
}
