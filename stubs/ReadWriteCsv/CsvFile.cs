// Stand-in for ReadWriteCsv (third-party CSV helper): CsvFileWriter, a StreamWriter that also writes
// CsvRow values as CSV lines (a field holding a comma, a quote or a line break is quoted, and quotes
// inside it doubled).
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace ReadWriteCsv
{
    /// <summary>One CSV line: its fields, and the text last written or read for it.</summary>
    public class CsvRow : List<string>
    {
        public string LineText { get; set; }
    }

    public class CsvFileWriter : StreamWriter
    {
        public CsvFileWriter(string path, bool append) : base(path, append)
        {
        }

        public void WriteRow(CsvRow row)
        {
            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < row.Count; i++)
            {
                if (i > 0)
                {
                    builder.Append(',');
                }
                string field = row[i] ?? string.Empty;
                if (field.IndexOfAny(new[] { ',', '"', '\r', '\n' }) >= 0)
                {
                    builder.Append('"').Append(field.Replace("\"", "\"\"")).Append('"');
                }
                else
                {
                    builder.Append(field);
                }
            }
            row.LineText = builder.ToString();
            WriteLine(row.LineText);
        }
    }
}
