/*
 * Describes a hardware type as plain data: its name, id, channel and playback limits, an image
 * file name, and a flash size net of a reserved part. It also holds three name-keyed lookup tables
 * for signal input modes, operation modes and sound suppress values, each with a default value
 * kept alongside. SignalInputMode pairs a mode index with a flag saying whether that mode supports
 * suppression.
 */
using System;
using System.Collections.Generic;

namespace PETWpf.Models
{
    public class SignalInputMode
    {
        /// <summary>
        /// Both values are fixed here; their setters are private, so a mode cannot change after
        /// construction.
        /// </summary>
        public SignalInputMode(int modeIndex, bool isSupportSuppress)
        {
            ModeIndex = modeIndex;
            IsSupportSuppress = isSupportSuppress;
        }


        public int ModeIndex
        {
            get;
            private set;
        }

        public bool IsSupportSuppress
        {
            get;
            private set;
        }
    }

    [Serializable]
    public class HardwareTypeModel : ModelBase
    {

        public HardwareTypeModel()
        {
            // The three tables start empty and their setters are private, so callers fill these
            // same instances rather than replacing them.
            SignalInputModeCollection = new Dictionary<string, SignalInputMode>();
            OperationModeCollection = new Dictionary<string, int>();
            SoundSuppressValueCollection = new Dictionary<string, int>();
        }
        /// <summary>
        /// Name of the hardware type.
        /// </summary>
        public string Name { get; set; }


        /// <summary>
        /// Model identification.
        /// </summary>
        public int ModelId { get; set; }


        /// <summary>
        /// Maximum output channels.
        /// </summary>
        public int MaxChannels { get; set; }


        public int FlashMemorySize { get; set; }
        public int FlashMemoryReservedSize { get; set; }
        public int ActualFlashMemorySize
        {
            get
            {
                // Computed on every read, not stored: a size of 1024 with 64 reserved gives 960,
                // and the result is negative if the reserved size exceeds the total.
                return FlashMemorySize - FlashMemoryReservedSize;
            }
        }


        public int MaxPlaybackTime { get; set; }

        public string ImageFileName { get; set; }


        public Dictionary<string, SignalInputMode> SignalInputModeCollection { get; private set; }
        public Dictionary<string, int> OperationModeCollection { get; private set; }
        public Dictionary<string, int> SoundSuppressValueCollection { get; private set; }

        public int DefaultSignalInputMode { get; set; }
        public int DefaultOperationMode { get; set; }
        public int DefaultSoundSuppressValue { get; set; }
    }
}
