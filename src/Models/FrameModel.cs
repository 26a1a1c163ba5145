/*
 * Stores one playlist frame as a fixed 820-byte record: a file name in the temporary folder, a
 * repeat count and two intervals. Save writes the name as UTF-16 and as ANSI text into two
 * 400-byte blocks, then five 32-bit integers. Load reads the same layout back but takes the name
 * only from the UTF-16 block.
 */
using System;
using System.IO;
using System.Text;
using PETWpf.Utility;

namespace PETWpf.Models
{
    [Serializable]
    public class FrameModel : ModelBase, IModelSerialize
    {
        #region Initialization

        public FrameModel()
        {
            // A new frame plays once by default, and both intervals start at zero.
            RepeatTimes = 1;
        }

        public FrameModel(FrameModel frame)
        {
            Name = frame.Name;
            RepeatTimes = frame.RepeatTimes;
            FrontInterval = frame.FrontInterval;
            BackInterval = frame.BackInterval;
        }

        #endregion

        #region Property (Public)

        public string Name { get; set; }
        public int RepeatTimes { get; set; }
        public int FrontInterval { get; set; }
        public int BackInterval { get; set; }

        /// <summary>
        /// File length in bytes, where the path is Name appended directly to the temporary folder
        /// path; 0 when Name is null or no such file exists.
        /// </summary>
        public long Size 
        {
            get
            {
                string filePath = Name;
                if (filePath != null)
                {
                    filePath = DirectoryUtility.AbsoluteTemporayFolder + filePath;
                    if (File.Exists(filePath))
                    {
                        FileInfo fileInfo = new FileInfo(filePath);
                        return fileInfo.Length;
                    }
                }
                return 0;
            }
        }

        #endregion

        #region Method (Public)

        public void Save(BinaryWriter bw)
        {
            if (Name != null)
            {
                // 400 bytes hold 200 UTF-16 characters, so a longer name makes GetBytes throw; any
                // unused bytes stay zero as padding.
                byte[] buffer = new byte[400];
                Encoding.Unicode.GetBytes(Name.ToCharArray(), 0, Name.Length, buffer, 0);
                bw.Write(buffer);

                for (int i = 0; i < buffer.Length; i++)
                {
                    buffer[i] = 0;
                }
                // Code page 0 gives the system's ANSI code page, as App registers the code-pages
                // provider.
                Encoding.GetEncoding(0).GetBytes(Name.ToCharArray(), 0, Name.Length, buffer, 0);
                bw.Write(buffer);
            }
            else
            {
                // A null name still fills both 400-byte blocks, so the integers that follow keep
                // their offsets.
                for (int i = 0; i < 800; i++)
                {
                    bw.Write((byte)0);
                }
            }

            bw.Write(RepeatTimes);
            bw.Write(FrontInterval);
            bw.Write(BackInterval);
            // Size is measured from the file at save time, and the final integer is always 0.
            bw.Write((int)Size);
            bw.Write(0);
        }

        public void Load(BinaryReader br)
        {
            byte[] buffer = br.ReadBytes(400);
            // A zero first character means no name was saved, and Name keeps its current value.
            if (buffer[0] != 0 || buffer[1] != 0)
            {
                Name = Encoding.Unicode.GetString(buffer).Trim(new char[] { '\0' });
            }

            // The ANSI block is read only to skip it, and the stored size and trailing zero below
            // are discarded as well.
            buffer = br.ReadBytes(400);
            RepeatTimes = br.ReadInt32();
            FrontInterval = br.ReadInt32();
            BackInterval = br.ReadInt32();
            br.ReadInt32();
            br.ReadInt32();
        }

        #endregion

    }
}
