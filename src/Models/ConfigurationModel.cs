/*
 * Holds three device settings, fills them from a hardware type's defaults, and writes or reads
 * them as a fixed four-byte record. The record is one byte per setting followed by a zero byte
 * that Load reads and discards, so Save and Load must keep the same order.
 */
using System;
using System.IO;

namespace PETWpf.Models
{
    [Serializable]
    public class ModelBase
    {
    }

    [Serializable]
    public class ConfigurationModel : ModelBase, IModelSerialize
    {
        public int SignalInputMode { get; set; }
        public int OperationMode { get; set; }
        public int SoundSuppressValue { get; set; }
        
        public void RestoreDefault(HardwareTypeModel hardwareType)
        {
            SignalInputMode = hardwareType.DefaultSignalInputMode;
            OperationMode = hardwareType.DefaultOperationMode;
            SoundSuppressValue = hardwareType.DefaultSoundSuppressValue;
        }

        public void Save(BinaryWriter bw)
        {
            // Each value is cast to a byte and keeps only its low eight bits, so 300 would be
            // stored as 44.
            bw.Write((byte)SignalInputMode);
            bw.Write((byte)OperationMode);
            bw.Write((byte)SoundSuppressValue);
            bw.Write((byte)0);
        }

        public void Load(BinaryReader br)
        {
            SignalInputMode = br.ReadByte();
            OperationMode = br.ReadByte();
            SoundSuppressValue = br.ReadByte();
            br.ReadByte();
        }
    }
}
