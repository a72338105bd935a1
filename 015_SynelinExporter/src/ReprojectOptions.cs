/*
 * User control that picks a target projection and, optionally, an interpolation method for
 * reprojection. A caller seeds it through one of the SetDefaults overloads. The button handler
 * lets the user pick a new coordinate system through the CUtilities chooser, which starts from the
 * last category and member. The caller reads the result back through ProjectionCoordSys,
 * ProjectionNiceName, IsNTv2GridShift and Interpolation. The combo box's item order links the
 * InterpolationValue enum to the selected index in both directions.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Galrono.CHelperUtilities;

namespace SynelinExporter
{
    public partial class ReprojectOptions : UserControl
    {
        #region Members

        private string _strProjectionCoordSys = Properties.Resources.NON_EARTH_FULL_UNITS;
        private string _strProjectionNiceName = Properties.Resources.NON_EARTH_METRES;

        private CUtilities.STRINGBUFFER _lastCoordSysCategory;  // for the hcmmap projection chooser - it has to remember the previously chosen category
        private CUtilities.STRINGBUFFER _lastCoordSysMember;	// for the hcmmap projection chooser - it has to remember the previously chosen coordinate system

        /// <summary>
        /// Category and member passed to the chooser on the next click; seeded by setCategoryMember
        /// and overwritten after each non-empty pick.
        /// </summary>
        private string _sPreviousCategory;
        private string _sPreviousMember;

        /// <summary>
        /// Members are in the same order as the combo box items, so each value's position matches
        /// its SelectedIndex.
        /// </summary>
        public enum InterpolationValue
        {
            NearestNeighour,
            Bilinear,
            Bicubic
        }
        #endregion

        #region Public Methods

        public ReprojectOptions()
        {
            InitializeComponent();
            toolTip1.SetToolTip(btnOpenProjection, Properties.Resources.TOOLTIP_PROJECTION);
            // Shows the "Mapper Projection" caption and hides the plain "Projection" one, which
            // sits in the same row.
            SetMapProjectLabelVisible(true);
            _lastCoordSysCategory.szText = "";
            _lastCoordSysMember.szText = "";
            // Keep this order: SetInterpolationValue and the Interpolation getter map indexes 0, 1
            // and 2 to the enum purely by position.
            cboInterpolationMethod.DataSource = new List<string> {
            Properties.Resources.INT_NEAREST_NEIGHBOUR,
            Properties.Resources.INT_BILINEAR,
            Properties.Resources.INT_BICUBIC};

        }
        #endregion

        #region Public Properties

        /// <summary>
        /// For callers with no interpolation choice; it hides the combo box and its label, though
        /// Interpolation still returns whatever index the box holds.
        /// </summary>
        public void SetDefaults(string originalProjectionNiceName, string projectionCoordSys, string projectionNiceName)
        {
            OriginalProjectionNiceName = originalProjectionNiceName;
            ProjectionCoordSys        = projectionCoordSys;
            ProjectionNiceName        = projectionNiceName;
            cboInterpolationMethod.Visible = false;
            lblInterpolationMethod.Visible = false;
        }

        public void SetDefaults(string originalProjectionNiceName, string projectionCoordSys, string projectionNiceName, InterpolationValue interpolationValue)
        {
            OriginalProjectionNiceName = originalProjectionNiceName;
            ProjectionCoordSys = projectionCoordSys;
            ProjectionNiceName = projectionNiceName;
            lblInterpolationMethod.Visible = true;
            cboInterpolationMethod.Visible = true;
            SetInterpolationValue(interpolationValue);
        }

        public void setCategoryMember(string sCategory, string sMember)
        {
            _sPreviousCategory = sCategory;
            _sPreviousMember = sMember;
        }

        /// <summary>
        /// Any value other than the first two, including an out-of-range cast, selects index 2,
        /// Bicubic.
        /// </summary>
        private void SetInterpolationValue(InterpolationValue interpolationValue)
        {
            if (interpolationValue == InterpolationValue.NearestNeighour)
            {
                cboInterpolationMethod.SelectedIndex = 0;     
            }
            else if (interpolationValue == InterpolationValue.Bilinear)
            {
                cboInterpolationMethod.SelectedIndex = 1; 
            }
            else
            {
                cboInterpolationMethod.SelectedIndex = 2; 
            }
        }

        public string OriginalProjectionNiceName
        {
            get { return txtMapProjection.Text; }
            set { txtMapProjection.Text = value; }
        }

        public void SetMapProjectLabelVisible(bool visible)
        {
            lblMapProjection.Visible = visible;
            lblProjection.Visible = !visible;
        }

        public string ProjectionCoordSys
        {
            get { return _strProjectionCoordSys; }
            set { _strProjectionCoordSys = value; }
        }

        public string ProjectionNiceName
        {
            get { return _strProjectionNiceName; }
            set
            {
                _strProjectionNiceName = value;
                txtNewProjection.Text = value;
            }
        }

        public bool IsNTv2GridShift
        {
            get { return radioNTv2GridShift.Checked; }        
        }

        public void btnOpenProjection_Click(object sender, EventArgs e)
        {
            CUtilities.STRINGBUFFER csCategory;
            CUtilities.STRINGBUFFER csMember;
            CUtilities.STRINGBUFFER csProjection;
            csCategory = new CUtilities.STRINGBUFFER();
            csMember = new CUtilities.STRINGBUFFER();
            csProjection = new CUtilities.STRINGBUFFER();
            // Starts from the remembered category and member, which stay null if setCategoryMember
            // was never called and no pick has succeeded.
            csCategory.szText = _sPreviousCategory;
            csMember.szText = _sPreviousMember;
            csProjection.szText = string.Empty;
            try
            {
                // The returned pointer is read as an ANSI string; a zero pointer gives null,
                // which, like an empty string, leaves every field unchanged, so a pick with no
                // result keeps the previous choice.
                IntPtr coordSysPointer = CUtilities.ETCS_ChooseProjection(ref csCategory, ref csMember, ref csProjection, 0, 0);
                string coordSys = Marshal.PtrToStringAnsi(coordSysPointer);
                if (coordSys != null && coordSys.Length != 0)
                {
                    _sPreviousCategory = csCategory.szText;
                    _sPreviousMember = csMember.szText;

                    _strProjectionCoordSys = coordSys;
                    // The display name becomes the chosen member name, written to the field and
                    // text box directly instead of through the ProjectionNiceName setter.
                    _strProjectionNiceName = _sPreviousMember;
                    txtNewProjection.Text = _strProjectionNiceName;
                }
            }
            catch (Exception exception)
            {
                // Any exception from the chooser or the marshalling is shown to the user and not
                // rethrown, so the previous selection stays.
                MessageBox.Show(exception.ToString());
            }
        }

        public InterpolationValue Interpolation
        {
            get
            {
                if (cboInterpolationMethod.SelectedIndex == 0)
                {
                    return InterpolationValue.NearestNeighour;
                }
                
                if (cboInterpolationMethod.SelectedIndex == 1)
                {
                    return InterpolationValue.Bilinear;
                }
                
                if (cboInterpolationMethod.SelectedIndex == 2)
                {
                    return InterpolationValue.Bicubic;
                }

                // Reached when nothing is selected, index -1, so the getter falls back to
                // NearestNeighour.
                return InterpolationValue.NearestNeighour;
            }
        }
        #endregion
    }
}
