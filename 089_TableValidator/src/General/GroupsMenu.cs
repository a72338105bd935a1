/*
 * Context menu with one top-level entry per group and a submenu of that group's styles. Choosing a
 * style raises SaveSelectedValue with that style's description. LoadDataContent rebuilds every
 * entry, and each time the menu opens, ResizeControl pads the widest top-level text with spaces
 * until the menu reaches MaximumWidth. Escape is treated as an input key on the menu and its
 * submenus, and a KeyDown on a submenu closes the whole menu.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Data;
using Galrono.StylesLibrary.BaseLibrary;

namespace TableValidator.General
{
    public class GroupsMenu : ContextMenuStrip
    {
        /// <summary>
        /// Receives the Description of the chosen style, taken from the clicked item's Tag.
        /// </summary>
        public delegate void Save(string value);

        public event Save SaveSelectedValue;

        /// <summary>
        /// Target width in pixels for ResizeControl. At its default of zero no padding is added.
        /// </summary>
        public int MaximumWidth { get; set; }

        public GroupsMenu()
            : base()
        {
            this.AutoSize = true;
            this.ShowCheckMargin = false;
            this.ShowImageMargin = false;
            this.Padding = Padding.Empty;
            this.Margin = Padding.Empty;
            this.Font = new Font(new FontFamily("Microsoft Sans Serif"), 8.25F, FontStyle.Regular);

            // Resizing runs on every open, so MaximumWidth and the items should be in place before
            // the menu is shown.
            this.Opening += new System.ComponentModel.CancelEventHandler(DropDown_Opening);
            this.PreviewKeyDown += new PreviewKeyDownEventHandler(GroupsMenu_PreviewKeyDown);
        }

        protected override Padding DefaultPadding
        {
            // Eight pixels on the left and one on the other sides.
            get { return new Padding(8, 1, 1, 1); }
        }

        /// <summary>
        /// Clears all existing entries first, so calling this again replaces the menu rather than
        /// adding to it.
        /// </summary>
        public void LoadDataContent(System.Collections.Generic.List<Group> groupItems)
        {
            ToolStripMenuItem toolStrip = null;
            ToolStripMenuItem[] listDropDown = null;

            // Only the first group's entry gets the hover handler, so hovering opens a submenu
            // only for that group.
            int firstTime = 0;
            this.Items.Clear();
            foreach (Group item in groupItems)
            {
                // Sized to the group's style count. A group with no styles still gets a top-level
                // entry, just with no submenu items.
                listDropDown = new ToolStripMenuItem[item.StyleDescriptions.Count];
                toolStrip = new ToolStripMenuItem(item.GroupName);
                toolStrip.Text = toolStrip.Text;
                if (firstTime == 0) { toolStrip.MouseHover += new EventHandler(DropDown_MouseHover); firstTime++; }
                toolStrip.DropDownItemClicked += new ToolStripItemClickedEventHandler(DropDownItem_Clicked);
                if (item.StyleDescriptions.Count > 0)
                {
                    for (int i = 0; i < item.StyleDescriptions.Count; i++)
                    {
                        listDropDown[i] = new ToolStripMenuItem();
                        listDropDown[i].Margin = new Padding(0);
                        listDropDown[i].Padding = new Padding(0);
                        listDropDown[i].Text = item.StyleDescriptions[i].Display;
                        // The Tag holds the description that a click passes on, while the Text
                        // holds what the user sees.
                        listDropDown[i].Tag = item.StyleDescriptions[i].Description;
                    }
                    toolStrip.DropDownItems.AddRange(listDropDown);
                }

                (toolStrip.DropDown as ToolStripDropDownMenu).ShowImageMargin = false;
                (toolStrip.DropDown as ToolStripDropDownMenu).ShowCheckMargin = false;
                (toolStrip.DropDown as ToolStripDropDownMenu).MaximumSize = new Size(1000, 200);
                (toolStrip.DropDown as ToolStripDropDownMenu).PreviewKeyDown += new PreviewKeyDownEventHandler(GroupsMenu_PreviewKeyDown); //added to handle escape
                (toolStrip.DropDown as ToolStripDropDownMenu).KeyDown += new KeyEventHandler(DropDown_KeyDown); //added to handle escape

                this.Items.Add(toolStrip);
            }
        }

        private void DropDown_KeyDown(object sender, KeyEventArgs arg)
        {
            // Closes the whole menu, not just the open submenu.
            if (IsDropDown && arg.KeyCode == Keys.Escape)
            {
               this.Close();
            }
        }

        private void GroupsMenu_PreviewKeyDown(object sender, PreviewKeyDownEventArgs arg)
        {
            switch (arg.KeyCode)
            {
                //Added to dismiss on Escape.
                case Keys.Escape:
                    // Marking Escape as an input key lets the KeyDown handler receive it instead
                    // of the default menu handling.
                    arg.IsInputKey = true;
                    break;
            }
        }

        private void DropDown_MouseHover(object sender, EventArgs arg)
        {
            ToolStripMenuItem dropDown = sender as ToolStripMenuItem;

            // Checked marks the entry as already opened by hover. Nothing in this class clears it,
            // so the hover opens the submenu only once.
            if (dropDown !=null && !dropDown.Checked)
            {
                dropDown.Checked = true;
                dropDown.ShowDropDown();
            }
        }

        private void DropDownItem_Clicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Items with empty text are ignored. Otherwise the Tag, which holds the description,
            // is converted to a string and saved.
            if (e.ClickedItem != null && !string.IsNullOrEmpty(e.ClickedItem.Text))
            {
                OnSave(e.ClickedItem.Tag.ToString());
            }
        }

        protected void OnSave(string value)
        {
            // Nothing happens if no handler is subscribed.
            if (SaveSelectedValue != null)
                SaveSelectedValue(value);
        }



        //Compares the lengths of the strings in the ItemsList
        //And resizes the drop down accordingly
        private void ResizeControl()
        {
            // Finds the top-level item whose text measures widest in its own font, then lengthens
            // that text one space at a time.
            ToolStripItem item = null;
            if (this.Items != null && this.Items.Count > 0)
            {
                #region Spaces Padding

                //Add a space after the groupName for Display Purposes
                string spaces = " ";

                #endregion

                #region Measure Width

                //Create a graphics object using the GroupsMenu
                using (Graphics g = this.CreateGraphics())
                {
                    //SizeF object denoting the size of the string in graphics using font of item
                    SizeF size;
                    float width = 0.0F;
                    for (int i = 0; i < this.Items.Count; i++)
                    {
                        size = g.MeasureString(this.Items[i].Text, this.Items[i].Font);
                        if (size.Width > width)
                        {
                            width = size.Width;
                            item = this.Items[i];
                        }
                    }
                }
                #endregion

                #region Append Spaces Until Width is Acceptable

                // Depends on AutoSize making Width grow as the text gets longer. Nothing is added
                // when Width already meets MaximumWidth.
                while (this.Width < MaximumWidth)
                {
                    item.Text += spaces;
                }
                #endregion

                // Selects the first entry so keyboard navigation starts there.
                this.Items[0].Select();
            }
        }

        private void DropDown_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ResizeControl();
        }
    }
}
