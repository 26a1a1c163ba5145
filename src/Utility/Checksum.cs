/*
 * Appends and checks a trailing 32-bit checksum: the plain sum of every byte before it, stored as
 * an int after the data. WriteChecksum runs after the payload is written, and ReadChecksum runs
 * before parsing and leaves the stream rewound.
 */
using System.IO;

namespace PETWpf.Utility
{
    class Checksum
    {
        private Checksum() { }
        public static void WriteChecksum(BinaryWriter bw)
        {
            using (BinaryReader reader = new BinaryReader(bw.BaseStream))
            {
                // Sums from offset zero, so everything written through bw so far is covered.
                reader.BaseStream.Seek(0, SeekOrigin.Begin);
                int sum = 0;
                while (true)
                {
                    try
                    {
                        sum += reader.ReadByte();
                    }
                    catch (EndOfStreamException)
                    {
                        // Reading hit the end, so the sum is written there, after the data.
                        reader.BaseStream.Seek(0, SeekOrigin.End);
                        bw.Write(sum);
                        break;
                    }
                }
            }
        }

        public static bool ReadChecksum(BinaryReader br)
        {
            int sum = 0;
            if (br.BaseStream.Length == 0)
            {
                return false;
            }
            // The last four bytes are the stored sum; for example, data bytes 1, 2, 3 followed by
            // the int 6 give true.
            br.BaseStream.Seek(-4, SeekOrigin.End);
            int checksum = br.ReadInt32();
            long length = br.BaseStream.Length - 4;
            br.BaseStream.Seek(0, SeekOrigin.Begin);
            byte[] bytes = br.ReadBytes((int)length);
            foreach (byte b in bytes)
            {
                sum += b;
            }
            br.BaseStream.Seek(0, SeekOrigin.Begin);
            return sum == checksum;
        }
    }
}
