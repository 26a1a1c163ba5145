/*
 * Undo record for setting a cell's MP3 file, holding the file name after and before the change.
 * Restore registers the cell with the earlier name and focuses it. It returns an inverse record
 * with the two names swapped, so undo and redo can alternate.
 */
using System.Linq;
using PETWpf.Utility.UndoRedo;
using PETWpf.Utility;
using System.Windows;

namespace PETWpf.ViewModels.Commands.Memento
{
    class SelectMP3CommandMemento : DataGridCommandMemento
    {
        private string _fileName;
        private string _fileNameBefore;

        public SelectMP3CommandMemento(object parameter, string fileName, string fileNameBefore)
            : base(parameter)
        {
            _fileName = fileName;
            _fileNameBefore = fileNameBefore;
        }
        
        public override IMemento<DataGridViewModel> Restore(DataGridViewModel target)
        {
            IMemento<DataGridViewModel> ret = new SelectMP3CommandMemento(this.Parameter, this._fileNameBefore, this._fileName);
            DataGridCellViewModel vmCell = Parameter as DataGridCellViewModel;
         
            // A null earlier name means the cell had no file, so the cell is unregistered instead
            // of being given a name.
            if (_fileNameBefore == null)
            {
                //deleted from library
                target.UnregisterCell(vmCell);
            }
            else
            {
                //actual restoration
                target.RegisterCell(vmCell, _fileNameBefore, false);
            }

            vmCell.Focus();

            return ret;
        }
    }
}
