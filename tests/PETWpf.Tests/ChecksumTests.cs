/*
 * Tests that a checksum appended by Checksum.WriteChecksum is accepted by Checksum.ReadChecksum,
 * that altering the data or passing an empty stream makes the check fail, and that reading the
 * checksum does not move the stream position.
 */
using System.IO;
using PETWpf.Utility;
using Xunit;

namespace PETWpf.Tests
{
    public class ChecksumTests
    {
        /// <summary>
        /// Returns the body followed by the checksum that WriteChecksum adds; ToArray copies the
        /// whole stream regardless of the current position.
        /// </summary>
        private static byte[] WithChecksum(byte[] body)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms);
            bw.Write(body);
            Checksum.WriteChecksum(bw);
            return ms.ToArray();
        }

        private static bool IsValid(byte[] data)
        {
            using (BinaryReader br = new BinaryReader(new MemoryStream(data)))
            {
                return Checksum.ReadChecksum(br);
            }
        }

        [Fact]
        public void WrittenChecksumReadsBackValid()
        {
            Assert.True(IsValid(WithChecksum(new byte[] { 1, 200, 255, 7, 0, 99 })));
        }

        [Fact]
        public void ChangedByteMakesChecksumInvalid()
        {
            byte[] data = WithChecksum(new byte[] { 1, 200, 255, 7, 0, 99 });
            // Lowers the body's 255 to 254, a change inside the checked data that cannot wrap
            // around.
            data[2]--;
            Assert.False(IsValid(data));
        }

        [Fact]
        public void EmptyStreamIsInvalid()
        {
            Assert.False(IsValid(new byte[0]));
        }

        [Fact]
        public void ReadChecksumLeavesPositionAtStart()
        {
            using (BinaryReader br = new BinaryReader(new MemoryStream(WithChecksum(new byte[] { 5, 6, 7 }))))
            {
                Checksum.ReadChecksum(br);
                Assert.Equal(0, br.BaseStream.Position);
            }
        }
    }
}
