/*
 * Declares the service contract for uploading a batch of client reports with the client's
 * configuration, plus a reachability check.
 */
using System.Collections.Generic;
using System.ServiceModel;

using Galrono.UsageModel.ClientModel;
using Galrono.UsageModel.Transfer;

namespace Galrono.UsageModel.DataContracts
{
    [ServiceContract]
    public interface IReportingService
    {
        [OperationContract]
        bool UploadReports(IList<ClientReport> reports, ClientConfiguration clientConfiguration);

        [OperationContract]
        bool Ping();
    }
}
