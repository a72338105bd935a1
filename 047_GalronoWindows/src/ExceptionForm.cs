/*
 * Shows an exception's type, message and stack trace in a dialog, and appends a diagnostic report
 * to errorLog.txt as soon as the form loads. The constructor chooses one working directory that
 * both the log and any minidump use: the shell's temp directory when MIConnection reports the
 * shell running, otherwise the system temp path. CreateReport combines environment details with a
 * recursive trace of the exception chain, and the same text serves as the log entry and the mail
 * body. The Retry and Abort buttons only set DialogResult, so the caller decides what follows.
 * Report opens a mail through MAPI, and Dump writes a full-memory minidump after confirmation.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Text;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using Galrono.Windows.Forms;

namespace Galrono.Windows
{
	/// <summary>
	/// Summary description for ExceptionForm.
	/// </summary>
	public class ExceptionForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button buttonRetry;
		private System.Windows.Forms.Button buttonAbort;
		private System.Windows.Forms.TextBox textBoxDetails;
		private System.Windows.Forms.Label messageText;
		private System.Windows.Forms.Label labelDetails;
		private System.Windows.Forms.Button buttonReport;
		private System.Windows.Forms.Label labelTitle;
		private System.Windows.Forms.Panel panelTop;
		private System.Windows.Forms.PictureBox pictureBoxAlert;
		private System.Windows.Forms.Button buttonDump;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// This tells the exception form whether the shell application is running.
		/// If it is, we use its temp dir, else we just use IO.Path.GetTempPath.
		/// </summary>
		private bool _galronoShellRunning;

		/// <summary>
		/// temp file path user by Engage and Discover
		/// </summary>
		private string _tempDir;

		/// <summary>
		/// exception descriptor
		/// </summary>
		private System.Exception _exception;
		/// <summary>
		/// Propery to enable the client to set the exception object
		/// </summary>
		public System.Exception Exception
		{
			get
			{
				return _exception;
			}

			set
			{
				_exception = value;
			}
		}

		/// <summary>
		/// The exception must not be null, because the Load handler dereferences it before anything
		/// else.
		/// </summary>
		public ExceptionForm(System.Exception ex)
		{
			// required
			InitializeComponent();
			_exception = ex;
			// The shell is checked once here, and the result is reused later to choose the report
			// address and the dump label.
			_galronoShellRunning = MIConnection.IsGalronoShellRunning();
			if (_galronoShellRunning)
			{
				MIConnection discover = new MIConnection();
				_tempDir = discover.GetTempDirectory();
				discover = null;
				return;
			}

			_tempDir = Path.GetTempPath();
		}

		private void ExceptionForm_Load(object sender, System.EventArgs e)
		{
            // Both resource strings take a single placeholder, {0}: the exception type and the
            // product name.
            this.Text = string.Format(Strings.ExceptionTitle_0, _exception.GetType());
            labelTitle.Text = string.Format(Strings.ExceptionWarning_0, UtilityForm.GetProductName());
			messageText.Text = _exception.Message;
			textBoxDetails.Text = _exception.StackTrace;
            // The log is written on every load, and SaveLog turns any failure into a false result,
            // so a logging error never stops the dialog from showing.
            SaveLog(Path.Combine(_tempDir, "errorLog.txt"));
		}

		/// <summary>
		/// Rolls the log over by size: a file over 1,000,000 bytes, such as one of 1,200,000 bytes,
		/// is deleted before the append. Returns true only when the write finishes; any exception
		/// gives false.
		/// </summary>
		private bool SaveLog(string filename)
		{
			bool success = false;
			try
			{
				if (File.Exists(filename))
				{
					FileInfo fi = new FileInfo(filename);
					long len = fi.Length;
					
					// 1 megabyte
					if (len > 1000000)
						File.Delete(filename);
				}

				// AppendText creates the file when it is missing, so the file deleted above is
				// started fresh.
				using (StreamWriter sw = File.AppendText(filename))
				{
					sw.WriteLine(CreateReport());
				}
				success = true;
			}
			catch
			{
				success = false;
			}
			return success;
		}

		private string CreateReport()
		{
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.AppendLine("");
			sb.AppendLine("----------------------------------------------------");
			sb.AppendLine(System.DateTime.Now.ToString());
			sb.AppendLine("OSVersion = " + Environment.OSVersion);
			sb.AppendLine("CLR Version = " + Environment.Version);
			sb.AppendLine("WorkingSet = " + Environment.WorkingSet);
			sb.AppendLine("ProcessorCount = " + Environment.ProcessorCount);
			sb.AppendLine("CurrentUICulture = " + Thread.CurrentThread.CurrentUICulture.ToString());

			sb.AppendLine("CurrentCulture = " + Thread.CurrentThread.CurrentCulture.ToString());
			sb.AppendLine("");
			sb.AppendLine(UtilityForm.GetProductName());
			// The product name line separates the environment block from the exception chain.
			sb.AppendLine(GetStackTraceWithOffset(_exception));
			return sb.ToString();
		}
		
		/// <summary>
		/// Loop through inner exceptions and build a stack trace with inner most first
		/// </summary>
		/// <param name="ex"></param>
		/// <returns></returns>
		private string GetStackTraceWithOffset(System.Exception ex)
		{
			System.Text.StringBuilder sb = new StringBuilder();
			GetStackTraceWithOffset(ex, sb, true);
			return sb.ToString();
		}

		/// <summary>
		/// The header is written first, then the inner exception's full text, then this exception's
		/// own frames. The result is "Outer: msg ---&gt; Inner: msg", the inner frames, the end
		/// marker, then the outer frames.
		/// </summary>
		private void GetStackTraceWithOffset(System.Exception ex, System.Text.StringBuilder sb, bool top)
		{
			// get exception class and message
			sb.Append(ex.GetType().ToString());
			sb.Append(": ");
			sb.Append(ex.Message);

			// get inner exception
			if(ex.InnerException != null)
			{
				sb.Append(" ---> ");
				// Recursing before this exception's frames are written is what places the inner
				// trace between the outer header and the outer frames.
				GetStackTraceWithOffset(ex.InnerException, sb, false);
			}

			// walk exception class stack
			BuildStackTraceWithOffset(ex, sb);

			sb.AppendLine("");

			// Only nested calls add the end marker, so the outermost exception's text has no
			// marker.
			if(!top)
				sb.Append("   --- End of inner exception stack trace ---");
		}

		/// <summary>
		/// The parameter hides the field of the same name, so frames come from the exception passed
		/// in.
		/// </summary>
		private void BuildStackTraceWithOffset(System.Exception _exception, System.Text.StringBuilder sb)
		{
			// build strace
			StackTrace st = new StackTrace(_exception, true);
			// Passing true asks StackTrace for file, line and column, which are present only when
			// symbols can be found.
			for(int iStackFrame = 0, nStackFrame = st.FrameCount; iStackFrame < nStackFrame; ++iStackFrame)
			{
				StackFrame sf = st.GetFrame(iStackFrame);
                sb.Append(Environment.NewLine);

				// Write the namespace, class and method
				String sClass, sMethod;
				// A null DeclaringType converts to an empty string, so the "at" prefix is left
				// out.
				sClass = Convert.ToString(sf.GetMethod().DeclaringType);
				if(!String.IsNullOrEmpty(sClass))
                    sb.Append("   at " + sClass);
				sMethod = sf.GetMethod().Name;
				if(!String.IsNullOrEmpty(sMethod))
                    sb.Append("." + sMethod + "(");

				// Get build argument list
				ParameterInfo[] piArgs = sf.GetMethod().GetParameters();
				for(int iParam = 0, nParams = piArgs.Length; iParam < nParams; ++iParam)
				{
					// ParameterInfo.ToString gives the type and name, for example "System.String
					// name".
					sb.Append(piArgs[iParam].ToString());
					if(iParam < (nParams-1))
                        sb.Append(", ");
				}
                sb.Append(")");

				// Get file and line information if in debug mode.
				String sFile = sf.GetFileName();
				// A file name appears only with symbols. An int's string is never empty, so line
				// and column are always added and read 0 when they are unknown.
				if(!String.IsNullOrEmpty(sFile))
				{
					sb.Append(" in " + sFile);
					int nLine = sf.GetFileLineNumber();
					sFile = nLine.ToString();
					if(!String.IsNullOrEmpty(sFile))
						sb.Append(" :line " + sFile);
					int nColumn = sf.GetFileColumnNumber();
					sFile = nColumn.ToString();
					if(!String.IsNullOrEmpty(sFile))
						sb.Append(" :column " + sFile);
				}

				// See if we have IL offset
				if(sf.GetILOffset() != StackFrame.OFFSET_UNKNOWN)
				{
					int nOffset = sf.GetILOffset();
					// "x4" pads to four hex digits: an offset of 26 gives " (IL +0x001a)".
					String sOffset = nOffset.ToString("x4");
					sb.Append(" (IL +0x" + sOffset + ")");
				}

				// See if we have native as well
				if(sf.GetNativeOffset() != StackFrame.OFFSET_UNKNOWN)
				{
					// "x8" pads to eight digits: 26 gives " (Native +0x0000001a)".
					String sOffset = sf.GetNativeOffset().ToString("x8");
                    sb.Append(" (Native +0x" + sOffset + ")");
				}
			}
		}

		/// <summary>
		/// Chooses the support address and subject from the first running host, checked in this
		/// order: Discover, Engage, Engage3D, CrimeProfiler. Without the shell, the defaults and
		/// the plain subject are used.
		/// </summary>
		private void buttonReport_Click(object sender, System.EventArgs e)
		{
			string appType = "Galrono";
			string sType = "";

			string address = "discover_support@support.example";
			string subject = "Application Report";
			try
			{
				if (_galronoShellRunning)
				{
					if (MIConnection.IsDiscoverRunning())
					{
						appType = "Discover";
						address = "discover_support@support.example";
					}
					else if (MIConnection.IsEngageRunning())
					{
						appType = "Engage";
						address = "engage_support@support.example";
					}
					else if (MIConnection.IsEngage3DRunning())
					{
						appType = "Engage3D";
						address = "engage3d_support@support.example";
					}
                    else if (MIConnection.IsCrimeProfilerRunning())
                    {
                        appType = "CrimeProfiler";
                        address = "crimeprofiler_support@support.example";
                    }
					subject = String.Format("{0} Application Report: {1}", appType, UtilityForm.GetProductName());
				}

				// The notice is shown before the default mail client opens.
				System.Windows.Forms.MessageBox.Show(this, Strings.LabelExceptionEmailMessage, Strings.LabelExceptionEmailMessageTitle);
				MAPI MyMAPI = new MAPI();
				MyMAPI.AddRecipientTo(address);
				// A new report is built here, so its time and working set differ from the logged
				// copy.
				MyMAPI.SendMailUseDefaultMailClient(subject, CreateReport());
			}
			catch (Exception x)
			{
				// The exception's message is shown in a box titled with the product name.
				string msg = String.Format("{0}\n\n({1})", x.Message, sType);
				System.Windows.Forms.MessageBox.Show(this, msg, UtilityForm.GetProductName());
			}
		}

		/// <summary>
		/// Labels the dump warning with the running host, in the same order as the report button,
		/// and dumps only after the user answers Yes.
		/// </summary>
		private void buttonDump_Click(object sender, System.EventArgs e)
		{
			try
			{
				string appType = "Galrono";
				if (_galronoShellRunning)
				{
					if (MIConnection.IsDiscoverRunning())
					{
						appType = "Discover";
					}
					else if (MIConnection.IsEngageRunning())
					{
						appType = "Engage";
					}
					else if (MIConnection.IsEngage3DRunning())
					{
						appType = "Engage3D";
					}
                    else if (MIConnection.IsCrimeProfilerRunning())
                    {
                        appType = "CrimeProfiler";
                    }
				}

				if (MessageBox.Show(this, String.Format(Strings.DumpWarning_0, appType), 
					Strings.Warning, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				{
					// Only dump to tmp dir
					string dumpFile = Path.Combine(_tempDir, String.Format("minidump{0}.dmp", DateTime.Now.ToString("yyyyMMddhhmmssfff")));
					// WithFullMemory includes the whole process memory, so the file can be large.
					MiniDump.TryDump(dumpFile, MiniDumpType.WithFullMemory);
				}
			}
			catch (System.Exception ex)
			{
				// dialog failed, so ignore it
				UtilityForm.AlertUser(this, ex.ToString());
			}
		}


		#region Windows Form Designer generated code
		/// <summary>
		/// Releases designer components only when disposing is true, then always calls the base
		/// class.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Wiindows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExceptionForm));
			this.buttonRetry = new System.Windows.Forms.Button();
			this.buttonAbort = new System.Windows.Forms.Button();
			this.textBoxDetails = new System.Windows.Forms.TextBox();
			this.messageText = new System.Windows.Forms.Label();
			this.labelDetails = new System.Windows.Forms.Label();
			this.buttonReport = new System.Windows.Forms.Button();
			this.labelTitle = new System.Windows.Forms.Label();
			this.panelTop = new System.Windows.Forms.Panel();
			this.pictureBoxAlert = new System.Windows.Forms.PictureBox();
			this.buttonDump = new System.Windows.Forms.Button();
			this.panelTop.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxAlert)).BeginInit();
			this.SuspendLayout();
			// 
			// buttonRetry
			// 
			resources.ApplyResources(this.buttonRetry, "buttonRetry");
			this.buttonRetry.DialogResult = System.Windows.Forms.DialogResult.Retry;
			this.buttonRetry.Name = "buttonRetry";
			this.buttonRetry.UseVisualStyleBackColor = true;
			// 
			// buttonAbort
			// 
			resources.ApplyResources(this.buttonAbort, "buttonAbort");
			this.buttonAbort.DialogResult = System.Windows.Forms.DialogResult.Abort;
			this.buttonAbort.Name = "buttonAbort";
			this.buttonAbort.UseVisualStyleBackColor = true;
			// 
			// textBoxDetails
			// 
			resources.ApplyResources(this.textBoxDetails, "textBoxDetails");
			this.textBoxDetails.Name = "textBoxDetails";
			this.textBoxDetails.ReadOnly = true;
			// 
			// messageText
			// 
			resources.ApplyResources(this.messageText, "messageText");
			this.messageText.Name = "messageText";
			// 
			// labelDetails
			// 
			resources.ApplyResources(this.labelDetails, "labelDetails");
			this.labelDetails.Name = "labelDetails";
			// 
			// buttonReport
			// 
			resources.ApplyResources(this.buttonReport, "buttonReport");
			this.buttonReport.Name = "buttonReport";
			this.buttonReport.UseVisualStyleBackColor = true;
			this.buttonReport.Click += new System.EventHandler(this.buttonReport_Click);
			// 
			// labelTitle
			// 
			resources.ApplyResources(this.labelTitle, "labelTitle");
			this.labelTitle.Name = "labelTitle";
			// 
			// panelTop
			// 
			this.panelTop.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.panelTop.Controls.Add(this.pictureBoxAlert);
			this.panelTop.Controls.Add(this.labelTitle);
			resources.ApplyResources(this.panelTop, "panelTop");
			this.panelTop.Name = "panelTop";
			// 
			// pictureBoxAlert
			// 
			this.pictureBoxAlert.Image = global::Galrono.Windows.Properties.Resources.alert;
			resources.ApplyResources(this.pictureBoxAlert, "pictureBoxAlert");
			this.pictureBoxAlert.Name = "pictureBoxAlert";
			this.pictureBoxAlert.TabStop = false;
			// 
			// buttonDump
			// 
			resources.ApplyResources(this.buttonDump, "buttonDump");
			this.buttonDump.Name = "buttonDump";
			this.buttonDump.UseVisualStyleBackColor = true;
			this.buttonDump.Click += new System.EventHandler(this.buttonDump_Click);
			// 
			// ExceptionForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.buttonDump);
			this.Controls.Add(this.panelTop);
			this.Controls.Add(this.buttonReport);
			this.Controls.Add(this.labelDetails);
			this.Controls.Add(this.messageText);
			this.Controls.Add(this.textBoxDetails);
			this.Controls.Add(this.buttonAbort);
			this.Controls.Add(this.buttonRetry);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Name = "ExceptionForm";
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.ExceptionForm_Load);
			this.panelTop.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxAlert)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion Windows Form Designer generated code

		#endregion Windows Form Designer generated code

	}
}
