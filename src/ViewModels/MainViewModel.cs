/*
 * Ties the playlist grid, audio library, model selection and MP3 player together for the main
 * window. It turns settings into view state (language, library panel width, welcome flag) and
 * builds the window title and status-bar figures from the selected grid cell. It also mirrors
 * player start and stop events onto grid cells and rows. Saving and loading pair a binary playlist
 * file, guarded by Checksum and a version check, with an audio folder beside it, staging MP3 files
 * through the application's temporary folder. The sub-view-model, player and command properties
 * must be assigned before the view loads, since OnViewLoaded uses them.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using Theme.Unofficial.ViewBase;
using PETWpf.Models;
using PETWpf.Views.Dialogs;
using PETWpf.ViewModels.Commands;
using System.Windows.Controls;
using PETWpf.Models.Enumerations;
using PETWpf.Utility;
using PETWpf.Properties;
using PETWpf.Utility.UndoRedo;
using System.Windows.Threading;
using PETWpf.Custom;

namespace PETWpf.ViewModels
{
    public class MainViewModel : ViewModelBase
    {
        /// <summary>
        /// Pack URIs of the per-language resource dictionaries, resolved against the application's
        /// site of origin; ChangeUILanguage puts one of them into the first merged dictionary slot.
        /// </summary>
        private const string LANGUAGE_RESOURCE_ENGLISH  = "pack://siteOfOrigin:,,,/Resource/Langs/en-US.xaml";
        private const string LANGUAGE_RESOURCE_JAPANESE = "pack://siteOfOrigin:,,,/Resource/Langs/ja-JP.xaml";
        private const string LANGUAGE_RESOURCE_GERMANY  = "pack://siteOfOrigin:,,,/Resource/Langs/de-GE.xaml";
        private const string LANGUAGE_RESOURCE_FRENCH   = "pack://siteOfOrigin:,,,/Resource/Langs/fr-FR.xaml";
        private const string LANGUAGE_RESOURCE_SPANISH  = "pack://siteOfOrigin:,,,/Resource/Langs/es-ES.xaml";
        private const string LANGUAGE_RESOURCE_ITALIAN  = "pack://siteOfOrigin:,,,/Resource/Langs/it-IT.xaml";
        private const string LANGUAGE_RESOURCE_CHINESE  = "pack://siteOfOrigin:,,,/Resource/Langs/zh-CN.xaml";

        private bool _isPlaying = false;
        private string _statusBarText = null;
        /// <summary>
        /// Path of the current playlist file; it is null until a playlist is saved or loaded, and
        /// NewPlaylist resets it, which keeps the window title bare.
        /// </summary>
        private string _currentPlaylistName = null;
        private bool _isModified = false;

        /// <summary>
        /// Base gets nulls; DataGridViewModel, Player and the commands are set through their
        /// properties afterwards, and the members below dereference them without null checks.
        /// </summary>
        public MainViewModel() : base(null, null) { }

        public DataGridViewModel DataGridViewModel { get; set; }
        public LibraryTreeViewModel LibraryTreeViewModel { get; set; }
        public ModelSelectionViewModel ModelSelectionViewModel { get; set; }
        public MP3Player Player { get; set; }

        public string WindowTitle
        {
            get 
            { 
                string ret = Application.Current.Resources["WindowTitle"].ToString();

                // Example: with title "T", file "list1" and unsaved edits, the result is "T -
                // list1*"; an empty grid or no file gives just "T".
                if (this.DataGridViewModel.IsEmpty || _currentPlaylistName == null)
                {
                    return ret;
                }
                else
                {
                    if (IsModified)
                    {
                        return ret + " - " + CurrentPlaylistFile + "*";
                    }
                    else
                    {
                        return ret + " - " + CurrentPlaylistFile;
                    }
                }
            }
        }

        public bool IsModified
        {
            get
            {
                return _isModified;
            }
            // Raises WindowTitle so the asterisk follows the flag, and refreshes the status-bar
            // figures along with it.
            set
            {
                _isModified = value;
                OnPropertyChanged("WindowTitle");
                UpdateStatusBarInformation();
            }
        }

        public string CurrentPlaylistFile
        {
            get { return _currentPlaylistName; }
            // Only WindowTitle depends on the name, so that is the only change raised.
            set 
            {
                _currentPlaylistName = value;
                OnPropertyChanged("WindowTitle");
            }
        }

        /// <summary>
        /// Stored in settings as the enum's int value; setting it switches the interface language
        /// at once through ChangeUILanguage.
        /// </summary>
        public LANGUAGE Language
        {
            get { return (LANGUAGE)Settings.Default.Language; }
            set 
            { 
                Settings.Default.Language = (int)value;
                OnPropertyChanged("Language");
                ChangeUILanguage(value);
            }
        }

        public bool IsPlaying
        {
            get
            {
                return _isPlaying;
            }

            set
            {
                _isPlaying = value;
                OnPropertyChanged("IsPlaying");
            }
        }

        public bool ShowAudioLibrary
        {
            get { return Settings.Default.ShowAudioLibrary; }
            
            set 
            { 
                Settings.Default.ShowAudioLibrary = value;
                // AudioLibraryWidth is computed from this flag, so its binding is refreshed too.
                OnPropertyChanged("ShowAudioLibrary");
                OnPropertyChanged("AudioLibraryWidth");
            }
        }


        public GridLength AudioLibraryWidth
        {
            get
            {
                // A hidden library reports zero width while the stored width is kept, so showing
                // it again restores the earlier width.
                if (Settings.Default.ShowAudioLibrary)
                {
                    return Settings.Default.AudioLibraryWidth;
                }
                else
                {
                    return new GridLength(0);
                }
            }

            set
            {
                // Zero widths are ignored, so a collapsed column writing its width back cannot
                // overwrite the saved one.
                if (value.Value != 0)
                {
                    Settings.Default.AudioLibraryWidth = value;
                    OnPropertyChanged("AudioLibraryWidth");
                }
            }
        }


        public string StatusBarText
        {
            get
            {
                return _statusBarText;
            }
            set
            {
                _statusBarText = value;
                OnPropertyChanged("StatusBarText");
            }
        }

        /// <summary>
        /// Selection-derived value for the status bar, with -1 meaning no cell is selected; the
        /// channel index comes from the selected cell's parent row.
        /// </summary>
        public int CurrentChannelIndex
        {
            get
            {
                if (this.DataGridViewModel.SelectedCell == null)
                {
                    return -1;
                }
                else
                {
                    return this.DataGridViewModel.SelectedCell.Parent.ItemIndex;
                }
            }
        }

        public int CurrentFrameIndex
        {
            get
            {
                if (this.DataGridViewModel.SelectedCell == null)
                {
                    return -1;
                }
                else
                {
                    return this.DataGridViewModel.SelectedCell.CellIndex;
                }
            }
        }

        /// <summary>
        /// Reads the selected cell's repeat count, returning -1 when nothing is selected, as the
        /// two interval properties below also do.
        /// </summary>
        public int CurrentFrameRepeatTimes
        {
            get
            {
                if (this.DataGridViewModel.SelectedCell != null)
                {
                    return this.DataGridViewModel.SelectedCell.RepeatTimes;
                }
                else
                {
                    return -1;
                }
            }
        }

        public int CurrentFrameFrontInterval
        {
            get
            {
                if (this.DataGridViewModel.SelectedCell != null)
                {
                    return this.DataGridViewModel.SelectedCell.FrontInterval;
                }
                else
                {
                    return -1;
                }
            }
        }

        public int CurrentFrameBackInterval
        {
            get
            {
                if (this.DataGridViewModel.SelectedCell != null)
                {
                    return this.DataGridViewModel.SelectedCell.BackInterval;
                }
                else
                {
                    return -1;
                }
            }
        }

        /// <summary>
        /// Backed by the ShowWelcome setting; OnViewLoaded executes WelcomeCommand when that
        /// setting is false.
        /// </summary>
        public bool IsShowWelcome
        {
            get
            {
                return Settings.Default.ShowWelcome;
            }
            set
            {
                Settings.Default.ShowWelcome = value;
                OnPropertyChanged("IsShowWelcome");
            }
        }

        /// <summary>
        /// The five status-bar properties are computed and have no setters, so only this method
        /// raises their change events; call it whenever the selection or the selected cell's values
        /// change.
        /// </summary>
        public void UpdateStatusBarInformation()
        {
            OnPropertyChanged("CurrentChannelIndex");
            OnPropertyChanged("CurrentFrameIndex");
            OnPropertyChanged("CurrentFrameRepeatTimes");
            OnPropertyChanged("CurrentFrameFrontInterval");
            OnPropertyChanged("CurrentFrameBackInterval");
        }

        /// <summary>
        /// Swaps index 0 of the application's merged dictionaries, so the language dictionary must
        /// sit first in that list. A value with no case keeps the current dictionary but still runs
        /// the refresh below.
        /// </summary>
        private void ChangeUILanguage(LANGUAGE targetLanguage)
        {
            switch (targetLanguage)
            {
                case LANGUAGE.English:
                    App.Current.Resources.MergedDictionaries[0] = new System.Windows.ResourceDictionary() { Source = new System.Uri(LANGUAGE_RESOURCE_ENGLISH, System.UriKind.RelativeOrAbsolute) };
                    break;
                case LANGUAGE.Japanese:
                    App.Current.Resources.MergedDictionaries[0] = new System.Windows.ResourceDictionary() { Source = new System.Uri(LANGUAGE_RESOURCE_JAPANESE, System.UriKind.RelativeOrAbsolute) };
                    break;
                case LANGUAGE.French:
                    App.Current.Resources.MergedDictionaries[0] = new System.Windows.ResourceDictionary() { Source = new System.Uri(LANGUAGE_RESOURCE_FRENCH, System.UriKind.RelativeOrAbsolute) };
                    break;
                case LANGUAGE.Germany:
                    App.Current.Resources.MergedDictionaries[0] = new System.Windows.ResourceDictionary() { Source = new System.Uri(LANGUAGE_RESOURCE_GERMANY, System.UriKind.RelativeOrAbsolute) };
                    break;
                case LANGUAGE.Spanish:
                    App.Current.Resources.MergedDictionaries[0] = new System.Windows.ResourceDictionary() { Source = new System.Uri(LANGUAGE_RESOURCE_SPANISH, System.UriKind.RelativeOrAbsolute) };
                    break;
                case LANGUAGE.Italian:
                    App.Current.Resources.MergedDictionaries[0] = new System.Windows.ResourceDictionary() { Source = new System.Uri(LANGUAGE_RESOURCE_ITALIAN, System.UriKind.RelativeOrAbsolute) };
                    break;
                case LANGUAGE.Chinese:
                    App.Current.Resources.MergedDictionaries[0] = new System.Windows.ResourceDictionary() { Source = new System.Uri(LANGUAGE_RESOURCE_CHINESE, System.UriKind.RelativeOrAbsolute) };
                    break;
                default:
                    break;
            }

            // Text already built from resources does not follow the swap, so the title, status
            // text, column headers and cell tool tips are rebuilt in the new language.
            this.OnPropertyChanged("WindowTitle");
            // This also replaces whatever status message was showing with the Ready text.
            this.StatusBarText = Application.Current.Resources["StatusBarReady"] as string;
            this.DataGridViewModel.UpdateColumnHeaderText();
            this.DataGridViewModel.UpdateCellsToolTips();
        }

        #region Commands

        /// <summary>
        /// These commands are assigned from outside, and OnViewLoaded executes WelcomeCommand, so
        /// it must be set before the view loads.
        /// </summary>
        public ICommand ViewLoadedEvent { get; set; }
        public ICommand NewCommand { get; set; }
        public ICommand OpenCommand { get; set; }
        public ICommand ExportCSVCommand { get; set; }
        public ICommand SaveCommand { get; set; }
        public ICommand SaveAsCommand { get; set; }
        public ICommand PlayCommand { get; set; }
        public ICommand ExitCommand { get; set; }
        public ICommand AboutCommand { get; set; }
        public ICommand HelpCommand { get; set; }
        public ICommand ChangeLanguageCommand { get; set; }
        public ICommand WelcomeCommand { get; set; }
        #endregion
        #region Method

        /// <summary>
        /// Each player handler recomputes IsPlaying from both player flags instead of setting it
        /// outright, because a channel can still be playing when one of its frames stops.
        /// </summary>
        public void OnFrameStoped(object sender, EventArgs e)
        {
            MP3Player sdr = sender as MP3Player;
            if (sdr != null)
            {
                this.IsPlaying = this.Player.IsChannelPlaying || this.Player.IsFramePlaying;

                // Maps the player's frame model back to its grid cell, which is then unmarked and
                // focused.
                var vm = this.DataGridViewModel.FindViewModelByModel(sdr.PlayingFrameModel) as DataGridCellViewModel;
                if (vm != null)
                {
                    vm.IsPlaying = false;
                    vm.Focus();
                }

                UpdateStatusBarInformation();
            }
        }

        public void OnChannelStoped(object sender, EventArgs e)
        {
            MP3Player sdr = sender as MP3Player;
            if (sdr != null)
            {
                this.IsPlaying = this.Player.IsChannelPlaying || this.Player.IsFramePlaying;

                // Rows are marked without being focused, unlike cells.
                var vm = this.DataGridViewModel.FindViewModelByModel(sdr.PlayingChannelModel) as DataGridItemViewModel;
                if (vm != null)
                {
                    vm.IsPlaying = false;
                }
                UpdateStatusBarInformation();
            }
        }

        public void OnFrameStarted(object sender, EventArgs e)
        {
            MP3Player sdr = sender as MP3Player;
            if (sdr != null)
            {
                this.IsPlaying = this.Player.IsChannelPlaying || this.Player.IsFramePlaying;

                var vm = this.DataGridViewModel.FindViewModelByModel(sdr.PlayingFrameModel) as DataGridCellViewModel;
                if (vm != null)
                {
                    vm.IsPlaying = true;
                    vm.Focus();
                }
                UpdateStatusBarInformation();
            }
        }

        public void OnChannelStarted(object sender, EventArgs e)
        {
            MP3Player sdr = sender as MP3Player;
            if (sdr != null)
            {
                this.IsPlaying = this.Player.IsChannelPlaying || this.Player.IsFramePlaying;

                var vm = this.DataGridViewModel.FindViewModelByModel(sdr.PlayingChannelModel) as DataGridItemViewModel;
                if (vm != null)
                {
                    vm.IsPlaying = true;
                }
                UpdateStatusBarInformation();
            }
        }

        /// <summary>
        /// Whole-playback events set IsPlaying outright, with no cell or row changes.
        /// </summary>
        public void OnPlaybackStarted(object sender, EventArgs e)
        {
            this.IsPlaying = true;
        }

        public void OnPlaybackStoped(object sender, EventArgs e)
        {
            this.IsPlaying = false;
        }

        public void OnViewLoaded(object sender, RoutedEventArgs e)
        {
            // Connects the six player handlers above to the player.
            this.Player.FrameStopedEvent += this.OnFrameStoped;
            this.Player.ChannelStopedEvent += this.OnChannelStoped;
            this.Player.FrameStartedEvent += this.OnFrameStarted;
            this.Player.ChannelStartedEvent += this.OnChannelStarted;
            this.Player.PlaybackStartedEvent += this.OnPlaybackStarted;
            this.Player.PlaybackStopedEvent += this.OnPlaybackStoped;
            // Applies the stored language, loading its dictionary and rebuilding the text that
            // depends on it.
            this.ChangeUILanguage(this.Language);

            this.StatusBarText = Application.Current.Resources["StatusBarReady"] as string;

            //load initial playlist if requested
            if (Environment.GetCommandLineArgs().Length > 1)
            {
                // Element 0 of GetCommandLineArgs is the program itself, so index 1 is the first
                // argument, treated as a playlist path; further arguments are ignored.
                this.LoadPlaylist(Environment.GetCommandLineArgs()[1]);
                this.DataGridViewModel.UpdateFileSize();
            }

            if (Settings.Default.ShowWelcome == false)
            {
                this.WelcomeCommand.Execute(null);
            }
        }

        public void NewPlaylist(HardwareTypeModel newHardwareType)
        {
            // Builds the grid from the model selection's initial channels for the chosen hardware;
            // clearing the file name and the modified flag leaves a bare window title.
            this.DataGridViewModel.CreateNew(this.ModelSelectionViewModel.InitialChannels, newHardwareType);
            this.CurrentPlaylistFile = null;
            this.IsModified = false;
        }

        /// <summary>
        /// Runs its steps in order: make folders, reject a read-only target, trim MP3 files in the
        /// temporary folder, and write the playlist and its checksum. It then empties the audio
        /// folder and copies audio in from the temporary folder. Any failure shows a message and
        /// returns before the file name and modified flag are updated, so the title keeps its
        /// earlier state.
        /// </summary>
        public void SavePlaylist(string playlistFileName)
        {
            // Audio files live in a folder, named by the AudioFolder setting, beside the playlist
            // file.
            string playlistFolder = new FileInfo(playlistFileName).DirectoryName;
            string audioFolder = playlistFolder + "\\" + Settings.Default.AudioFolder;

            //create playlist file folder if it is not existing
            try
            {
                if (!Directory.Exists(playlistFolder))
                {
                    Directory.CreateDirectory(playlistFolder);
                }
                //create audio folder if it is not existing
                if (!Directory.Exists(audioFolder))
                {
                    Directory.CreateDirectory(audioFolder);
                }
            }
            catch (Exception e)
            {
                ZallanexMessageBox.Show(e.Message, "ErrorMessageBoxTitle", MessageBoxButton.OK, MessageBoxImage.Error);
                // Nothing has been written yet when this returns.
                return;
            }

            try
            {
                // A read-only target is caught here so a localized message is shown instead of the
                // exception that opening it for writing would raise.
                if (File.Exists(playlistFileName) && new FileInfo(playlistFileName).Attributes.HasFlag(FileAttributes.ReadOnly))
                {
                    string msg = App.Current.Resources["NCM_19"] as string;
                    ZallanexMessageBox.Show(msg, "ErrorMessageBoxTitle", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                // Every temporary MP3 whose size is a multiple of 1024 is shortened by one byte
                // before being copied out.
                FileUtility.MP3FileSizeCheckAndResize(DirectoryUtility.AbsoluteTemporayFolder);

                // FileMode.Create truncates an existing playlist. The checksum must follow all
                // playlist data, because ReadChecksum treats the final four bytes as the sum.
                using (var bw = new BinaryWriter(File.Open(playlistFileName, FileMode.Create)))
                {
                    //write playlist
                    this.DataGridViewModel.Save(bw);
                    //Appended checksum
                    Checksum.WriteChecksum(bw);
                    //This clean is important, it removes all MP3 files removed by user
                    DirectoryUtility.CleanDirectory(audioFolder);
                    //Save all MP3 files to audio folder
                    this.DataGridViewModel.UpdateAudioFolder(DirectoryUtility.AbsoluteTemporayFolder, audioFolder);
                }
            }
            catch (Exception e)
            {
                ZallanexMessageBox.Show(e.Message, "ErrorMessageBoxTitle", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            // Reached only when every step succeeded.
            CurrentPlaylistFile = playlistFileName;
            IsModified = false;
        }

        /// <summary>
        /// A path that does not exist is ignored with no message. Checks run in order: checksum
        /// (which rewinds the stream), file header, then version. A failing check shows an error
        /// and leaves the current playlist and temporary folder untouched.
        /// </summary>
        public void LoadPlaylist(string playlistFileName)
        {
            if (File.Exists(playlistFileName))
            {
                FileInfo fi = new FileInfo(playlistFileName);

                try
                {
                    int appVer = 0;
                    using (BinaryReader br = new BinaryReader(File.Open(playlistFileName, FileMode.Open, FileAccess.Read)))
                    {
                        // Audio folder beside the playlist, named the same way SavePlaylist names
                        // it.
                        string playlistFolder = fi.DirectoryName + "\\" + Settings.Default.AudioFolder;
                        if (Checksum.ReadChecksum(br) == true)
                        {
                            if (this.DataGridViewModel.CheckFileHeader(br))
                            {
                                Settings settings = Settings.Default;
                                // Versions pack major, minor and revision into the top three bytes
                                // of an int, with the low byte zero; for example, 1.2.3 becomes
                                // 0x01020300. The file's fourth version byte is not compared.
                                appVer = settings.MajorVer << 24 | settings.MinorVer << 16 | settings.Revision << 8;
                                byte[] ver = this.DataGridViewModel.GetFileVersion(br);
                                    
                                int fileVer = ver[0] << 24 | ver[1] << 16 | ver[2] << 8;
                                // Older or equal files load, with a notice when the file is older;
                                // newer files are refused.
                                if (appVer >= fileVer)
                                {
                                    if (appVer > fileVer)
                                    {
                                        ZallanexMessageBox.Show("NCM_05", "InfoMessageBoxTitle", MessageBoxButton.OK, MessageBoxImage.Information);
                                    }

                                    // The temporary folder is emptied before loading so it holds
                                    // only this playlist's audio, which is copied in below.
                                    DirectoryUtility.CleanDirectory(DirectoryUtility.AbsoluteTemporayFolder);
                                    this.DataGridViewModel.Load(br);

                                    // A false result from the copy only warns; the playlist still
                                    // counts as loaded and unmodified.
                                    if (!this.DataGridViewModel.UpdateAudioFolder(playlistFolder, DirectoryUtility.AbsoluteTemporayFolder))
                                    {
                                        ZallanexMessageBox.Show("NCM_07", "WramingMessageBoxTitle", MessageBoxButton.OK, MessageBoxImage.Warning);
                                    }
                                     
                                    CurrentPlaylistFile = playlistFileName;                                        
                                    IsModified = false;
                                }
                                else
                                {
                                    string msg = App.Current.Resources["NCM_06"] as string;
                                    // The message resource takes all four file version bytes as
                                    // format arguments.
                                    ZallanexMessageBox.Show(String.Format(msg, ver[0], ver[1], ver[2], ver[3]), "ErrorMessageBoxTitle", MessageBoxButton.OK, MessageBoxImage.Error);
                                }
                            }
                            else
                            {
                                // A bad header and a bad checksum report the same NCM_04 message
                                // with the file name.
                                string msg = App.Current.Resources["NCM_04"] as string;
                                ZallanexMessageBox.Show(String.Format(msg, playlistFileName), "ErrorMessageBoxTitle", MessageBoxButton.OK, MessageBoxImage.Error);
                            }
                        }
                        else
                        {
                            string msg = App.Current.Resources["NCM_04"] as string;
                            ZallanexMessageBox.Show(String.Format(msg, playlistFileName), "ErrorMessageBoxTitle", MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                    }
                }
                catch (Exception e)
                {
                    // Exceptions from any step land here; steps already done, such as emptying the
                    // temporary folder, are not undone.
                    ZallanexMessageBox.Show(e.Message, "ErrorMessageBoxTitle", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

        /// <summary>
        /// Writes a header row and one row per channel, skipping rows marked IsExceedance, into a
        /// UTF-8 file that replaces any existing one. Encoding.UTF8 makes StreamWriter write a
        /// byte-order mark first.
        /// </summary>
        public void ExportCSV(string csvFileName, char separater)
        {
            try
            {
                using (StreamWriter sw = new StreamWriter(csvFileName, false, Encoding.UTF8))
                {
                    int ColCount = this.DataGridViewModel.ColumnCount;
                    string[] values = new string[ColCount + 1];
                    values[0] = "CH No.";
                    for (int i = 1; i <= ColCount; i++)
                    {
                        // Columns are numbered from 1 and padded to two digits: 3 gives "Frame03",
                        // 12 gives "Frame12", and 100 gives "Frame100".
                        values[i] = "Frame" + String.Format("{0:D2}", i);
                    }
                    sw.WriteLine(String.Join(separater.ToString(), values));

                    foreach (DataGridItemViewModel row in this.DataGridViewModel.Rows)
                    {

                        if (row.IsExceedance)
                        {
                            continue;
                        }
                        values = new string[ColCount + 1];
                        // Channel numbers are written from 1, one more than ItemIndex.
                        values[0] = (row.ItemIndex + 1).ToString();
                        foreach (DataGridCellViewModel cell in row.Cells)
                        {
                            // Null text is written as an empty field.
                            string data = cell.Text == null ? "" : cell.Text;
                            // A field that contains the separator, a quote or a line break is
                            // quoted, with inner quotes doubled.
                            if (data.Contains(separater) || data.Contains('"') || data.Contains('\n') || data.Contains('\r'))
                            {
                                // Example with separator ',': 1,2 becomes "1,2" and a"b becomes
                                // "a""b".
                                data = "\"" + data.Replace("\"", "\"\"") + "\"";
                            }
                            // Each cell goes to the column after its CellIndex, since column 0
                            // holds the channel number. A column with no cell stays null, and
                            // String.Join writes it as an empty field.
                            values[cell.CellIndex + 1] = data;
                        }
                        sw.WriteLine(String.Join(separater.ToString(), values));
                    }
                }
            }
            catch (Exception e)
            {
                // A failure shows a message; a partly written file may remain.
                ZallanexMessageBox.Show(e.Message, "ErrorMessageBoxTitle", MessageBoxButton.OK, MessageBoxImage.Error);
            }           
        }
        #endregion


        
    }
}
