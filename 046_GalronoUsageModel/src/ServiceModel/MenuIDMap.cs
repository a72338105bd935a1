/*
 * Links a menu ID to a program ID and its program identity.
 */
namespace Galrono.UsageModel.ServiceModel
{
    public class MenuIDMap
    {
        public int MenuID { get; set; }
        public int ProgramID { get; set; }

        public virtual ProgramIdentity Program { get; set; }
    }
}
