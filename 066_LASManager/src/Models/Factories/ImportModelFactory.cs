/*
 * Supplies new LAS import models to MEF importers, handing each one the reader factory injected at
 * construction so the models can create readers on demand.
 */
using LASManager.Models.Factories;
using LASManager.Models.Import;
using System.ComponentModel.Composition;


namespace LASManager.Models.Factories
{
    //used to create a LAS Import Model Instance
    [Export(typeof(IImportModelFactory))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class ImportModelFactory : IImportModelFactory
    {
        private ILASReaderFactory _lasReaderFactory;

        [ImportingConstructor]
        public ImportModelFactory(ILASReaderFactory LASReaderFactory)
        {
            _lasReaderFactory = LASReaderFactory;
        }

        /// <summary>
        /// Exported as a method, so importers receive a delegate that builds a fresh model on each
        /// call.
        /// </summary>
        [Export]
        public IImportModel Create()
        {            
            return new LASImportModel(_lasReaderFactory);
        }
    }
}
