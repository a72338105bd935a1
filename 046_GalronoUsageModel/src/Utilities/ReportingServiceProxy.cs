/*
 * WCF client for the batch reporting contract. The parameterless constructor uses the default
 * endpoint configuration, and the string constructor selects a named endpoint configuration. Both
 * methods pass their arguments straight to the channel and return its result.
 */
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Description;


using Galrono.UsageModel.DataContracts;
using Galrono.UsageModel.Transfer;
using Galrono.UsageModel.ClientModel;

namespace Galrono.UsageModel.Utilities
{
    public class ReportingServiceProxy : ClientBase<IReportingService>, IReportingService
    {
        public ReportingServiceProxy() { }
        public ReportingServiceProxy(string endpoint) :base(endpoint) { }

        #region IReportingService Members

        public bool UploadReports(IList<ClientReport> reports, ClientConfiguration systemInfo)
        {
            return base.Channel.UploadReports(reports, systemInfo);
        }

        public bool Ping()
        {
            return base.Channel.Ping();
        }

        #endregion
    }
}
