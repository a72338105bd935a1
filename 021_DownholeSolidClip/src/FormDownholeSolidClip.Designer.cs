#region Using

using System.Windows.Forms;

using Galrono.Windows.Forms;
using CreateDrillholeCache;
using DownholeSolidClip.Properties;

#endregion

namespace DownholeSolidClip
{
    public partial class FormDownholeSolidClip : UtilityForm
    {
        #region Private Member Variables

        bool _loadedSuccessfully = true;

        #endregion

        #region Properties

        public bool LoadedSuccessfully
        {
            get { return _loadedSuccessfully; }
        }

        #endregion

        #region Public Methods

        public FormDownholeSolidClip()
        {
            InitializeComponent();
            _mapInfo = new Galrono.MIConnection();
            ConnectMapInfo(true);
        }

        #endregion
    }
}
