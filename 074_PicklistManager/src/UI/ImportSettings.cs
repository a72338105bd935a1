/*
 * Lets the user enter a picklist name and description, and flags the name when it collides,
 * case-insensitively under the current culture, with a name in existingList. In SingleImport mode
 * only the typed name is compared. In MultiImport mode the typed name plus each of the four
 * resource suffixes is compared, and any overlap counts as a collision. The check runs on every
 * text change and on Validating, and it stores its verdict as an error on lblName through
 * errorProvider1. isValid reruns the check and then reads that error back, so set existingList and
 * importMode before relying on it.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Linq;
#endregion

namespace PicklistManager.UI
{
    public partial class ImportSettings : UserControl
    {
        public enum Mode { SingleImport, MultiImport }
        private Mode mode;
        /// <summary>
        /// The order here sets the order of PickListNames; for the name Roads it holds Roads
        /// followed by each suffix in turn.
        /// </summary>
        private string[] suffixes =
        {
            Properties.Resources.pointsExtension,
            Properties.Resources.linesExtension,
            Properties.Resources.regionsExtension,
            Properties.Resources.textExtension
        };

        public ImportSettings()
        {
            InitializeComponent();
            // Starts as an empty list so Contains and Intersect do not throw before a caller
            // supplies the real names.
            existingList = new List<string>();
        }

        public IList<string> existingList
        {
            get;
            set;
        }

        [Browsable(true)]
        public Mode importMode
        {
            get { return mode; }
            set { mode = value; }
        }

        public ImportSettings(string caption)
        {
            InitializeComponent();
            existingList = new List<string>();
            this.Caption = caption;
        }

        [Browsable(true)]
        public string Caption
        {
            get { return string.Empty; }
            set { 
            }
        }

        /// <summary>
        /// Stays null until the first validation pass fills it.
        /// </summary>
        public IList<string> PickListNames
        {
            get;
            private set;
        }

        public string PickListName
        {
            get { return this.txtPicklistName.Text; }
            set { this.txtPicklistName.Text = value; }
        }

        public string Description
        {
            get { return txtPicklistDescription.Text; }
            set { txtPicklistDescription.Text = value; }
        }

        public bool isValid()
        {
            // Refreshes the error first, so the result reflects the current text even if no event
            // has fired yet.
            txtPicklistName_Validating(this, null);

            bool valid = true;
            // An empty or whitespace name fails here even though it raises no collision error.
            valid &= !string.IsNullOrWhiteSpace(this.PickListName);
            valid &= string.IsNullOrWhiteSpace(errorProvider1.GetError(lblName));
            return valid;
        }


        #region Events
        private void txtPicklistName_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Rebuilt on each pass so MultiImport compares against the latest text.
            PickListNames = suffixes.Select(suffix => txtPicklistName.Text + suffix).ToList();
            PickListName = txtPicklistName.Text;

            //TEST FOR DUPLICATE BECAUSE THE VALIDATOR ALLOWED IT!
            if (!nameIsValid())
            {
                if (mode == Mode.SingleImport)
                    errorProvider1.SetError(lblName, Properties.Resources.nameCollision);
                else if (mode == Mode.MultiImport)
                    errorProvider1.SetError(lblName, Properties.Resources.nameCollisionMulti);
            }
            else
                errorProvider1.SetError(lblName, "");

        }

        private bool nameIsValid()
        {
            // Uses the LINQ Contains overload with a comparer, so Roads and ROADS collide.
            if (mode == Mode.SingleImport)
                return !existingList.Contains(PickListName, StringComparer.CurrentCultureIgnoreCase);
            //If the data already exists, return a false
            return !existingList.Intersect(PickListNames, StringComparer.CurrentCultureIgnoreCase).Any();
        }

        /// <summary>
        /// Validating on each keystroke keeps the error icon current while typing.
        /// </summary>
        private void txtPicklistName_TextChanged(object sender, EventArgs e)
        {
            txtPicklistName_Validating(this, null);
        }
        #endregion
    }
}
