/*
 * Runs a dialog that saves a new drillhole session or edits an existing one. The constructor picks
 * the mode: if it is given a session record, it fills the fields and switches into edit mode. The
 * OK handler does all the work. It checks the target directory and the typed name, then writes the
 * record as XML to a .dwor file in a Sessions subfolder. A new session also gets a .wor workspace
 * from the host connection, while a renamed session has its files moved to the new name.
 * SessionName is set only after a save succeeds.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Xml;
using System.Drawing;

namespace DrillholeSetup
{
  public class FormSaveSession : Form
  {
    /// <summary>
    /// The record is shared with the caller and changed in place, so edits made here are visible
    /// through the caller's reference; it is null for a new session until OK creates one.
    /// </summary>
    private DrillholeSessionInfo _sessionInfo;
    private Galrono.MIConnection _mapInfo;
    private string _projectName;
    private string _directoryName;
    /// <summary>
    /// Decides whether the original Created date is kept and whether OK renames files or writes a
    /// new workspace.
    /// </summary>
    private bool _editing;
    private string _sessionName;
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Button cancelBtn;
    private System.Windows.Forms.Button okButton;
    private Galrono.Windows.Forms.BrandedTitleBar brandedTitleBar1;
    protected System.Windows.Forms.Label label1;
    protected System.Windows.Forms.TextBox textBoxProject;
    private System.Windows.Forms.GroupBox groupBox2;
    private System.Windows.Forms.Label label11;
    private System.Windows.Forms.Label label10;
    private System.Windows.Forms.Label label12;
    private System.Windows.Forms.TextBox textBoxSessionComments;
    private System.Windows.Forms.TextBox textBoxSessionDescription;
    private System.Windows.Forms.TextBox TextBoxSessions;

    /// <summary>
    /// This stays null unless OK completes a save, for example after Cancel or a failed write.
    /// </summary>
    public string SessionName
    {
      get
      {
        return _sessionName;
      }
    }

    /// <summary>
    /// The session fields are filled before the title text changes, and only when a record is
    /// passed in.
    /// </summary>
    public FormSaveSession(Galrono.MIConnection mapInfo, string projectName, string directoryName, DrillholeSessionInfo sessionInfo)
    {
      this.InitializeComponent();
      this._mapInfo = mapInfo;
      this._projectName = projectName;
      this._directoryName = directoryName;
      this._sessionInfo = sessionInfo;
      if (this._sessionInfo != null)
      {
        this.ShowSessionInfo();
        this.Text = DrillholeSetup.Properties.Resources.ModifySessionDialogTitle;
        this.brandedTitleBar1.Description = DrillholeSetup.Properties.Resources.ModifySessionBrandbarText;
        this._editing = true;
      }
      else
        this._editing = false;
    }

    private void FormSaveSession_Load(object sender, EventArgs e)
    {
      this.textBoxProject.Text = this._projectName;
    }

    private void okButton_Click(object sender, EventArgs e)
    {
      // A null, empty or unwritable project directory stops the save before any name checks.
      if (string.IsNullOrEmpty(this._directoryName) || !GalronoDirectoryUtility.CanWriteTo(this._directoryName))
      {
        Galrono.Windows.Forms.UtilityForm.AlertUser(this, DrillholeSetup.Properties.Resources.CannotWriteToProjectPath, DrillholeSetup.Properties.Resources.SessionManager, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
      }
      else
      {
        if (string.IsNullOrEmpty(this.TextBoxSessions.Text))
        {
          Galrono.Windows.Forms.UtilityForm.AlertUser(this, DrillholeSetup.Properties.Resources.MissingSessionName, DrillholeSetup.Properties.Resources.SessionManager, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }
        else
        {
          // The session name becomes a file name, so any character that Path rejects for file
          // names is refused here.
          if (this.TextBoxSessions.Text.IndexOfAny(Path.GetInvalidFileNameChars()) != -1)
          {
            Galrono.Windows.Forms.UtilityForm.AlertUser(this, DrillholeSetup.Properties.Resources.InvalidSessionName, DrillholeSetup.Properties.Resources.SessionManager, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
          }
          else
          {
            try
            {
              string path = Path.Combine(this._directoryName, "Sessions");
              if (!Directory.Exists(path))
                Directory.CreateDirectory(path);
              DateTime created;
              string sessionName;
              // In edit mode sessionName keeps the original name, which is later compared with the
              // typed text to detect a rename.
              if (this._editing)
              {
                created = this._sessionInfo.Created;
                sessionName = this._sessionInfo.Name;
              }
              else
              {
                created = DateTime.Now;
                sessionName = this.TextBoxSessions.Text;
              }
              if (this._sessionInfo == null)
                this._sessionInfo = new DrillholeSessionInfo();
              // The target uses the typed name, so "Run1" saves to Sessions\Run1.dwor.
              string filePath = Path.Combine(path, this.TextBoxSessions.Text + ".dwor");
              if (File.Exists(filePath))
              {
                if (!this._editing)
                {
                  // Overwriting another session's file as a new session needs confirmation, and
                  // the record gets a fresh Created date.
                  if (Galrono.Windows.Forms.UtilityForm.AlertUser(this, DrillholeSetup.Properties.Resources.SessionExists, DrillholeSetup.Properties.Resources.SessionManager, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    return;
                  this._sessionInfo.Created = DateTime.Now;
                }
                else
                {
                  // The comparison ignores case, so saving under the same name, even with
                  // different casing, overwrites without asking; only renaming onto another
                  // existing session prompts.
                  if (this.TextBoxSessions.Text.ToUpper() != sessionName.ToUpper() && Galrono.Windows.Forms.UtilityForm.AlertUser(this, DrillholeSetup.Properties.Resources.SessionExists, DrillholeSetup.Properties.Resources.SessionManager, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    return;
                  this._sessionInfo.Created = created;
                }
              }
              else
                this._sessionInfo.Created = created;
              this._sessionInfo.Name = this.TextBoxSessions.Text;
              this._sessionInfo.Comments = this.textBoxSessionComments.Text;
              this._sessionInfo.Description = this.textBoxSessionDescription.Text;
              this._sessionInfo.WorkspaceName = this.textBoxProject.Text;
              this._sessionInfo.Modified = DateTime.Now;
              // The XML is indented, with each attribute on its own line.
              XmlWriterSettings settings = new XmlWriterSettings();
              settings.Indent = true;
              settings.NewLineOnAttributes = true;
              using (XmlWriter w = XmlWriter.Create(filePath, settings))
              {
                new XmlSerializer(typeof (DrillholeSessionInfo)).Serialize(w, this._sessionInfo);
                w.Close();
              }
              if (this._editing)
              {
                // For a rename from "A" to "B", B.dwor is already written, so any B.wor is
                // deleted, A.wor is moved to B.wor, and A.dwor is removed.
                if (this._sessionInfo.Name.ToUpper() != sessionName.ToUpper())
                {
                  filePath = Path.Combine(path, sessionName + ".wor");
                  if (File.Exists(filePath))
                  {
                    // File.Move fails if its destination exists, so the destination is cleared
                    // first.
                    File.Delete(Path.Combine(path, this._sessionInfo.Name + ".wor"));
                    File.Move(filePath, Path.Combine(path, this._sessionInfo.Name + ".wor"));
                  }
                  filePath = Path.Combine(path, sessionName + ".dwor");
                  if (File.Exists(filePath))
                    File.Delete(filePath);
                }
              }
              else
              {
                // Only new sessions ask the host to write a workspace, and it is named after the
                // session.
                filePath = Path.Combine(path, this._sessionInfo.Name + ".wor");
                this.SaveMapInfoWorkspace(filePath);
              }
              this._sessionName = this._sessionInfo.Name;
              // The OK button has no DialogResult of its own, so the dialog returns OK only from
              // here.
              this.DialogResult = DialogResult.OK;
              this.Close();
            }
            catch (Exception ex)
            {
              // Any I/O, serialization or host failure is shown with its full exception text, and
              // the dialog stays open for a retry.
              Galrono.Windows.Forms.UtilityForm.AlertUser(this, ex.ToString(), DrillholeSetup.Properties.Resources.SessionManager, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
          }
        }
      }
    }

    private bool SaveMapInfoWorkspace(string filename)
    {
      // Sends a "DoSaveDrillWorkspace;<path>" command to the xsects.mbx module through the
      // connection and returns its boolean result.
      return this._mapInfo.DoMBXCommand("xsects.mbx", string.Format("DoSaveDrillWorkspace;{0}", filename));
    }

    private void cancelBtn_Click(object sender, EventArgs e)
    {
      this.Close();
    }

    private void brandedTitleBar1_HelpClick(object sender, EventArgs e)
    {
      // Opens a fixed topic id in the help file whose path the host connection reports.
      Help.ShowHelp(this, this._mapInfo.HelpPath(), HelpNavigator.TopicId, "601027");
    }

    private void ShowSessionInfo()
    {
      if (this._sessionInfo == null)
        return;
      this.TextBoxSessions.Text = this._sessionInfo.Name;
      this.textBoxSessionDescription.Text = this._sessionInfo.Description;
      // Stored comments use bare "\n" line breaks, which a multiline TextBox needs as "\r\n" to
      // show as separate lines.
      this.textBoxSessionComments.Text = this._sessionInfo.Comments.Replace("\n", "\r\n");
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && this.components != null)
        this.components.Dispose();
      base.Dispose(disposing);
    }

    /// <summary>
    /// Cancel carries DialogResult.Cancel and closes the form at once, while OK relies on its click
    /// handler; the project box is read-only.
    /// </summary>
    private void InitializeComponent()
    {
      this.cancelBtn = new System.Windows.Forms.Button();
      this.okButton = new System.Windows.Forms.Button();
      this.brandedTitleBar1 = new Galrono.Windows.Forms.BrandedTitleBar();
      this.label1 = new System.Windows.Forms.Label();
      this.textBoxProject = new System.Windows.Forms.TextBox();
      this.groupBox2 = new System.Windows.Forms.GroupBox();
      this.TextBoxSessions = new System.Windows.Forms.TextBox();
      this.textBoxSessionComments = new System.Windows.Forms.TextBox();
      this.textBoxSessionDescription = new System.Windows.Forms.TextBox();
      this.label12 = new System.Windows.Forms.Label();
      this.label11 = new System.Windows.Forms.Label();
      this.label10 = new System.Windows.Forms.Label();
      this.groupBox2.SuspendLayout();
      this.SuspendLayout();
      this.cancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.cancelBtn.Location = new System.Drawing.Point(243, 227);
      this.cancelBtn.Name = "cancelBtn";
      this.cancelBtn.Size = new System.Drawing.Size(65, 20);
      this.cancelBtn.TabIndex = 18;
      this.cancelBtn.Text = "&Cancel";
      this.cancelBtn.Click += new System.EventHandler(this.cancelBtn_Click);
      this.okButton.Location = new System.Drawing.Point(165, 227);
      this.okButton.Name = "okButton";
      this.okButton.Size = new System.Drawing.Size(65, 20);
      this.okButton.TabIndex = 17;
      this.okButton.Text = "&OK";
      this.okButton.UseVisualStyleBackColor = true;
      this.okButton.Click += new System.EventHandler(this.okButton_Click);
      this.brandedTitleBar1.Branding = Galrono.Windows.Forms.BrandedTitleBar.Brand.Galrono;
      this.brandedTitleBar1.Image = DrillholeSetup.Properties.Resources.Drillholes;
      this.brandedTitleBar1.ImageWidth = 34;
      this.brandedTitleBar1.Location = new System.Drawing.Point(0, 0);
      this.brandedTitleBar1.Name = "brandedTitleBar1";
      this.brandedTitleBar1.ShowHelp = true;
      this.brandedTitleBar1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
      this.brandedTitleBar1.Size = new System.Drawing.Size(320, 35);
      this.brandedTitleBar1.TabIndex = 19;
      this.brandedTitleBar1.TextColor = System.Drawing.Color.Black;
      this.brandedTitleBar1.TextHaloColor = System.Drawing.Color.Transparent;
      this.brandedTitleBar1.HelpClick += new System.EventHandler(this.brandedTitleBar1_HelpClick);
      this.label1.AutoSize = true;
      this.label1.BackColor = System.Drawing.Color.Transparent;
      this.label1.Location = new System.Drawing.Point(17, 21);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(40, 13);
      this.label1.TabIndex = 0;
      this.label1.Text = "Project";
      this.textBoxProject.BackColor = System.Drawing.SystemColors.Control;
      this.textBoxProject.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.textBoxProject.Location = new System.Drawing.Point(89, 17);
      this.textBoxProject.Name = "textBoxProject";
      this.textBoxProject.ReadOnly = true;
      this.textBoxProject.Size = new System.Drawing.Size(209, 20);
      this.textBoxProject.TabIndex = 33;
      this.groupBox2.Controls.Add(this.TextBoxSessions);
      this.groupBox2.Controls.Add(this.textBoxSessionComments);
      this.groupBox2.Controls.Add(this.textBoxSessionDescription);
      this.groupBox2.Controls.Add(this.textBoxProject);
      this.groupBox2.Controls.Add(this.label1);
      this.groupBox2.Controls.Add(this.label12);
      this.groupBox2.Controls.Add(this.label11);
      this.groupBox2.Controls.Add(this.label10);
      this.groupBox2.Location = new System.Drawing.Point(12, 41);
      this.groupBox2.Name = "groupBox2";
      this.groupBox2.Size = new System.Drawing.Size(306, 170);
      this.groupBox2.TabIndex = 37;
      this.groupBox2.TabStop = false;
      this.TextBoxSessions.Location = new System.Drawing.Point(89, 43);
      this.TextBoxSessions.Name = "TextBoxSessions";
      this.TextBoxSessions.Size = new System.Drawing.Size(209, 20);
      this.TextBoxSessions.TabIndex = 50;
      this.textBoxSessionComments.Location = new System.Drawing.Point(89, 105);
      this.textBoxSessionComments.Multiline = true;
      this.textBoxSessionComments.Name = "textBoxSessionComments";
      this.textBoxSessionComments.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
      this.textBoxSessionComments.Size = new System.Drawing.Size(209, 57);
      this.textBoxSessionComments.TabIndex = 49;
      this.textBoxSessionDescription.Location = new System.Drawing.Point(89, 69);
      this.textBoxSessionDescription.Name = "textBoxSessionDescription";
      this.textBoxSessionDescription.Size = new System.Drawing.Size(209, 20);
      this.textBoxSessionDescription.TabIndex = 48;
      this.label12.AutoSize = true;
      this.label12.Location = new System.Drawing.Point(17, 108);
      this.label12.Name = "label12";
      this.label12.Size = new System.Drawing.Size(56, 13);
      this.label12.TabIndex = 47;
      this.label12.Text = "Comments";
      this.label11.AutoSize = true;
      this.label11.Location = new System.Drawing.Point(18, 72);
      this.label11.Name = "label11";
      this.label11.Size = new System.Drawing.Size(60, 13);
      this.label11.TabIndex = 46;
      this.label11.Text = "Description";
      this.label10.AutoSize = true;
      this.label10.Location = new System.Drawing.Point(17, 47);
      this.label10.Name = "label10";
      this.label10.Size = new System.Drawing.Size(38, 13);
      this.label10.TabIndex = 45;
      this.label10.Text = "Session";
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.brandedTitleBar1);
      this.Controls.Add(this.cancelBtn);
      this.Controls.Add(this.okButton);
      this.Controls.Add(this.groupBox2);
      this.Name = "FormSaveSession";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.Text = "Save Session As";
      this.Load += new System.EventHandler(this.FormSaveSession_Load);
      this.groupBox2.ResumeLayout(false);
      this.groupBox2.PerformLayout();
      this.ResumeLayout(false);
    }
  }
}
