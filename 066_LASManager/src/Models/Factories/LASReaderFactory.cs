/*
 * Gives MEF importers a factory that builds a new LasReader on each Create call; NonShared gives
 * each import its own factory.
 */
using Galrono.IO.LasReader;
using System.ComponentModel.Composition;

namespace LASManager.Models.Factories
{
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export(typeof(ILASReaderFactory))]
    public class LASReaderFactory : ILASReaderFactory
    {
        [ImportingConstructor]
        public LASReaderFactory()
        {            
        }

        [Export]
        public ILasReader Create()
        {
            return new LasReader();
        }
    }
}
