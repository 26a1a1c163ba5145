/*
 * Starts the application: it shows a splash screen, registers the code-page encodings, empties two
 * temporary folders, then builds the main window and its view-model tree and shows the window. The
 * main view model is created first because every child view model and every project command takes
 * it as its parent. The grid commands and grid event handlers take the data grid view model
 * instead, so their ViewModel is the grid and the main view model is reached through its Parent.
 * All view models, the player, the commands and the event handlers are assigned before view.Show()
 * is called. On exit the user settings are saved before the base shutdown runs.
 */
using System;
using System.Windows;
using PETWpf.Utility;
using PETWpf.ViewModels;
using PETWpf.Models;
using PETWpf.Custom;
using PETWpf.Views;
using PETWpf.ViewModels.Commands;
using PETWpf.ViewModels.Commands.EventCommands;
using PETWpf.ViewModels.Commands.CommandBases;

namespace PETWpf {
public partial class App : Application {
protected override void OnStartup(StartupEventArgs e) {
// splash screen
string source = "/SplashScreen.png";
// Show(true, false) lets the splash screen close itself once the application has loaded, and keeps
// it from staying above other windows.
SplashScreen ss = new SplashScreen(source);
ss.Show(true, false);
// Code-page encodings must be registered before any code asks Encoding.GetEncoding for a code
// page; otherwise that call throws.
base.OnStartup(e);
// The frame records' second name block is written in the system's ANSI code page.
System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
// some preparation
DirectoryUtility.CleanDirectory(DirectoryUtility.AbsoluteTemporayFolder);
// The audio library's temporary folder is cleared as well, before any view model or the player
// exists.
DirectoryUtility.CleanDirectory(DirectoryUtility.AudioLibraryTempDirectory);
// main window, core MVVM framwork

MainWindow view = new MainWindow();
MainViewModel viewModel = new MainViewModel();

// The window's bindings go to this one MainViewModel; the child view models below are reached
// through its properties.
view.DataContext = viewModel;

// model init
DataGridViewModel dataGridViewModel = new DataGridViewModel(viewModel, new PlaylistModel());
// The library tree starts with no model, unlike the grid and the model selection view models.
LibraryTreeViewModel libraryTreeViewModel = new LibraryTreeViewModel(viewModel, null);
// The hardware models are read from Resource/HardwareModels.xml under the application's base
// directory.
ModelSelectionViewModel modelSelectionViewModel = new ModelSelectionViewModel(viewModel, new HardwareTypeCollectionModel(AppDomain.CurrentDomain.BaseDirectory+"/Resource/HardwareModels.xml"));
MP3Player player = new MP3Player();

// Each child already holds the main view model as its parent; these assignments add the link back,
// so the children can reach each other through it.
viewModel.DataGridViewModel = dataGridViewModel;
viewModel.LibraryTreeViewModel = libraryTreeViewModel;
viewModel.ModelSelectionViewModel = modelSelectionViewModel;
viewModel.Player = player;
// ~

// project commands
NewPlaylistCommand newCmd = new NewPlaylistCommand(viewModel);
SavePlaylistCommand saveCmd = new SavePlaylistCommand(viewModel);
OpenPlaylistCommand openCmd = new OpenPlaylistCommand(viewModel);
ExportCSVCommand exportcsvCmd = new ExportCSVCommand(viewModel);
PlayCommand playCmd = new PlayCommand(viewModel);
ExitCommand exitCmd = new ExitCommand(viewModel);
HelpCommand helpCmd = new HelpCommand(viewModel);
SaveAsPlaylistCommand saveasCmd = new SaveAsPlaylistCommand(viewModel);
AboutCommand aboutCmd = new AboutCommand(viewModel);
ChangeLanguageCommand changelanguageCmd = new ChangeLanguageCommand(viewModel);
WelcomeCommand welcomeCmd = new WelcomeCommand(viewModel);
// This object handles the main window's Loaded event; it is wired through ViewLoadedEvent rather
// than run here.
OnMainWindowLoadedEvent onMainWindowLoadedEvent = new OnMainWindowLoadedEvent(viewModel);

viewModel.NewCommand = newCmd;
viewModel.SaveCommand = saveCmd;
viewModel.OpenCommand = openCmd;
viewModel.ExportCSVCommand = exportcsvCmd;
viewModel.PlayCommand = playCmd;
viewModel.ExitCommand = exitCmd;
viewModel.HelpCommand = helpCmd;
viewModel.SaveAsCommand = saveasCmd;
viewModel.AboutCommand = aboutCmd;
viewModel.ChangeLanguageCommand = changelanguageCmd;
viewModel.WelcomeCommand = welcomeCmd;
viewModel.ViewLoadedEvent = onMainWindowLoadedEvent;
// ~

// grid commands
SelectMP3Command selectMP3Command = new SelectMP3Command(dataGridViewModel);
// Grid commands receive the grid view model, so their checks such as IsPlaying go through
// ViewModel.Parent.
ConfigureFrameCommand configureFrameCommand = new ConfigureFrameCommand(dataGridViewModel);
ConfigureChannelCommand configureChannelCommand = new ConfigureChannelCommand(dataGridViewModel);
UndoCommand undoCmd = new UndoCommand(dataGridViewModel);
RedoCommand redoCmd = new RedoCommand(dataGridViewModel);
CutCommand cutCmd = new CutCommand(dataGridViewModel);
CopyCommand copyCmd = new CopyCommand(dataGridViewModel);
PasteCommand pasteCmd = new PasteCommand(dataGridViewModel);
DeleteCommand deleteCmd = new DeleteCommand(dataGridViewModel);
InsertChannelCommand insertChannelCmd = new InsertChannelCommand(dataGridViewModel);
RemoveChannelCommand removeChannelCmd = new RemoveChannelCommand(dataGridViewModel);
InsertColumnCommand insertColumnCmd = new InsertColumnCommand(dataGridViewModel);
RemoveColumnCommand removeColumnCmd = new RemoveColumnCommand(dataGridViewModel);
ModeConfigurationCommand modeConfigCmd = new ModeConfigurationCommand(dataGridViewModel);
// Grid event handlers are objects like the commands and are bound through the grid view model's
// event properties.
OnDataGridLoadedEvent dataGridLoadedEvent = new OnDataGridLoadedEvent(dataGridViewModel);
OnSelectionChangedEvent selectionChangedEvent = new OnSelectionChangedEvent(dataGridViewModel);
OnSelectedCellsChangedEvent selectedCellsChangedEvent = new OnSelectedCellsChangedEvent(dataGridViewModel);
OnPreviewMouseDoubleClickEvent previewMouseDBClick = new OnPreviewMouseDoubleClickEvent(dataGridViewModel);
OnDropEvent dropEvent = new OnDropEvent(dataGridViewModel);
OnCurrentCellChangedEvent currentCellChangedEvent = new OnCurrentCellChangedEvent(dataGridViewModel);
OnDragOverEvent dragOverEvent = new OnDragOverEvent(dataGridViewModel);

dataGridViewModel.SelectMP3Command = selectMP3Command;
// SelectMP3Command runs this command right after it registers an MP3, so this property has to be
// set before the user can pick a file.
dataGridViewModel.ConfigureFrameCommand = configureFrameCommand;
dataGridViewModel.ConfigureChannelCommand = configureChannelCommand;
dataGridViewModel.UndoCommand = undoCmd;
dataGridViewModel.RedoCommand = redoCmd;
dataGridViewModel.CutCommand = cutCmd;
dataGridViewModel.CopyCommand = copyCmd;
dataGridViewModel.PasteCommand = pasteCmd;
dataGridViewModel.DeleteCommand = deleteCmd;
dataGridViewModel.InsertChannelCommand = insertChannelCmd;
dataGridViewModel.RemoveChannelCommand = removeChannelCmd;
dataGridViewModel.InsertColumnCommand = insertColumnCmd;
dataGridViewModel.RemoveColumnCommand = removeColumnCmd;
dataGridViewModel.ModeConfigCommand = modeConfigCmd;
dataGridViewModel.ViewLoadedEvent = dataGridLoadedEvent;
dataGridViewModel.SelectionChangedEvent = selectionChangedEvent;
dataGridViewModel.SelectedCellsChangedEvent = selectedCellsChangedEvent;
dataGridViewModel.PreviewMouseDoubleClickEvent = previewMouseDBClick;
dataGridViewModel.DropEvent = dropEvent;
dataGridViewModel.CurrentCellChangedEvent = currentCellChangedEvent;
dataGridViewModel.DragOverEvent = dragOverEvent;
// ~

view.Show();
}

/// <summary>
/// Settings are saved before base.OnExit, so the changes the user made are kept even when the
/// application closes through ExitCommand.
/// </summary>
protected override void OnExit(ExitEventArgs e) {
// Keeps the settings the user changed for the next start.
PETWpf.Properties.Settings.Default.Save();
base.OnExit(e);
}
}
}
