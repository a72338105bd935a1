/*
 * A 26-pixel toggle button that shows and manages the state of a MapInfo drillhole project's SQL
 * Compact cache. Assigning DrillHoleProject opens the cache, asks the import engine whether a
 * re-import is needed, and picks one of three icons. ReadyCache, called directly or through
 * RefreshCacheAsync on a pool thread, does one of three things: checks that the cache opens, runs
 * the external import utility, or validates the cache contents. Error dialogs go through ErrorHost
 * on the UI thread. The refreshNeeded flag and the checkbox's Checked state are shared by all
 * these paths, and together they decide the icon in UpdateChk.
 */
#region

using System;
using System.Data.Common;
using System.Drawing;
using System.Windows.Forms;
using System.Threading.Tasks;
using Galrono.IO.Drillholes;
using Galrono.Drillholes.Desurvey;
using Galrono.IO.SqlCompact;
using Galrono.Drillholes.Desurvey.Validation;
using Galrono.IO;
#endregion

namespace CreateDrillholeCache
{
    public class CacheRefreshToggleButton : UserControl
    {
        #region Member Variables

        /// <summary>
        /// Only written when a MapInfoDrillholeProject is assigned. Assigning null or another type
        /// hides the control but leaves the previous project here.
        /// </summary>
        private MapInfoDrillholeProject dhp;
        /// <summary>
        /// True when the import engine reports a re-import is needed or the cache could not be
        /// opened. When the checkbox is unchecked, this selects the "needs update" icon.
        /// </summary>
        private bool refreshNeeded;
        private System.ComponentModel.IContainer components;
        private CheckBox chkRefresh;
        private ToolTip toolTip1;
        /// <summary>
        /// Cleared when a non-MapInfo project is assigned. In that case ReadyCache's validation
        /// branch returns true without touching the cache.
        /// </summary>
        private bool canAssess = true;

        #endregion

        #region Properties

        public IDrillholeProject DrillHoleProject
        {
            get { return this.dhp; }
            set
            {
                if (value != null && value is MapInfoDrillholeProject)
                {
                    this.Visible = true;
                    this.canAssess = true;
                    this.chkRefresh.Checked = false;
                    this.dhp = value as MapInfoDrillholeProject;
                    // Runs on the UI thread, so the checkbox and tooltip updates inside happen
                    // there. It opens the cache database synchronously.
                    this.InvokeIfRequired(() => this.UpdateDHLink());
                }
                else
                {
                    this.chkRefresh.Checked = false;
                    this.Visible = false;
                    this.canAssess = false;
                }
            }
        }

