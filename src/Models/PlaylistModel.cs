/*
 * Holds a playlist as a configuration plus an ordered list of channels, with methods to add,
 * insert and remove channels by index. Save and Load stream the configuration first and then each
 * channel in list order.
 */
using System.Collections.Generic;
using System.IO;

namespace PETWpf.Models
{
    public class PlaylistModel : ModelBase, IModelSerialize
    {
        public static readonly string PLAYLIST_FILE_SUFFIX = ".spl";

        #region Initialization

        public PlaylistModel()
        {
            Configuration = new ConfigurationModel();
            Channels = new List<ChannelModel>();
        }

        #endregion

        #region Property (Public)

        public ConfigurationModel Configuration { get; private set; }
        public List<ChannelModel> Channels { get; private set; }
        public HardwareTypeModel HardwareType { get; set; }

        #endregion

        #region Method (Public)

        public ChannelModel AddChannel()
        {
            ChannelModel channel = new ChannelModel();
            Channels.Add(channel);

            return channel;
        }

        public ChannelModel InsertChannel(int index)
        {
            ChannelModel channel = new ChannelModel();
            Channels.Insert(index, channel);

            return channel;
        }

        /// <summary>
        /// Unlike InsertChannel, this inserts the channel the caller passes in rather than a new
        /// one.
        /// </summary>
        public ChannelModel InsertSpecifiedChannel(int index, ChannelModel channel)
        {
            Channels.Insert(index, channel);

            return channel;
        }

        public void RemoveChannel(int index)
        {
            Channels.RemoveAt(index);
        }

        public void RemoveAllChannel()
        {
            Channels.Clear();
        }

        public void Save(BinaryWriter bw)
        {
            Configuration.Save(bw);

            foreach (ChannelModel channelModel in Channels)
            {
                // Channels beyond HardwareType.MaxChannels are not written, so HardwareType must
                // be set before saving; with a limit of 4, only indices 0 to 3 are saved.
                if (Channels.IndexOf(channelModel) >= HardwareType.MaxChannels)
                {
                    break;
                }
                channelModel.Save(bw);
            }
        }

        public void Load(BinaryReader br)
        {
            Configuration.Load(br);

            // Load reads one record into each channel already in the list, so the list must hold
            // as many channels as were saved before it is called.
            foreach (ChannelModel channelModel in Channels)
            {
                channelModel.Load(br);
            }
        }

        #endregion
    }
}
