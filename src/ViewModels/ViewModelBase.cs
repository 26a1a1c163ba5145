using System.ComponentModel;
using PETWpf.Models;

namespace PETWpf.ViewModels
{
    /// <summary>
    /// Base of every view model: keeps the owning view model and the wrapped model, and raises
    /// property change notifications for the bindings.
    /// </summary>
    public class ViewModelBase : INotifyPropertyChanged
    {
        protected ViewModelBase _parent;
        protected ModelBase _model;

        public ViewModelBase(ViewModelBase parent, ModelBase model)
        {
            _parent = parent;
            _model = model;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
