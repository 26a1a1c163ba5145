/*
 * Exposes the program's settings through one shared instance, and each property reads and writes
 * the settings store under its own property name. User-scoped values have setters and change per
 * user. Application-scoped values have only getters, so code can read them but not change them
 * while the program runs.
 */
using System.Configuration;
using System.Windows;

namespace PETWpf.Properties
{
    /// <summary>
    /// The program's settings. User settings are kept per user and saved when the program exits;
    /// the folders end with a path separator, because callers append file names directly.
    /// </summary>
    public sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the single instance so that setting accesses through Default are
        /// synchronized across threads; every caller shares this one wrapper.
        /// </summary>
        private static readonly Settings _default = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return _default; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string OpenFileInitialDirectory
        {
            // Each indexer key must match its property name, because ApplicationSettingsBase looks
            // up the setting's attributes and type by that name.
            get { return (string)this["OpenFileInitialDirectory"]; }
            set { this["OpenFileInitialDirectory"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string Workspace
        {
            // SaveAsPlaylistCommand builds the saved file's path by appending the playlist name
            // and suffix straight to this value, so with the empty default the path is relative to
            // the current directory.
            get { return (string)this["Workspace"]; }
            set { this["Workspace"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int Language
        {
            get { return (int)this["Language"]; }
            set { this["Language"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool ShowAudioLibrary
        {
            get { return (bool)this["ShowAudioLibrary"]; }
            set { this["ShowAudioLibrary"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool ShowWelcome
        {
            get { return (bool)this["ShowWelcome"]; }
            set { this["ShowWelcome"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("220")]
        public GridLength AudioLibraryWidth
        {
            // The default string 220 is converted by GridLength's type converter into a fixed
            // width of 220 device-independent pixels.
            get { return (GridLength)this["AudioLibraryWidth"]; }
            set { this["AudioLibraryWidth"] = value; }
        }

        /// <summary>
        /// Application-scoped and without a setter, so the value comes from the default or the
        /// application's configuration and cannot be changed from code.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("Temp\\")]
        public string TemporaryFolder
        {
            get { return (string)this["TemporaryFolder"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("Library\\")]
        public string LibraryFolder
        {
            get { return (string)this["LibraryFolder"]; }
        }

        /// <summary>
        /// This has the same default folder as TemporaryFolder.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("Temp\\")]
        public string LibraryTempFolder
        {
            get { return (string)this["LibraryTempFolder"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("Audio\\")]
        public string AudioFolder
        {
            get { return (string)this["AudioFolder"]; }
        }

        /// <summary>
        /// The four parts default to 1, 0, 0 and 0 and, like the folders, are read-only.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("1")]
        public int MajorVer
        {
            get { return (int)this["MajorVer"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("0")]
        public int MinorVer
        {
            get { return (int)this["MinorVer"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("0")]
        public int Revision
        {
            get { return (int)this["Revision"]; }
        }

        [ApplicationScopedSetting]
        [DefaultSettingValue("0")]
        public int BuildVer
        {
            get { return (int)this["BuildVer"]; }
        }
    }
}
