namespace Galrono.Core.MIController
{
    /// <summary>
    /// The tools' connection to MapInfo. Instance is the one made last, or a new one made on first
    /// use.
    /// </summary>
    public class GalronoConnection : MIProConnection
    {
        private static GalronoConnection _instance;

        public static GalronoConnection Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new GalronoConnection(true);
                }
                return _instance;
            }
        }

        public GalronoConnection(bool initConnection) : base(initConnection)
        {
            _instance = this;
        }

        /// <summary>
        /// True when the drillhole module (xsects.mbx) is loaded; any failure to ask counts as not.
        /// </summary>
        public static bool IsDrillholeModuleRunning()
        {
            try
            {
                return Instance.IsMBXRunning("xsects.mbx");
            }
            catch
            {
                return false;
            }
        }
    }
}
