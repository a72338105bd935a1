/*
 * Maps a program code and executable name to a program ID and identity.
 */
namespace Galrono.UsageModel.ServiceModel
{
    public class ProgramCodeMap
    {
        public string ProgramCode { get; set; }
        public string Executable { get; set; }
        public int ProgramID { get; set; }

        public virtual ProgramIdentity Program { get; set; }
    }
}
