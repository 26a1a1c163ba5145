/*
 * Builds binary records by hand and checks that ConfigurationModel, FrameModel and PlaylistModel
 * read them with Load, each consuming exactly its own bytes. A sentinel or trailing byte after the
 * data shows that the reader stopped in the right place. A playlist stream carries no counts, so
 * Load fills the channels and frames the model already has.
 */
using System.IO;
using System.Text;
using PETWpf.Models;
using Xunit;

namespace PETWpf.Tests
{
    public class ModelLoadTests
    {
        private const int Sentinel = 0x5A5A5A5A;

        /// <summary>
        /// Writes one 820-byte frame record: a 400-byte UTF-16 name padded with zeros, a 400-byte
        /// block filled with 0xAB that must not end up in the name, the three ints, then two more
        /// ints (400 + 400 + 5 × 4).
        /// </summary>
        private static void WriteFrame(BinaryWriter bw, string name, int repeat, int front, int back)
        {
            byte[] unicode = new byte[400];
            Encoding.Unicode.GetBytes(name, 0, name.Length, unicode, 0);
            bw.Write(unicode);
            byte[] ignored = new byte[400];
            for (int i = 0; i < ignored.Length; i++)
            {
                ignored[i] = 0xAB;
            }
            bw.Write(ignored);
            bw.Write(repeat);
            bw.Write(front);
            bw.Write(back);
            bw.Write(123456);
            bw.Write(0);
        }

        /// <summary>
        /// Writes a 16-byte channel header: repeat, volume, interval and a trailing zero int.
        /// </summary>
        private static void WriteChannelHeader(BinaryWriter bw, int repeat, int volume, int interval)
        {
            bw.Write(repeat);
            bw.Write(volume);
            bw.Write(interval);
            bw.Write(0);
        }

        private static BinaryReader Reader(MemoryStream ms)
        {
            // The writer leaves the position at the end, so the stream is rewound before reading.
            ms.Position = 0;
            return new BinaryReader(ms);
        }

        [Fact]
        public void ConfigurationLoadReadsThreeValuesAndSkipsFourthByte()
        {
            MemoryStream ms = new MemoryStream(new byte[] { 1, 2, 3, 0xEE, 0x77 });
            ConfigurationModel config = new ConfigurationModel();
            BinaryReader br = Reader(ms);

            config.Load(br);

            Assert.Equal(1, config.SignalInputMode);
            Assert.Equal(2, config.OperationMode);
            Assert.Equal(3, config.SoundSuppressValue);
            // The next byte being 0x77 shows that Load read four bytes, skipped 0xEE, and went no
            // further.
            Assert.Equal(0x77, br.ReadByte());
        }

        [Theory]
        [InlineData("song.mp3")]
        [InlineData("\u4E00\u6708.mp3")] // its first UTF-16 byte is zero
        public void FrameLoadReadsWhole820ByteRecord(string name)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms);
            WriteFrame(bw, name, 7, 8, 9);
            bw.Write(Sentinel);
            FrameModel frame = new FrameModel();
            BinaryReader br = Reader(ms);

            frame.Load(br);

            Assert.Equal(name, frame.Name);
            Assert.Equal(7, frame.RepeatTimes);
            Assert.Equal(8, frame.FrontInterval);
            Assert.Equal(9, frame.BackInterval);
            Assert.Equal(Sentinel, br.ReadInt32());
        }

        [Fact]
        public void FrameLoadWithEmptyNameKeepsOldName()
        {
            MemoryStream ms = new MemoryStream();
            // An empty name leaves the 400-byte name block all zeros; Load keeps the existing Name
            // but still reads the counts that follow.
            WriteFrame(new BinaryWriter(ms), "", 2, 3, 4);
            FrameModel frame = new FrameModel { Name = "old.mp3" };

            frame.Load(Reader(ms));

            Assert.Equal("old.mp3", frame.Name);
            Assert.Equal(2, frame.RepeatTimes);
        }

        [Fact]
        public void PlaylistLoadFillsExistingChannelsAndFramesInPlace()
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms);
            // Configuration bytes 4, 5 and 6 plus a skipped fourth byte, so SoundSuppressValue
            // becomes 6.
            bw.Write(new byte[] { 4, 5, 6, 0 });
            WriteChannelHeader(bw, 3, -10, 100);
            WriteFrame(bw, "a.mp3", 1, 2, 3);
            WriteFrame(bw, "b.mp3", 4, 5, 6);
            WriteChannelHeader(bw, 7, -20, 200);
            WriteFrame(bw, "c.mp3", 7, 8, 9);
            bw.Write(Sentinel);

            // The model is shaped before loading, with two channels holding two frames and one
            // frame, matching the three frame records written above.
            PlaylistModel playlist = new PlaylistModel();
            ChannelModel first = playlist.AddChannel();
            FrameModel a = first.AddFrame();
            FrameModel b = first.AddFrame();
            ChannelModel second = playlist.AddChannel();
            FrameModel c = second.AddFrame();
            BinaryReader br = Reader(ms);

            playlist.Load(br);

            Assert.Equal(6, playlist.Configuration.SoundSuppressValue);
            // Load must keep the channel and frame objects added before it, in the same order, and
            // only overwrite their fields.
            Assert.Equal(new[] { first, second }, playlist.Channels);
            Assert.Equal(new[] { a, b }, first.Frames);
            Assert.Equal(new[] { c }, second.Frames);
            Assert.Equal(new[] { 3, -10, 100 }, new[] { first.RepeatTimes, first.VolumeReduction, first.Interval });
            Assert.Equal(new[] { 7, -20, 200 }, new[] { second.RepeatTimes, second.VolumeReduction, second.Interval });
            Assert.Equal(new[] { "a.mp3", "b.mp3", "c.mp3" }, new[] { a.Name, b.Name, c.Name });
            Assert.Equal(new[] { 4, 5, 6 }, new[] { b.RepeatTimes, b.FrontInterval, b.BackInterval });
            Assert.Equal(new[] { 7, 8, 9 }, new[] { c.RepeatTimes, c.FrontInterval, c.BackInterval });
            Assert.Equal(Sentinel, br.ReadInt32());
        }
    }
}
