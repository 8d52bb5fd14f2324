// Stand-in for UnityEngine (engine): WWWForm. Builds a real form body: URL-encoded fields, or
// multipart/form-data once binary data is added.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class WWWForm
    {
        private readonly List<string> m_names = new List<string>();
        private readonly List<byte[]> m_values = new List<byte[]>();
        private readonly List<string> m_fileNames = new List<string>();
        private readonly List<string> m_types = new List<string>();
        private readonly string m_boundary = "stand-in-boundary-" + Guid.NewGuid().ToString("N");
        private bool m_multipart;

        public void AddField(string fieldName, string value)
        {
            Add(fieldName, Encoding.UTF8.GetBytes(value ?? ""), null, "text/plain; charset=\"utf-8\"");
        }

        public void AddField(string fieldName, int i)
        {
            AddField(fieldName, i.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null)
        {
            m_multipart = true;
            Add(fieldName, contents ?? new byte[0], fileName ?? fieldName + ".dat", mimeType ?? "application/octet-stream");
        }

        private void Add(string name, byte[] value, string fileName, string type)
        {
            m_names.Add(name);
            m_values.Add(value);
            m_fileNames.Add(fileName);
            m_types.Add(type);
        }

        public Dictionary<string, string> headers => new Dictionary<string, string>
        {
            { "Content-Type", ContentType }
        };

        internal string ContentType => m_multipart
            ? "multipart/form-data; boundary=\"" + m_boundary + "\""
            : "application/x-www-form-urlencoded";

        public byte[] data
        {
            get
            {
                var body = new MemoryStream();
                if (!m_multipart)
                {
                    for (int i = 0; i < m_names.Count; i++)
                    {
                        string pair = (i > 0 ? "&" : "") + Uri.EscapeDataString(m_names[i]) + "=" +
                                      Uri.EscapeDataString(Encoding.UTF8.GetString(m_values[i]));
                        Write(body, pair);
                    }
                    return body.ToArray();
                }
                for (int i = 0; i < m_names.Count; i++)
                {
                    Write(body, "--" + m_boundary + "\r\n");
                    string disposition = "Content-Disposition: form-data; name=\"" + m_names[i] + "\"";
                    if (m_fileNames[i] != null)
                    {
                        disposition += "; filename=\"" + m_fileNames[i] + "\"";
                    }
                    Write(body, disposition + "\r\nContent-Type: " + m_types[i] + "\r\n\r\n");
                    body.Write(m_values[i], 0, m_values[i].Length);
                    Write(body, "\r\n");
                }
                Write(body, "--" + m_boundary + "--\r\n");
                return body.ToArray();
            }
        }

        private static void Write(Stream stream, string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            stream.Write(bytes, 0, bytes.Length);
        }
    }
}
