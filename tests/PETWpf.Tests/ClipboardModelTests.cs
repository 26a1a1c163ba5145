/*
 * Checks that clipboard content holds its own copy of a frame or channel, so editing the source
 * after copying does not change what would be pasted.
 */
using PETWpf.Models;
using Xunit;

namespace PETWpf.Tests
{
    public class ClipboardModelTests
    {
        [Fact]
        public void ContentIsACopyUnaffectedByLaterEdits()
        {
            FrameModel frame = new FrameModel { Name = "a.mp3", RepeatTimes = 2, FrontInterval = 3, BackInterval = 4 };
            ClipboardFrameModelContent frameContent = new ClipboardFrameModelContent(frame, 1, 2);
            ChannelModel channel = new ChannelModel();
            channel.Frames.Add(new FrameModel { Name = "b.mp3", RepeatTimes = 5 });
            ClipboardChannelModelContent channelContent = new ClipboardChannelModelContent(channel, 0);

            // Every field compared below is changed on the source, so any shared reference would
            // show up as a failed assertion.
            frame.Name = "changed.mp3";
            frame.RepeatTimes = 9;
            frame.FrontInterval = 9;
            frame.BackInterval = 9;
            channel.Frames[0].Name = "changed.mp3";
            channel.Frames[0].RepeatTimes = 9;
            // A frame added to the source channel must not appear in the copy; Assert.Single
            // checks this by requiring exactly one frame there.
            channel.AddFrame();

            Assert.Equal("a.mp3", frameContent.Content.Name);
            Assert.Equal(2, frameContent.Content.RepeatTimes);
            Assert.Equal(3, frameContent.Content.FrontInterval);
            Assert.Equal(4, frameContent.Content.BackInterval);
            Assert.Single(channelContent.Content.Frames);
            Assert.Equal("b.mp3", channelContent.Content.Frames[0].Name);
            Assert.Equal(5, channelContent.Content.Frames[0].RepeatTimes);
        }
    }
}
