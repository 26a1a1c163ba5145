using System.Collections.Generic;
using System.Windows.Controls.Primitives;
using PETWpf.Models;
using PETWpf.ViewModels.Commands.CommandBases;
using PETWpf.Views.Dialogs;

namespace PETWpf.ViewModels
{
    /// <summary>
    /// Lists the hardware types read from the hardware model file, for the dialog that starts a
    /// new playlist.
    /// </summary>
    public class ModelSelectionViewModel : ViewModelBase
    {
        public ModelSelectionViewModel(ViewModelBase parent, HardwareTypeCollectionModel model)
            : base(parent, model)
        {
            if (HardwareTypes.Count > 0)
            {
                SelectedHardwareType = HardwareTypes[0];
            }
            UpdateSourceCommand = new RelayCommand<ModelSelection>(UpdateSource);
        }

        public int InitialChannels
        {
            get { return Model.InitialChannels; }
        }

        public List<HardwareTypeModel> HardwareTypes
        {
            get { return Model.HardwareTypeModels; }
        }

        public HardwareTypeModel SelectedHardwareType { get; set; }

        public RelayCommand<ModelSelection> UpdateSourceCommand { get; private set; }

        public HardwareTypeModel GetHardwareTypeModelById(int id)
        {
            return Model.Find(id);
        }

        /// <summary>
        /// Takes the chosen hardware type only on confirm, then closes with a true result.
        /// </summary>
        private void UpdateSource(ModelSelection view)
        {
            view.modelSelectionComboBox.GetBindingExpression(Selector.SelectedItemProperty).UpdateSource();
            view.DialogResult = true;
            view.Close();
        }

        private HardwareTypeCollectionModel Model
        {
            get { return _model as HardwareTypeCollectionModel; }
        }
    }
}
