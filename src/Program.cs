/*
 * Removes any bytes before the first JPEG start-of-image marker (0xFF 0xD8) in a file. The whole
 * input is read into memory and the reader closed, then the tail from the marker onward is written
 * to the output path, which may be the input path itself.
 */
using System;
using System.IO;
using System.Linq;

namespace CleanJPEG
{
    class Program
    {
        static void Main(string[] args)
        {
            // With no arguments nothing happens.
            if (args.Length >= 1)
            {
                var inputFileName = args[0];
                // With one argument the input file is overwritten in place.
                var outputFileName = args.Length == 1 ? args[0] : args[1];

                if (!File.Exists(inputFileName)) throw new FileNotFoundException("Input file not found.", inputFileName);

                var bytes = GetBytesFromFile(inputFileName);

                // If no marker is found it stays 0 and the file is copied unchanged; a marker at
                // index 3 in a 10-byte file gives a 7-byte output.
                var marker = 0;
                // Stopping at Length - 1 keeps bytes[i + 1] in range.
                for (var i = 0; i < bytes.Length - 1; i++)
                {
                    if (bytes[i] == 0xFF && bytes[i + 1] == 0xD8)
                    {
                        marker = i;
                        break;
                    }
                }

                var dest = new byte[bytes.Length - marker];
                Array.Copy(bytes, marker, dest, 0, bytes.Length - marker);
                ByteArrayToFile(outputFileName, dest);
            }
        }

        static byte[] GetBytesFromFile(string file)
        {
            var reader = new BinaryReader(new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.None))
                             {BaseStream = {Position = 0}};
            var bytes = ReadAllBytes(reader);
            reader.Close();
            return bytes;
        }

        static byte[] ReadAllBytes(BinaryReader reader)
        {
            using (var s = new MemoryStream())
            {
                var b = new byte[4096];
                int i;
                // Read returns 0 only at end of stream, and only the i bytes actually read are
                // copied.
                while ((i = reader.Read(b, 0, b.Length)) != 0)
                    s.Write(b, 0, i);

                return s.ToArray();
            }
        }

        static void ByteArrayToFile(string fileName, byte[] byteArray)
        {
            // FileMode.Create truncates an existing file before writing.
            using (var fs = new FileStream(fileName, FileMode.Create, FileAccess.Write))
            {
                fs.Write(byteArray, 0, byteArray.Length);
            }
        }
    }
}
