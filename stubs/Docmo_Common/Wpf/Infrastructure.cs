// Replacement for the maker's Docmo_Common library: view model bases and commands.
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Input;
using Docmo_Common.Infrastructure;
using Docmo_Common.Infrastructure.Services;

namespace Docmo_Common.Wpf.Infrastructure
{
    public class NotifierEntityBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    public class ViewModelBase : NotifierEntityBase
    {
        protected ILogService logService;
        protected IEventAggregator eventAggregator;

        public ViewModelBase(ILogService logService, IEventAggregator eventAggregator)
        {
            this.logService = logService;
            this.eventAggregator = eventAggregator;
            Dispatcher = new ContextDispatcher(SynchronizationContext.Current);
        }

        /// <summary>
        /// Runs work on the thread that created the view model.
        /// </summary>
        protected ContextDispatcher Dispatcher { get; private set; }
    }

    /// <summary>
    /// Runs actions through the synchronization context of the thread that created it (WPF's on
    /// the UI thread), or at once where that thread had none.
    /// </summary>
    public class ContextDispatcher
    {
        private readonly SynchronizationContext context;

        public ContextDispatcher(SynchronizationContext context)
        {
            this.context = context;
        }

        public void Invoke(Action action)
        {
            if (context == null || SynchronizationContext.Current == context)
                action();
            else
                context.Send(state => action(), null);
        }
    }

    public class DelegateCommand<T> : ICommand
    {
        private readonly Action<T> execute;
        private readonly Func<T, bool> canExecute;

        public DelegateCommand(Action<T> execute) : this(execute, null)
        {
        }

        public DelegateCommand(Action<T> execute, Func<T, bool> canExecute)
        {
            this.execute = execute;
            this.canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return canExecute == null || canExecute(parameter == null ? default(T) : (T)parameter);
        }

        public void Execute(object parameter)
        {
            execute(parameter == null ? default(T) : (T)parameter);
        }

        public void RaiseCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}

namespace Docmo_Common.Wpf.Lib
{
    public class EntitySelection<T> : Docmo_Common.Wpf.Infrastructure.NotifierEntityBase
    {
        private T entity;
        private bool isSelected;

        public T Entity
        {
            get { return entity; }
            set { entity = value; OnPropertyChanged("Entity"); }
        }

        public bool IsSelected
        {
            get { return isSelected; }
            set { isSelected = value; OnPropertyChanged("IsSelected"); }
        }
    }
}
