/*
 * Shows one table as a tab-like flat button sized to the table name. Assigning Table sets the
 * control's Name, caption, Key and width. Clicking or focusing the button raises TabClickSelect
 * with this tab's Key. Dragging with the left button carries the Key string, and dropping it on
 * another tab raises TabDropped there with the dragged key. SetActive and SetInactive switch the
 * colours and IsActive, which the owner must call itself.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TableValidator.UI
{
    public partial class TabButton : UserControl
    {
        readonly System.Drawing.Color BACK_INACTIVE = System.Drawing.SystemColors.ControlLight;
        readonly System.Drawing.Color BACK_ACTIVE = System.Drawing.SystemColors.Highlight;
        readonly System.Drawing.Color FORE_INACTIVE = System.Drawing.SystemColors.WindowText;
        readonly System.Drawing.Color FORE_ACTIVE = System.Drawing.SystemColors.HighlightText;
        /// <summary>
        /// Extra pixels added to the measured caption width.
        /// </summary>
        int TEXT_PADDING = 20;
        
        // this is a place to hold a reference to the table loaded into a tab
        private Data.SelectedTable _table;

        #region "Constructors"
        
        /// <summary>
        /// Builds the controls without a table, so Key and Name stay unset.
        /// </summary>
        private TabButton()
        {
            InitializeComponent();
        }

        public TabButton(Data.SelectedTable table)
        {
            InitializeComponent();
            Table = table;
        }

        /// <summary>
        /// Text is measured on a throwaway 1x1 bitmap's Graphics within a 150-pixel layout width. A
        /// name measuring 83.4 pixels gives ceiling 84 plus 20, so the width is 104.
        /// </summary>
        private void setup(Data.SelectedTable table)
        {
            this.Name = table.TableName;
            btnTab.Text = table.TableName;
            this.Key = table.TableName;
            
            Bitmap tempImage = new Bitmap(1, 1);
            Graphics g;
            g = Graphics.FromImage(tempImage);
            SizeF stringsize = g.MeasureString(btnTab.Text, btnTab.Font, new SizeF(150.0F, this.btnTab.Height));
            this.Width = (int)System.Math.Ceiling(stringsize.Width) + TEXT_PADDING; 
        }

        #endregion

        #region "Properties"

        /// <summary>
        /// Table name used as the tab's identity in both events and as drag data.
        /// </summary>
        public string Key { get; private set; }

        // make a property so we can get at my table
        public Data.SelectedTable Table 
        { 
            get { return _table; } 
            set { _table = value; setup(_table); }
        }

        public bool IsActive { get; private set; }

        #endregion

        public void SetInactive()
        {
            IsActive = false;
            btnTab.FlatStyle = FlatStyle.Popup;
            btnTab.BackColor = this.BACK_INACTIVE;
            btnTab.ForeColor = this.FORE_INACTIVE;
            btnTab.FlatAppearance.MouseOverBackColor = this.BACK_INACTIVE;
        }

        public void SetActive()
        {
            IsActive = true;
            btnTab.BackColor = this.BACK_ACTIVE;
            btnTab.ForeColor = this.FORE_ACTIVE;
            btnTab.FlatStyle = FlatStyle.Flat;
            btnTab.FlatAppearance.MouseOverBackColor = this.BACK_ACTIVE;
            btnTab.FlatAppearance.MouseDownBackColor = this.BACK_ACTIVE;
        }

        #region "Tab Clicked Event"

        public event EventHandler<Events.TabButtonArgs> TabClickSelect; 
        protected void RaiseTabClickSelect()
        {
            if (TabClickSelect != null)
                TabClickSelect(this, new Events.TabButtonArgs(Key));
        }
        
        #endregion
        #region "Tab dropped event"
                
        public event EventHandler<Events.TabButtonArgs> TabDropped;
        protected void RaiseTabDropped(string droppedTab)
        {
            if (TabDropped != null)
                TabDropped(this, new Events.TabButtonArgs(droppedTab));
        }
        #endregion

        #region "Button Tab Clicked Event"

        private void btnTab_Click(object sender, EventArgs e)
        {
            RaiseTabClickSelect();
        }

        #endregion
        #region "Button Drag drop event"
        private void btnTab_DragDrop(object sender, DragEventArgs e)
        {
            // only used to send an event.
            // the TabButtonArgs is used to store the 'key' -> i.e. id
            string droppedtab = (string)e.Data.GetData(typeof(System.String));
            RaiseTabDropped(droppedtab);
        }

        private void btnTab_DragOver(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.Move;
        }

        #endregion
        #region "Button Move drop event"
        /// <summary>
        /// While the left button is held, moving the mouse starts a drag whose data is this tab's
        /// Key.
        /// </summary>
        private void btnTab_MouseMove(object sender, MouseEventArgs e)
        {
            if ((Control.MouseButtons & MouseButtons.Left) != 0)
            {
                DoDragDrop(Key, DragDropEffects.Move);
            }
        }
        #endregion
        #region "Copies the button"
        /// <summary>
        /// Copying Table reruns setup, so the target also takes the source's name, key and width
        /// before its active state is copied.
        /// </summary>
        private void CloneButton(TabButton source, TabButton target)
        {
            target.Table = source.Table;
            if (source.IsActive) target.SetActive();
            else target.SetInactive();
        }        
        #endregion

        /// <summary>
        /// Gaining focus, for example by tabbing with the keyboard, selects the tab the same way a
        /// click does.
        /// </summary>
        private void btnTab_Enter(object sender, EventArgs e)
        {
            RaiseTabClickSelect();
        }

    }
}
