using System;
using System.IO;
using System.Windows.Forms;
using Galrono.IO;
using Galrono.IO.Drillholes;
using Galrono.IO.MapInfoProvider;
using Galrono.Windows.Forms;
using CreateSectionLegend.Properties;

namespace CreateSectionLegend
{
    /// <summary>
    /// Lists the open sections of the current drillhole project; Create writes and maps a legend
    /// for each selected section with CreateSectionLegendEngine.
    /// </summary>
    public class CreateLegendForm : UtilityForm
    {
        bool _loadedSuccessfully = true;
        DataStore _dataStore;
        MapInfoDrillholeProject _drillholeProject;

        ListBox listBoxSections = new ListBox();
        Button buttonCreate = new Button();
        Button buttonClose = new Button();

        public bool LoadedSuccessfully
        {
            get { return _loadedSuccessfully; }
        }

        public CreateLegendForm()
        {
            Text = "Create Section Legend";
            ClientSize = new System.Drawing.Size(284, 261);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            listBoxSections.SetBounds(12, 12, 260, 199);
            listBoxSections.SelectionMode = SelectionMode.MultiExtended;
            buttonCreate.SetBounds(116, 226, 75, 23);
            buttonCreate.Text = "Create";
            buttonCreate.Click += buttonCreate_Click;
            buttonClose.SetBounds(197, 226, 75, 23);
            buttonClose.Text = "Close";
            buttonClose.Click += delegate { Close(); };
            Controls.AddRange(new Control[] { listBoxSections, buttonCreate, buttonClose });
            AcceptButton = buttonCreate;
            CancelButton = buttonClose;
            Load += CreateLegendForm_Load;

            // The connection is set up once here. Create hands this same connection to the engine.
            _mapInfo = new Galrono.MIConnection();
            ConnectMapInfo(true);
        }

        void CreateLegendForm_Load(object sender, EventArgs e)
        {
            // Without a drillhole project the section list stays empty. Under owner parenting the
            // form stays open and LoadedSuccessfully tells the owner it failed; otherwise the form
            // closes itself.
            if (!PickStore())
            {
                AlertUser(Resources.ErrorNoDrillholeProject);
                if (UseOwnerParenting)
                    _loadedSuccessfully = false;
                else
                    Close();
                return;
            }

            foreach (string name in MapInfoDrillholeSectionManager.OpenSectionNames(_drillholeProject))
                listBoxSections.Items.Add(name);
        }

        private bool PickStore()
        {
            _dataStore = new DataStore(MapInfoProvider.Instance);
            _dataStore.Connect("DRILLHOLE");
            string projectFile = (_dataStore.Connection as MapInfoConnection).DrillholeProject();
            // A null or empty project file name means no drillhole project is open.
            if (string.IsNullOrEmpty(projectFile))
                return false;

            _drillholeProject = new MapInfoDrillholeProject(_dataStore, projectFile);
            return true;
        }

        void buttonCreate_Click(object sender, EventArgs e)
        {
            // One engine serves every selected section. With nothing selected, nothing is created.
            CreateSectionLegendEngine engine = new CreateSectionLegendEngine(_mapInfo);
            foreach (string name in listBoxSections.SelectedItems)
            {
                MapInfoDrillholeSection section = new MapInfoDrillholeSection(_drillholeProject, name);
                // For example, section "S1" gives S1_Legend.tab in that section's folder.
                string outputPath = Path.Combine(section.SectionPath, string.Format("{0}_Legend.tab", section.Name));
                // A section whose legend file already exists is created only if the user answers
                // OK. Cancel skips that section and goes on with the rest.
                if (File.Exists(outputPath) &&
                    AlertUser(string.Format(Resources.ErrorOverwrite_0, outputPath), MessageBoxButtons.OKCancel) != DialogResult.OK)
                    continue;

                engine.CreateLegend(section);
            }
        }
    }
}