        /// <summary>
        /// Invoke blocks the calling thread until the UI thread has run the action, so later code
        /// sees its effects.
        /// </summary>
        private void InvokeIfRequired(Action method)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(method);
            }
            else
            {
                method();
            }
        }

        /// <summary>
        /// True when the user ticked the button, or when UpdateDHLink or ValidateCache ticked it.
        /// </summary>
        public bool ShouldRefresh
        {
            get { return this.chkRefresh.Checked; }
        }

        #endregion

        #region Constructors

        public CacheRefreshToggleButton()
        {
            this.InitializeComponent();
        }

        #endregion

        #region Cache Methods

        /// <summary>
        /// Returns true when the cache may be used. Unchecked with validation off goes to
        /// CheckCache. Checked goes to RefreshCache whatever Validate is. Unchecked with validation
        /// on goes to ValidateCache, unless canAssess is false, in which case it returns true.
        /// </summary>
        public bool ReadyCache()
        {
            // If we don't need to validate or refresh, check if the cache exists and create it if it doesnt
            if (!this.ShouldRefresh && !this.dhp.Validate)
            {
                return this.CheckCache();
            }
            // Refresh cache
            else if (this.ShouldRefresh)
            {
                return this.RefreshCache();
            }
            // Validate
            else
            {
                // If the project doesnt have validation turned on or we cant assess the cache, return true
                if (!this.dhp.Validate || !this.canAssess)
                {
                    return true;
                }
                else
                {
                    return this.ValidateCache();
                }
            }
        }

        /// <summary>
        /// A failed exclusive open is treated as a missing cache and reported through the error
        /// dialog. The user's answer replaces the code.
        /// </summary>
        private bool CheckCache()
        {
            var exitCode = CacheReturnCode.SUCCESS;
            var connection = this.GetCacheConnection();
            try
            {
                // Open and close the connection to trigger the error 
                connection.Open();
                connection.Close();
            }
            catch
            {
                exitCode = CacheReturnCode.DOES_NOT_EXIST;
                exitCode = this.ShowCacheValidationError(exitCode);
            }

            // If the dialog returns DOES_NOT_EXIST, the import runs. CANCEL gives false. Any other
            // answer, such as IGNORE_ERRORS, gives true without importing.
            if (exitCode == CacheReturnCode.DOES_NOT_EXIST)
            {
                this.refreshNeeded = false;
                var success = this.RefreshCache();
                this.InvokeIfRequired(() => this.UpdateChk());
                return success;
            }
            else if (exitCode == CacheReturnCode.CANCEL)
                return false;

            return true;
        }

        /// <summary>
        /// Any exception while opening or validating is reported as DOES_NOT_EXIST, so a locked or
        /// missing cache leads to the same dialog as an absent one.
        /// </summary>
        private bool ValidateCache()
        {

            var exitCode = CacheReturnCode.SUCCESS;
            var connection = this.GetCacheConnection();
            try
            {
                connection.Open();
                exitCode = Import.ValidateImport(null, connection, this.dhp);
                connection.Close();
            }
            catch 
            {
                connection.Dispose();
                exitCode = CacheReturnCode.DOES_NOT_EXIST;
            }

            // If their was a validation error
            if (exitCode != CacheReturnCode.SUCCESS)
            {
                exitCode = this.ShowCacheValidationError(exitCode);
                if (exitCode == CacheReturnCode.REQUIRES_VALIDATION)
                {
                    // Ticking the box makes the next ReadyCache call take the RefreshCache branch.
                    // This call still returns false, because REQUIRES_VALIDATION is neither
                    // SUCCESS nor IGNORE_ERRORS.
                    this.refreshNeeded = true;
                    this.InvokeIfRequired(() => this.chkRefresh.Checked = true);

                    ValidationEngine.RunProjectValidation(this.dhp.Name, true);
                }else if (exitCode == CacheReturnCode.DOES_NOT_EXIST)
                {
                    this.refreshNeeded = false;
                    var success = this.RefreshCache();
                    this.InvokeIfRequired(() => this.UpdateChk());
                    return success;
                }
            }

            // For example, a failed validation answered with IGNORE_ERRORS returns true, while
            // CANCEL returns false.
            return (exitCode == CacheReturnCode.SUCCESS || exitCode == CacheReturnCode.IGNORE_ERRORS);
        }

        /// <summary>
        /// Re-enters itself through Invoke so that ErrorHost's dialog is always shown on the UI
        /// thread with this control as owner. The initial CANCEL is overwritten in both branches.
        /// </summary>
        private CacheReturnCode ShowCacheValidationError(CacheReturnCode type)
        {
            var exitCode = CacheReturnCode.CANCEL;
            // Determine how to handle the event
            if (this.InvokeRequired)
            {
                exitCode = (CacheReturnCode)this.Invoke((Func<CacheReturnCode>)(() => this.ShowCacheValidationError(type)));
            }
            else
            {
                exitCode = new ErrorHost(this.dhp).ShowError(type, this);
            }

            return exitCode;
        }

        private DbConnection GetCacheConnection()
        {
            var connectionString = SqlCompact.DefaultConnectionString(this.dhp.CachePath);
            // Exclusive file mode makes the open fail while another process holds the cache file.
            connectionString += ";File Mode=Exclusive";
            return SqlCompact.CreateDbConnection(connectionString);
        }

        /// <summary>
        /// Starts the external import utility and blocks until it exits, reading its exit code as a
        /// CacheReturnCode. Only SUCCESS and IGNORE_ERRORS clear refreshNeeded and untick the box.
        /// Other codes leave the state as it was. Any exception returns false.
        /// </summary>
        private bool RefreshCache()
        {
            try
            {
                var process = ImportEngine.RunImportProjectUtility(this.dhp.Name, true, false, true);
                process.WaitForExit();
                this.InvokeIfRequired(()=>{
                    var exitCode = (CacheReturnCode)process.ExitCode;
                    switch (exitCode)
                    {
                        case CacheReturnCode.SUCCESS:
                        case CacheReturnCode.IGNORE_ERRORS:
                            this.refreshNeeded = false;
                            this.chkRefresh.Checked = false;
                            break;
                        case CacheReturnCode.CRITICAL:
                        case CacheReturnCode.CANCEL:
                        case CacheReturnCode.REQUIRES_VALIDATION:
                            break;
                    }
                });
                
                return process.ExitCode == (int)CacheReturnCode.SUCCESS || process.ExitCode == (int)CacheReturnCode.IGNORE_ERRORS;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// The whole of ReadyCache runs on a pool thread, which is why its UI updates and dialogs
        /// go through InvokeIfRequired.
        /// </summary>
        public Task<bool> RefreshCacheAsync()
        {
            return Task.Run(() => this.ReadyCache());
        }

        #endregion

        #region Methods

        /// <summary>
        /// Uses a non-exclusive connection. Any failure, such as a missing cache file, marks a
        /// refresh as needed and ticks the button.
        /// </summary>
        private void UpdateDHLink()
        {
            try
            {
                // Instantiate the import engine
                var importEngine = new ImportEngine(this.dhp);
                // Setup the connection
                var connectionString = SqlCompact.DefaultConnectionString(this.dhp.CachePath);
                var connection = SqlCompact.CreateDbConnection(connectionString);
                // Open the connection
                connection.Open();
                this.refreshNeeded = importEngine.CheckIfImportedNeeded(connection);
                this.InvokeIfRequired(() => this.chkRefresh.Checked = this.refreshNeeded);
                // CheckedChanged also calls UpdateChk. This explicit call covers the case where
                // Checked was already equal to refreshNeeded, so no event fired.
                this.UpdateChk();
                // Close the connection
                connection.Close();

            }
            catch 
            {
                this.refreshNeeded = true;
                this.chkRefresh.Checked = true;
            }
        }

        private void chkRefresh_CheckedChanged(object sender, EventArgs e)
        {
            this.UpdateChk();
        }

        /// <summary>
        /// Priority order: ticked shows "will update", otherwise refreshNeeded shows "needs
        /// update", otherwise the cache is shown as up to date.
        /// </summary>
        private void UpdateChk()
        {
            if (this.chkRefresh.Checked)
            {
                this.chkRefresh.Image = Properties.Resources.Cache_Refresh;
                this.toolTip1.SetToolTip(this.chkRefresh, Properties.Resources.willUpdate);
            }
            else if (this.refreshNeeded)
            {
                this.chkRefresh.Image = Properties.Resources.Cache_Invalid;
                this.toolTip1.SetToolTip(this.chkRefresh, Properties.Resources.needsUpdate);
            }
            else
            {
                this.chkRefresh.Image = Properties.Resources.Cache_Valid;
                this.toolTip1.SetToolTip(this.chkRefresh, Properties.Resources.upToDate);
            }
        }
        #endregion

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.chkRefresh = new CheckBox();
            this.toolTip1 = new ToolTip();
            this.SuspendLayout();
            // 
            // chkRefresh
            // 
            this.chkRefresh.Appearance = Appearance.Button;
            this.chkRefresh.Dock = DockStyle.Fill;
            this.chkRefresh.Image = Properties.Resources.Cache_Valid;
            this.chkRefresh.Location = new Point(0, 0);
            this.chkRefresh.Margin = new Padding(0);
            this.chkRefresh.MinimumSize = new Size(26, 26);
            this.chkRefresh.Name = "chkRefresh";
            this.chkRefresh.Size = new Size(26, 26);
            this.chkRefresh.TabIndex = 15;
            this.chkRefresh.UseVisualStyleBackColor = true;
            this.chkRefresh.CheckedChanged += new EventHandler(this.chkRefresh_CheckedChanged);
            // 
            // CacheRefreshToggleButton
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.chkRefresh);
            this.MinimumSize = new Size(26, 26);
            this.Name = "CacheRefreshToggleButton";
            this.Size = new Size(26, 26);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
