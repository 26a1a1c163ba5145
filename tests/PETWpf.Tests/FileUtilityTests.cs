/*
 * Checks that ModifyAndCopyMP3File writes the source without its last byte to the destination and
 * leaves the source unchanged.
 */
using System.IO;
using PETWpf.Utility;
using Xunit;

namespace PETWpf.Tests
{
    public class FileUtilityTests
    {
        [Fact]
        public void ModifyAndCopyMP3FileDropsLastByte()
        {
            string src = Path.GetTempFileName();
            string dst = Path.GetTempFileName();
            try
            {
                // Five bytes go in, so the destination should hold only the first four.
                File.WriteAllBytes(src, new byte[] { 10, 20, 30, 40, 50 });
                FileUtility.ModifyAndCopyMP3File(src, dst);
                Assert.Equal(new byte[] { 10, 20, 30, 40 }, File.ReadAllBytes(dst));
                Assert.Equal(new byte[] { 10, 20, 30, 40, 50 }, File.ReadAllBytes(src));
            }
            finally
            {
                // Both temporary files are removed even when an assertion fails.
                File.Delete(src);
                File.Delete(dst);
            }
        }
    }
}
