/*
 * Holds one channel's frame list together with its repeat count, volume reduction and interval,
 * and reads and writes them as four Int32 values followed by each frame's own data. The copy
 * constructor gives the copy new FrameModel instances built from each source frame. Save writes no
 * frame count, so Load fills only the frames already in Frames. The list must therefore hold as
 * many frames as were saved before Load is called.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace PETWpf.Models
{
    [Serializable()]
    public class ChannelModel : ModelBase, IModelSerialize
    {
        public List<FrameModel> Frames { get; private set; }

        public ChannelModel()
        {
            Frames = new List<FrameModel>();
            // Defaults are one repetition and a volume reduction of -30, while Interval stays 0.
            RepeatTimes = 1;
            VolumeReduction = -30;
        }

        public ChannelModel(ChannelModel channel) : this()
        {
            foreach (FrameModel frame in channel.Frames)
            {
                Frames.Add(new FrameModel(frame));
            }
            RepeatTimes = channel.RepeatTimes;
            VolumeReduction = channel.VolumeReduction;
            Interval = channel.Interval;
        }

        public FrameModel AddFrame()
        {
            FrameModel frame = new FrameModel();
            Frames.Add(frame);
            return frame;
        }

        public FrameModel InsertFrame(int index)
        {
            FrameModel frame = new FrameModel();
            Frames.Insert(index, frame);
            return frame;
        }

        /// <summary>
        /// Unlike InsertFrame, this stores the caller's own frame object, so later changes to that
        /// object show up in this channel.
        /// </summary>
        public FrameModel InsertSpecifiedFrame(int index, FrameModel frame)
        {
            Frames.Insert(index, frame);
            return frame;
        }

        public void RemoveFrame(int index)
        {
            Frames.RemoveAt(index);
        }

        public void RemoveAll()
        {
            Frames.Clear();
        }

        public int RepeatTimes { get; set; }
        public int VolumeReduction { get; set; }
        public int Interval { get; set; }

        public void Save(BinaryWriter bw)
        {
            bw.Write(RepeatTimes);
            bw.Write(VolumeReduction);
            bw.Write(Interval);
            // Reserved Int32 slot that is always written as 0 and skipped by Load, so both sides
            // must change together if the layout changes.
            bw.Write((int)0);
            foreach (FrameModel frame in Frames)
            {
                frame.Save(bw);
            }
        }

        public void Load(BinaryReader br)
        {
            RepeatTimes = br.ReadInt32();
            VolumeReduction = br.ReadInt32();
            Interval = br.ReadInt32();
            br.ReadInt32();   //Reserved
            // Frames are read in list order, which matches the order Save wrote them.
            foreach (FrameModel frame in Frames)
            {
                frame.Load(br);
            }
        }
    }
}
