#region Imports

using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.Linq;
using System.Windows;
using Caliburn.Micro;
using LASManager.Models.Common;
using LASManager.Models.Factories;
using LASManager.Models.Template;

#endregion

namespace LASManager
{
    /// <summary>
    /// Provides startup for LAS Viewer and other chained processes.
    /// </summary>
    public class LASProcBootStrapper : Galrono.WPF.CaliburnMicro.InProcBootStrapper
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="LASProcBootStrapper"/> class.
        /// </summary>
        public LASProcBootStrapper()
            : base()
        {
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="LASProcBootStrapper"/> class.
        /// </summary>
        ~LASProcBootStrapper()
        {
            // Called with false from the finalizer, so Dispose should release only unmanaged state
            // on this path.
            Dispose(false);
        }

        #endregion

        #region Functions
        /// <summary>
        /// Override to configure the framework and setup your IOC container.
        /// </summary>
        protected override void Configure()
        {
            // Every assembly Caliburn.Micro knows about becomes an MEF catalog, so view models
            // marked with Export in those assemblies can be imported.
            this._container = new CompositionContainer(new AggregateCatalog(AssemblySource.Instance.Select(x => new AssemblyCatalog(x)).OfType<ComposablePartCatalog>()));

            // These singletons are added explicitly because their types are created here instead
            // of being discovered through catalog exports.
            var batch = new CompositionBatch();

            batch.AddExportedValue<Galrono.Core.MIController.GalronoConnection>(new Galrono.Core.MIController.GalronoConnection(true));
            batch.AddExportedValue<IWindowManager>(new WindowManager());
            batch.AddExportedValue<IEventAggregator>(new EventAggregator());
            batch.AddExportedValue<ITemplateFactory>(new TemplateFactory());
            batch.AddExportedValue<ILASReaderFactory>(new LASReaderFactory());
            // The repository gets its own connection and factory instances, not the ones exported
            // just above.
            batch.AddExportedValue<ITemplateRepository>(new TemplateRepository(new Galrono.Core.MIController.GalronoConnection(true), new TemplateFactory()));
            batch.AddExportedValue<IDrillholeProject>(new DrillholeProjectModel());
            // Exporting the container lets composed parts resolve further parts at runtime.
            batch.AddExportedValue(this._container);
            this._container.Compose(batch);
        }
        #endregion
    }
}
