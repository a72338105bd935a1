using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using Caliburn.Micro;

namespace Galrono.WPF.CaliburnMicro
{
    /// <summary>
    /// Starts a Caliburn.Micro program inside a host or its own process without App.xaml:
    /// the derived class fills the MEF container in Configure, and DisplayRootView shows the view
    /// model exported under the given contract.
    /// </summary>
    public class InProcBootStrapper : IDisposable
    {
        protected CompositionContainer _container;

        public InProcBootStrapper()
        {
            if (!AssemblySource.Instance.Contains(GetType().Assembly))
                AssemblySource.Instance.Add(GetType().Assembly);
            Configure();
            IoC.GetInstance = GetInstance;
            // Coroutines (an action's IResults) are built up before they run.
            IoC.BuildUp = instance => _container.SatisfyImportsOnce(instance);
        }

        protected virtual void Configure()
        {
        }

        protected virtual object GetInstance(Type serviceType, string key)
        {
            string contract = string.IsNullOrEmpty(key) ? AttributedModelServices.GetContractName(serviceType) : key;
            foreach (object export in _container.GetExportedValues<object>(contract))
                return export;
            throw new Exception(string.Format("Could not locate any instances of contract {0}.", contract));
        }

        public void DisplayRootView(Type viewModelType)
        {
            IWindowManager windowManager;
            try { windowManager = (IWindowManager)GetInstance(typeof(IWindowManager), null); }
            catch (Exception) { windowManager = new WindowManager(); }
            windowManager.ShowWindow(GetInstance(viewModelType, null), null, null);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing && _container != null)
            {
                _container.Dispose();
                _container = null;
            }
        }
    }
}
