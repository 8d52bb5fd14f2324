// Stand-in for ReadWriteCsv (third-party CSV helper): CsvFileWriter, a StreamWriter.
using System.IO;

namespace ReadWriteCsv
{
    public class CsvFileWriter : StreamWriter
    {
        public CsvFileWriter(string path, bool append) : base(path, append)
        {
        }
    }
}
