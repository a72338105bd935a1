/*
 * WCF client for the single-report contract. Each method forwards its arguments unchanged to the
 * channel that ClientBase builds from the default endpoint configuration.
 */
using System.ServiceModel;
using System.ServiceModel.Description;

using Galrono.UsageModel.DataContracts;

namespace Galrono.UsageModel.Utilities
{
    public class ReportServiceProxy : ClientBase<IReport>, IReport
    {

        #region IReport Members

        public void AddReport(string rawID)
        {
            Channel.AddReport(rawID);
        }

        public void AddUptimeReport(string rawID, int upTime)
        {
            Channel.AddUptimeReport(rawID, upTime);
        }


        #endregion
    }
}
