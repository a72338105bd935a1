/*
 * Declares the form's state for holes and attributes: all holes, the current selection, and two
 * attribute dictionaries keyed by string, one holding every attribute and one holding the selected
 * ones.
 */
using System.Collections.Generic;
using System.Windows.Forms;

using Galrono.Drillholes.Core;
using Galrono.Drillholes.Desurvey;
using Galrono.Drillholes.Downhole;
using Galrono.Drillholes.SectionCreator;
using Galrono.IO.Drillholes;
using Galrono.Windows.Drillhole.Threed;
using Galrono.Windows.Forms;

using SectionCreator.Properties;

namespace SectionCreator
{
    public partial class SectionCreatorForm : UtilityForm
    {
        IEnumerable<IHole> AllHoles
        {
            get;
            set;
        }
        IEnumerable<IHole> SelectedHoles;
        string DescriptionClassification;
        IEnumerable<ToolStripDropDownItem> _allAttributeListToolStripItems;
        Dictionary<string, SectionCreatorAttribute> _allAttributes;
        Dictionary<string, SectionCreatorAttribute> _selectedAttributes;
        /// <summary>
        /// Starts empty rather than null.
        /// </summary>
        string _firstSelected = "";
    }
}
