using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Galrono.Windows
{
	/// <summary>
	/// Summary description for PickPen.
	/// </summary>
	public class PickPenButton : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Button buttonPen;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public PickPenButton()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		#region Properties
		private Bitmap	_imagePen;
		/// <summary>
		/// variable to save state for image recreation
		/// </summary>
		private bool	_dirtyPen = false;

		/// <summary>
		/// pen clause
		/// </summary>
		private string _penClause = null;

		/// <summary>
		/// Setting the clause always rebuilds the button image but raises no PenClauseChanged; only
		/// a change made through the dialog does. A null value is stored but leaves the old image
		/// in place.
		/// </summary>
		public string	PenClause
		{
			get
			{
				return _penClause;
			}
			set
			{
				_penClause = value;
				_dirtyPen = true;
				SetupButton(buttonPen, _penClause);
			}
		}
		#endregion Properties

		#region Events
		private EventHandler _penClauseChanged;

		public event EventHandler PenClauseChanged
		{
			add { _penClauseChanged += value; }
			remove { _penClauseChanged -= value; }
		}
		#endregion Events

		#region Public methods

		#region Event handlers
		private void buttonPen_Click(object sender, System.EventArgs e)
		{
			// PickPen receives the field by ref, so a confirmed change updates _penClause directly
			// and skips the property setter.
			if (this.PickPen(buttonPen, ref _penClause))
			{
				// Notify clients of property change
				if (_penClauseChanged != null) 
					_penClauseChanged(this, new EventArgs());
			}
		}
		#endregion Event handlers

		/// <summary>
		/// Setup the button image with the pen style
		/// </summary>
		/// <param name="button">Button widget</param>
		/// <param name="strPen">Pen Clause</param>
		private void SetupButton(Button button, string strPen)
		{
			// sanity check
			if (strPen==null)
				return;

			// The bitmap belongs to this control. It is detached from the button before it is
			// disposed, so the button never holds a disposed image.
			if (_dirtyPen || _imagePen==null)
			{
				// destroy previous image
				button.Image = null;
				if (_imagePen != null)
				{
					_imagePen.Dispose();
					_imagePen = null;
				}

				this.CreatePenStyleImage(out _imagePen);
				_dirtyPen = false;

				// set new image
				button.Image = _imagePen;
			}
		}

		/// <summary>
		/// Show a pen selection dialog
		/// </summary>
		/// <param name="button">The button calling this dialog</param>
		/// <param name="strPen">A string containing a Discover pen clause</param>
		/// <returns>Whether the user made a change to the selection</returns>
		public bool PickPen(Button button, ref string strPen)
		{
			// sanity check
			if (strPen==null)
				return false;

			bool changed = false;
			string strNewPen = PopupPenDialog(strPen);
			if (strNewPen != strPen)
			{
				// something changed
				_dirtyPen = true;
				// From the click handler strPen is _penClause itself. This assignment must come
				// before SetupButton, which draws from the field rather than from its argument.
				strPen = strNewPen;
				this.SetupButton(button, strPen);
				changed = true;
			}
			return changed;
		}

		#endregion Public methods

		#region Private methods

		/// <summary>
		/// Called by PickPen
		/// </summary>
		/// <param name="strPen">Discover pen clause</param>
		/// <returns>The new Discover pen clause after the dialog is closed</returns>
		public static string PopupPenDialog(string strPen)
		{
			// Returns the input unchanged unless the dialog closes with OK, so PickPen reads a
			// cancel as no change.
			PickPenForm form = new PickPenForm();
			string strNewPen = strPen;
			form.PenClause = strPen;
			if (form.ShowDialog()==DialogResult.OK)
			{
				strNewPen = form.PenClause;
			}
			return strNewPen;
		}

		/// <summary>
		/// Create the background image for the style button.
		/// If disabled, the image is the same as the enabled state, so no
		/// change is necessary. This class will not listen to Enabled_Changed.
		/// The enabling or disabling is controlled by the parent class.
		/// </summary>
		/// <returns>Image</returns>
		private void CreatePenStyleImage(out Bitmap image)
		{
			// Create a image for each style clause state
			image = new Bitmap(this.Size.Width, this.Size.Height);;

			// Only draw the pen style when not hosted in a designer.
			if (!IsDesignerHosted)
			{		
				Graphics g = System.Drawing.Graphics.FromImage(image);

				// draw the pen style
				Draw(g);

				// Dispose of graphic as this is done with a bitmap.
				g.Dispose();
			}
		}

		/// <summary>
		/// Draw the pen style
		/// </summary>
		/// <param name="g"></param>
		/// <returns></returns>
		private void Draw(Graphics g)
		{
			// Draws a representation of the pen attributes
            MIPen pen = new MIPen(_penClause);
			Point[] points = new Point[2];

			// left point
			points[0].X = 8;
			points[0].Y = (this.ClientSize.Height)/2;
			// right point
			points[1].X = this.ClientSize.Width - 10;
			// Moves the right end one pixel to the right on narrow controls. For example, a client
			// width of 18 gives 8, which is raised to 9.
			if (points[1].X <= 8 ) points[1].X += 1; // adjust for small buttons
			points[1].Y = (this.ClientSize.Height)/2;
			
			pen.DrawLine(g, points);
		}

		#endregion Private methods

		private bool IsDesignerHosted
		{
			get
			{
				return IsControlDesignerHosted(this);
			}
		}

		/// <summary>
		/// Walks up the parent chain because a control nested inside a designed form may not report
		/// DesignMode itself. Returns true if any ancestor's site does.
		/// </summary>
		private bool IsControlDesignerHosted(Control ctrl)
		{
			if (ctrl != null)
			{
				if (ctrl.Site != null)
				{
					if (ctrl.Site.DesignMode)
						return true;

					if (IsControlDesignerHosted(ctrl.Parent))
						return true;

					return false;
				}
				
				if (IsControlDesignerHosted(ctrl.Parent))
					return true;

				return false;
			}
			return false;
		}

		#region Component Designer generated code
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PickPenButton));
			this.buttonPen = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// buttonPen
			// 
			resources.ApplyResources(this.buttonPen, "buttonPen");
			this.buttonPen.Name = "buttonPen";
			this.buttonPen.UseVisualStyleBackColor = true;
			this.buttonPen.Click += new System.EventHandler(this.buttonPen_Click);
			// 
			// PickPenButton
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.buttonPen);
			this.Name = "PickPenButton";
			this.ResumeLayout(false);

		}
		#endregion Component Designer generated code
		
	}
}
