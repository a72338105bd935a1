using System;
using System.ComponentModel;
using System.Windows.Forms;
using Galrono;
using Galrono.Drillholes.SectionCreator;

namespace SectionCreator
{
    /// <summary>
    /// Picks which holes of the project are shown in the envelope: the right-hand list of
    /// itemSelectEnvelope holds the holes kept.
    /// </summary>
    public partial class FormFilter : Form
    {
        private MIConnection _mapInfo;
        private SectionCreatorEngine _sectionEngine;

        public FormFilter(MIConnection mapInfo, SectionCreatorEngine sectionEngine)
        {
            InitializeComponent();

            _mapInfo = mapInfo;
            _sectionEngine = sectionEngine;
        }

        private void buttonPopulateFromMapInfo_Click(object sender, EventArgs e)
        {
            // A null result leaves both lists as they are. Otherwise the named holes move to the
            // kept list and every other hole moves to the hidden list.
            string[] selected = _sectionEngine.GetSelectedCollars(_sectionEngine.DrillholeProject);

            if (selected != null)
                SectionCreatorForm.UpdateInterface_ListBoxSelect(itemSelectEnvelope, selected);
        }

        /// <summary>
        /// Double-clicking a kept hole hides it, and double-clicking a hidden hole shows it again.
        /// </summary>
        private void itemSelectEnvelope_ItemSelected_DoubleClick(object sender, AddingNewEventArgs e)
        {
            itemSelectEnvelope.TriggerUnSelect();
        }

        private void itemSelectEnvelope_ItemUnSelected_DoubleClick(object sender, AddingNewEventArgs e)
        {
            itemSelectEnvelope.TriggerSelect();
        }
    }
}
