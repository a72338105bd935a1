/*
 * Declares the service contract for sending one report identifier, alone or together with an
 * uptime value.
 */
using System.ServiceModel;

namespace Galrono.UsageModel.DataContracts
{
    [ServiceContract]
    public interface IReport
    {
        [OperationContract]
        void AddReport(string rawID);

        [OperationContract]
        void AddUptimeReport(string rawID, int upTime);
    }
}
