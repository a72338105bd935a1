/*
 * A two-list picker control that moves items between an unselected list box and a selected list
 * box. Buttons call the public Trigger methods, which record LastOperation and then call
 * MoveSelection. MoveSelection moves the highlighted rows, lets the ItemSelected or ItemUnSelected
 * handlers veto each item, and raises ItemSelectionChanged. Both lists are sorted and owner drawn,
 * and each drawn row can ask a GetImage event for an icon. Double-clicks and highlight changes in
 * either list are passed on as AddingNewEventArgs events that carry the current item.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Galrono.Windows.Forms
{
	public class ItemSelect : UserControl
	{
		#region Operation enum

		/// <summary>
		/// The kind of action stored in LastOperation. The Trigger methods set it before moving
		/// anything, and a double-click on the unselected list sets DoubleClickUnSelect.
		/// </summary>
		public enum Operation
		{
			None = 0,
			SelectSingle = 1,
			UnSelectSingle = 2,
			SelectAll = 3,
			UnSelectAll = 4,
			DoubleClickUnSelect = 5
		}
		#endregion

		private IContainer components;

		private ListBox listBoxUnSelected;
		private ListBox listBoxSelected;
		private Button buttonSelect;
		private Button buttonUnSelect;
		private Button buttonUnSelectAll;
		private Button buttonSelectAll;
		private TableLayoutPanel tableLayoutPanel;
		private Label labelUnSelected;
		private Label labelSelected;

		/// <summary>
		/// Starts as None. SelectItem, UnSelectItem and the move up/down methods never change it.
		/// </summary>
		private Operation _lastOperation = Operation.None;

		public ItemSelect()
		{
			InitializeComponent();

			// Sorting is switched on after the designer setup. While Sorted is true, both
			// MoveSelectedSelectedItem methods return false without doing anything.
			listBoxUnSelected.Sorted = true;
			listBoxSelected.Sorted = true;
		}

		public Operation LastOperation
		{
			get { return _lastOperation; }
		}

		[Localizable(true)]
		public string SelectedLabel
		{
			get { return labelSelected.Text; }
			set { labelSelected.Text = value; }
		}

		/// <summary>
		/// The setter writes to both lists, but the getter reads only the selected list.
		/// </summary>
		public string ItemDisplayMember
		{
			set
			{
				listBoxSelected.DisplayMember = value;
				listBoxUnSelected.DisplayMember = value;
			}
			get { return listBoxSelected.DisplayMember; }
		}

		/// <summary>
		/// The setter replaces the whole selected list, and null just clears it. The getter returns
		/// a new array, so editing it changes nothing until it is assigned back, which the move
		/// up/down methods rely on.
		/// </summary>
		public object[] SelectedItems
		{
			set
			{
				listBoxSelected.Items.Clear();
				if (value != null)
					listBoxSelected.Items.AddRange(value);
			}
			get
			{
				var items = new object[listBoxSelected.Items.Count];
				listBoxSelected.Items.CopyTo(items, 0);
				return items;
			}
		}

		[Localizable(true)]
		public string UnSelectedLabel
		{
			get { return labelUnSelected.Text; }
			set { labelUnSelected.Text = value; }
		}

		/// <summary>
		/// The setter clears the unselected list, then adds the given items. The getter returns a
		/// new array copy.
		/// </summary>
		public object[] UnSelectedItems
		{
			set
			{
				listBoxUnSelected.Items.Clear();
				listBoxUnSelected.Items.AddRange(value);
			}
			get
			{
				var items = new object[listBoxUnSelected.Items.Count];
				listBoxUnSelected.Items.CopyTo(items, 0);
				return items;
			}
		}
		/// <summary>
		/// With MultiExtended selection, the getter returns only the first highlighted item of the
		/// selected list.
		/// </summary>
		public object Selected_SelectedItem
		{
			set { listBoxSelected.SelectedItem = value; }
			get { return listBoxSelected.SelectedItem; }
		}

		public object UnSelected_SelectedItem
		{
			set { listBoxUnSelected.SelectedItem = value; }
			get { return listBoxUnSelected.SelectedItem; }
		}
		/// <summary>
		/// This is the list box's live collection, not a copy, so it changes as the user highlights
		/// rows and as items are moved.
		/// </summary>
		public ListBox.SelectedObjectCollection Selected_SelectedItems
		{
			get { return listBoxSelected.SelectedItems; }
		}

		public ListBox.SelectedObjectCollection UnSelected_SelectedItems
		{
			get { return listBoxUnSelected.SelectedItems; }
		}

		/// <summary>
		/// Returns the inner list box itself, so callers can change its Sorted or DrawMode settings
		/// directly.
		/// </summary>
		public ListBox SelectedListBox
		{
			get { return listBoxSelected; }
		}

		public ListBox UnSelectedListBox
		{
			get { return listBoxUnSelected; }
		}

		/// <summary>
		/// Selects the passed item if found
		/// </summary>
		/// <param name="item"></param>
		/// <returns></returns>
		public bool SelectItem(object item)
		{
			// Finds the item by equality in the unselected list. It returns false when the item is
			// not there, including when it is already selected. It raises no ItemSelected or
			// ItemSelectionChanged event.
			int index = listBoxUnSelected.Items.IndexOf(item);
			if (index >= 0)
			{
				listBoxUnSelected.Items.Remove(item);
				listBoxSelected.Items.Add(item);
				return true;
			}

			return false;
		}

		/// <summary>
		/// Unselects the passed item if found
		/// </summary>
		/// <param name="item"></param>
		/// <returns></returns>
		public bool UnSelectItem(object item)
		{
			// Mirrors SelectItem in the other direction and likewise raises no events.
			int index = listBoxSelected.Items.IndexOf(item);
			if (index >= 0)
			{
				listBoxSelected.Items.Remove(item);
				listBoxUnSelected.Items.Add(item);
				return true;
			}

			return false;
		}

		public bool MoveSelectedSelectedItemUp()
		{
			object item = Selected_SelectedItem;
			// A sorted list puts items back in sorted order, so no move is possible.
			if (item == null || listBoxSelected.Sorted)
				return false;

			// Works on a copied array, swaps the item with the row above it, and writes the whole
			// array back. For example, with [A,B,C] and C highlighted, index 2 gives [A,C,B] and
			// row 1 is highlighted again. Only the first highlighted item moves.
			object[] items = SelectedItems;
			int index = Array.IndexOf(items, item);
			if (index > 0)
			{
				// Do the move
				object replaced = items[index - 1];
				items[index - 1] = item;
				items[index] = replaced;

				// Resubmit the item collection
				SelectedItems = items;

				// Go back to the item
				listBoxSelected.SelectedIndex = index - 1;

				return true;
			}

			// At the top, no movement needed
			return false;
		}

		public bool MoveSelectedSelectedItemDown()
		{
			object item = Selected_SelectedItem;
			// A sorted list puts items back in sorted order, so no move is possible.
			if (item == null || listBoxSelected.Sorted)
				return false;

			object[] items = SelectedItems;
			int index = Array.IndexOf(items, item);
			// The last row fails this test and returns false. For example, with [A,B,C] and A
			// highlighted, index 0 gives [B,A,C] and row 1 is highlighted.
			if (index < items.Length - 1)
			{
				// Do the move
				object replaced = items[index + 1];
				items[index + 1] = item;
				items[index] = replaced;

				// Resubmit the item collection
				SelectedItems = items;

				// Go back to the item
				listBoxSelected.SelectedIndex = index + 1;

				return true;
			}

			// At the bottom, no movement needed
			return false;
		}

		/// <summary>
		/// Returns how many items moved, or 0 when nothing is highlighted in the source. The
		/// highlighted items are copied first because removing rows changes source.SelectedItems
		/// while the loop runs.
		/// </summary>
		private int MoveSelection(ListBox source, ListBox destination)
		{
			if (source.SelectedItems.Count > 0)
			{
				// Grab the collection of objects to move
				object[] items = new object[source.SelectedItems.Count];
				source.SelectedItems.CopyTo(items, 0);

				// Check here to see if cancel should be called on any item
				if (source == listBoxSelected && ItemUnSelected != null)
				{
					var filteredItems = new System.Collections.Generic.List<object>();
					foreach (object item in items)
					{
						var ev = new CancelEventArgs();
						ItemUnSelected(item, ev);

						if (!ev.Cancel)
							filteredItems.Add(item);
					}

					items = filteredItems.ToArray();
				}
				else if (source == listBoxUnSelected && ItemSelected != null)
				{
					var filteredItems = new System.Collections.Generic.List<object>();
					foreach (object item in items)
					{
						var ev = new CancelEventArgs();
						ItemSelected(item, ev);

						if(!ev.Cancel)
							filteredItems.Add(item);
					}

					items = filteredItems.ToArray();
				}

				// Only the items that were not cancelled are removed and then added to the
				// destination. Because the destination is sorted, they land in sorted order.
				// ItemSelectionChanged still fires when every item was vetoed, as long as
				// something was highlighted.
				foreach (object item in items)
					source.Items.Remove(item);

				// Add the value objects to the option list
				destination.Items.AddRange(items);

				// Fire the changed event
				if (ItemSelectionChanged != null)
					ItemSelectionChanged(this, new EventArgs());

				return items.Length;
			}

			return 0;
		}

		public void TriggerSelect()
		{
			_lastOperation = Operation.SelectSingle;
			MoveSelection(listBoxUnSelected, listBoxSelected);
		}

		public void TriggerUnSelect()
		{
			_lastOperation = Operation.UnSelectSingle;
			MoveSelection(listBoxSelected, listBoxUnSelected);
		}

		public void TriggerSelectAll()
		{
			_lastOperation = Operation.SelectAll;
			// Highlights every row inside BeginUpdate/EndUpdate so the list is not repainted once
			// per row. MoveSelection then moves them, and each item can still be cancelled through
			// ItemSelected.
			listBoxUnSelected.BeginUpdate();
			for (int i = 0; i < listBoxUnSelected.Items.Count; i++)
				listBoxUnSelected.SetSelected(i, true);
			listBoxUnSelected.EndUpdate();
			MoveSelection(listBoxUnSelected, listBoxSelected);
		}

		public void TriggerUnSelectAll()
		{
			_lastOperation = Operation.UnSelectAll;
			// Same as TriggerSelectAll but from the selected list, with each item subject to
			// ItemUnSelected.
			listBoxSelected.BeginUpdate();
			for (int i = 0; i < listBoxSelected.Items.Count; i++)
				listBoxSelected.SetSelected(i, true);
			listBoxSelected.EndUpdate();
			MoveSelection(listBoxSelected, listBoxUnSelected);
		}

		private void buttonSelect_Click(object sender, EventArgs e)
		{
			TriggerSelect();
		}

		private void buttonUnSelect_Click(object sender, EventArgs e)
		{
			TriggerUnSelect();
		}

		private void buttonSelectAll_Click(object sender, EventArgs e)
		{
			TriggerSelectAll();
		}

		private void buttonUnSelectAll_Click(object sender, EventArgs e)
		{
			TriggerUnSelectAll();
		}

		#region Events

		#region ItemSelectionChanged

		public event EventHandler ItemSelectionChanged;

		#endregion

		#region ItemSelected

		public event CancelEventHandler ItemSelected;

		#endregion

		#region ItemUnSelected

		public event CancelEventHandler ItemUnSelected;

		#endregion

		#region ItemSelectedDoubleClick

		/// <summary>
		/// This only passes the event on: nothing moves and LastOperation stays unchanged.
		/// NewObject carries the highlighted item, or the empty constructor is used when nothing is
		/// highlighted.
		/// </summary>
		private void listBoxSelected_DoubleClick(object sender, EventArgs e)
		{
			if (ItemSelected_DoubleClick != null)
			{
				if (listBoxSelected.SelectedItem == null)
					ItemSelected_DoubleClick(this, new AddingNewEventArgs());
				else
					ItemSelected_DoubleClick(this, new AddingNewEventArgs(listBoxSelected.SelectedItem));
			}
		}

		public event AddingNewEventHandler ItemSelected_DoubleClick;

		#endregion

		#region ItemUnSelectedDoubleClick

		private void listBoxUnSelected_DoubleClick(object sender, EventArgs e)
		{
			// LastOperation is set before the handler check, so it changes even when nobody
			// listens.
			_lastOperation = Operation.DoubleClickUnSelect;
			if (ItemUnSelected_DoubleClick != null)
			{
				if (listBoxUnSelected.SelectedItem == null)
					ItemUnSelected_DoubleClick(this, new AddingNewEventArgs());
				else
					ItemUnSelected_DoubleClick(this, new AddingNewEventArgs(listBoxUnSelected.SelectedItem));
			}
		}

		public event AddingNewEventHandler ItemUnSelected_DoubleClick;

		#endregion

		#region ItemSelectedSelectedIndexChanged

		/// <summary>
		/// Passes on each highlight change, carrying the first highlighted item of the selected
		/// list or nothing.
		/// </summary>
		private void listBoxSelected_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (ItemSelected_SelectedIndexChanged != null)
			{
				if (listBoxSelected.SelectedItem == null)
					ItemSelected_SelectedIndexChanged(this, new AddingNewEventArgs());
				else
					ItemSelected_SelectedIndexChanged(this, new AddingNewEventArgs(listBoxSelected.SelectedItem));
			}
		}

		public event AddingNewEventHandler ItemSelected_SelectedIndexChanged;

		#endregion

		#region ItemUnSelectedSelectedIndexChanged

		private void listBoxUnSelected_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (ItemUnSelected_SelectedIndexChanged != null)
			{
				if (listBoxUnSelected.SelectedItem == null)
					ItemUnSelected_SelectedIndexChanged(this, new AddingNewEventArgs());
				else
					ItemUnSelected_SelectedIndexChanged(this, new AddingNewEventArgs(listBoxUnSelected.SelectedItem));
			}
		}

		public event AddingNewEventHandler ItemUnSelected_SelectedIndexChanged;

		#endregion

		#region GetImage

		public event EventHandler<GetImageEventArgs> ItemUnSelected_GetImage;
		public event EventHandler<GetImageEventArgs> ItemSelected_GetImage;

		#endregion

		#endregion

		#region ListBox Events

		/// <summary>
		/// Draws the row into an off-screen bitmap the size of the row, then copies it to the
		/// screen in one call. When the index is out of range, for example -1 on an empty list, it
		/// returns after the background is drawn, so no text, copy or focus rectangle appears.
		/// </summary>
		private void listBoxSelected_DrawItem(object sender, DrawItemEventArgs e)
		{
			if (e == null || e.Bounds.Width <= 0 || e.Bounds.Height <= 0)
				return;
			e.DrawBackground();

			using (Bitmap img = new Bitmap(e.Bounds.Width, e.Bounds.Height, e.Graphics))
			{
				using (Graphics g = Graphics.FromImage(img))
				{
					Rectangle r = e.Bounds;
					// The bitmap's coordinates start at zero, so the rectangle is moved to the
					// origin before drawing into it.
					r.Location = new Point(0, 0);

					using (var b = new SolidBrush(e.BackColor))
					{
						g.FillRectangle(b, r);
					}

					Size itemPictureSize = new Size(16, 16);
					Bitmap itemPicture = null;
					if (e.Index < 0 || e.Index >= listBoxSelected.Items.Count)
						return;

					// The row text comes from ToString, so the DisplayMember set through
					// ItemDisplayMember does not change what is drawn here.
					string itemText = listBoxSelected.Items[e.Index].ToString();
					if (ItemSelected_GetImage != null)
					{
						var args = new GetImageEventArgs(listBoxSelected.Items[e.Index]);
						ItemSelected_GetImage(sender, args);
						itemPicture = args.Image;
					}

					using (var b = new SolidBrush(e.ForeColor))
					{
						try
						{
							if (itemPicture != null)
							{
								// The icon is drawn as a square the height of the row, and the
								// text starts a fixed 16 pixels in. For example, a 13 px row gives
								// a 13×13 icon with the text at x=16.
								g.DrawImage(itemPicture, r.Left, r.Top, r.Height, r.Height);
								g.DrawString(itemText, e.Font, b, r.Left + itemPictureSize.Width, r.Top);
							}
							else
								g.DrawString(itemText, e.Font, b, r.Left, r.Top);
						}
						catch
						{
							// If drawing throws, the text is redrawn at the left edge without the
							// icon. Both branches do the same thing.
							if (itemPicture != null)
								g.DrawString(itemText, e.Font, b, r.Left, r.Top);
							else
								g.DrawString(itemText, e.Font, b, r.Left, r.Top);
						}
					}
				}

				e.Graphics.DrawImageUnscaled(img, e.Bounds.X, e.Bounds.Y);
			}

			e.DrawFocusRectangle();

		}

		/// <summary>
		/// Same as the selected list's painter but reads the unselected list and
		/// ItemUnSelected_GetImage, so changes to one belong in both.
		/// </summary>
		private void listBoxUnSelected_DrawItem(object sender, DrawItemEventArgs e)
		{
			if (e == null || e.Bounds.Width <= 0 || e.Bounds.Height <= 0)
				return;
			e.DrawBackground();

			using (Bitmap img = new Bitmap(e.Bounds.Width, e.Bounds.Height, e.Graphics))
			{
				using (Graphics g = Graphics.FromImage(img))
				{
					Rectangle r = e.Bounds;
					r.Location = new Point(0, 0);

					using (var b = new SolidBrush(e.BackColor))
					{
						g.FillRectangle(b, r);
					}

					Size itemPictureSize = new Size(16, 16);
					Bitmap itemPicture = null;
					if (e.Index < 0 || e.Index >= listBoxUnSelected.Items.Count)
						return;

					string itemText = listBoxUnSelected.Items[e.Index].ToString();
					if (ItemUnSelected_GetImage != null)
					{
						var args = new GetImageEventArgs(listBoxUnSelected.Items[e.Index]);
						ItemUnSelected_GetImage(sender, args);
						itemPicture = args.Image;
					}

					using (var b = new SolidBrush(e.ForeColor))
					{
						try
						{
							if (itemPicture != null)
							{
								g.DrawImage(itemPicture, r.Left, r.Top, r.Height, r.Height);
								g.DrawString(itemText, e.Font, b, r.Left + itemPictureSize.Width, r.Top);
							}
							else
								g.DrawString(itemText, e.Font, b, r.Left, r.Top);
						}
						catch
						{
							if (itemPicture != null)
								g.DrawString(itemText, e.Font, b, r.Left, r.Top);
							else
								g.DrawString(itemText, e.Font, b, r.Left, r.Top);
						}
					}
				}

				e.Graphics.DrawImageUnscaled(img, e.Bounds.X, e.Bounds.Y);
			}
			e.DrawFocusRectangle();
		}

		#endregion

		#region Designer controls code

		#region Dispose

		/// <summary>
		/// Disposes the designer container when one exists, then lets the base class release the
		/// child controls.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
				components.Dispose();
			base.Dispose(disposing);
		}

		#endregion

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.listBoxUnSelected = new System.Windows.Forms.ListBox();
			this.listBoxSelected = new System.Windows.Forms.ListBox();
			this.buttonUnSelect = new System.Windows.Forms.Button();
			this.buttonUnSelectAll = new System.Windows.Forms.Button();
			this.buttonSelectAll = new System.Windows.Forms.Button();
			this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this.buttonSelect = new System.Windows.Forms.Button();
			this.labelUnSelected = new System.Windows.Forms.Label();
			this.labelSelected = new System.Windows.Forms.Label();
			this.tableLayoutPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// listBoxUnSelected
			// 
			this.listBoxUnSelected.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listBoxUnSelected.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.listBoxUnSelected.FormattingEnabled = true;
			this.listBoxUnSelected.HorizontalScrollbar = true;
			this.listBoxUnSelected.Location = new System.Drawing.Point(3, 16);
			this.listBoxUnSelected.Name = "listBoxUnSelected";
			this.tableLayoutPanel.SetRowSpan(this.listBoxUnSelected, 5);
			this.listBoxUnSelected.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this.listBoxUnSelected.Size = new System.Drawing.Size(125, 202);
			this.listBoxUnSelected.TabIndex = 1;
			this.listBoxUnSelected.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.listBoxUnSelected_DrawItem);
			this.listBoxUnSelected.SelectedIndexChanged += new System.EventHandler(this.listBoxUnSelected_SelectedIndexChanged);
			this.listBoxUnSelected.DoubleClick += new System.EventHandler(this.listBoxUnSelected_DoubleClick);
			// 
			// listBoxSelected
			// 
			this.listBoxSelected.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listBoxSelected.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.listBoxSelected.FormattingEnabled = true;
			this.listBoxSelected.HorizontalScrollbar = true;
			this.listBoxSelected.Location = new System.Drawing.Point(199, 16);
			this.listBoxSelected.Name = "listBoxSelected";
			this.tableLayoutPanel.SetRowSpan(this.listBoxSelected, 5);
			this.listBoxSelected.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this.listBoxSelected.Size = new System.Drawing.Size(125, 202);
			this.listBoxSelected.TabIndex = 7;
			this.listBoxSelected.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.listBoxSelected_DrawItem);
			this.listBoxSelected.SelectedIndexChanged += new System.EventHandler(this.listBoxSelected_SelectedIndexChanged);
			this.listBoxSelected.DoubleClick += new System.EventHandler(this.listBoxSelected_DoubleClick);
			// 
			// buttonUnSelect
			// 
			this.buttonUnSelect.Dock = System.Windows.Forms.DockStyle.Fill;
			this.buttonUnSelect.Image = global::Galrono.Windows.Properties.Resources.left;
			this.buttonUnSelect.Location = new System.Drawing.Point(134, 45);
			this.buttonUnSelect.Name = "buttonUnSelect";
			this.buttonUnSelect.Size = new System.Drawing.Size(59, 23);
			this.buttonUnSelect.TabIndex = 3;
			this.buttonUnSelect.UseVisualStyleBackColor = true;
			this.buttonUnSelect.Click += new System.EventHandler(this.buttonUnSelect_Click);
			// 
			// buttonUnSelectAll
			// 
			this.buttonUnSelectAll.Dock = System.Windows.Forms.DockStyle.Fill;
			this.buttonUnSelectAll.Location = new System.Drawing.Point(134, 103);
			this.buttonUnSelectAll.Name = "buttonUnSelectAll";
			this.buttonUnSelectAll.Size = new System.Drawing.Size(59, 23);
			this.buttonUnSelectAll.TabIndex = 5;
			this.buttonUnSelectAll.Text = "None";
			this.buttonUnSelectAll.UseVisualStyleBackColor = true;
			this.buttonUnSelectAll.Click += new System.EventHandler(this.buttonUnSelectAll_Click);
			// 
			// buttonSelectAll
			// 
			this.buttonSelectAll.Dock = System.Windows.Forms.DockStyle.Fill;
			this.buttonSelectAll.Location = new System.Drawing.Point(134, 74);
			this.buttonSelectAll.Name = "buttonSelectAll";
			this.buttonSelectAll.Size = new System.Drawing.Size(59, 23);
			this.buttonSelectAll.TabIndex = 4;
			this.buttonSelectAll.Text = "All";
			this.buttonSelectAll.UseVisualStyleBackColor = true;
			this.buttonSelectAll.Click += new System.EventHandler(this.buttonSelectAll_Click);
			// 
			// tableLayoutPanel
			// 
			this.tableLayoutPanel.ColumnCount = 3;
			this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tableLayoutPanel.Controls.Add(this.listBoxUnSelected, 0, 1);
			this.tableLayoutPanel.Controls.Add(this.listBoxSelected, 2, 1);
			this.tableLayoutPanel.Controls.Add(this.buttonUnSelectAll, 1, 4);
			this.tableLayoutPanel.Controls.Add(this.buttonSelectAll, 1, 3);
			this.tableLayoutPanel.Controls.Add(this.buttonUnSelect, 1, 2);
			this.tableLayoutPanel.Controls.Add(this.buttonSelect, 1, 1);
			this.tableLayoutPanel.Controls.Add(this.labelUnSelected, 0, 0);
			this.tableLayoutPanel.Controls.Add(this.labelSelected, 2, 0);
			this.tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
			this.tableLayoutPanel.Name = "tableLayoutPanel";
			this.tableLayoutPanel.RowCount = 6;
			this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel.Size = new System.Drawing.Size(327, 221);
			this.tableLayoutPanel.TabIndex = 0;
			// 
			// buttonSelect
			// 
			this.buttonSelect.Dock = System.Windows.Forms.DockStyle.Fill;
			this.buttonSelect.Image = global::Galrono.Windows.Properties.Resources.right;
			this.buttonSelect.Location = new System.Drawing.Point(134, 16);
			this.buttonSelect.Name = "buttonSelect";
			this.buttonSelect.Size = new System.Drawing.Size(59, 23);
			this.buttonSelect.TabIndex = 2;
			this.buttonSelect.UseVisualStyleBackColor = true;
			this.buttonSelect.Click += new System.EventHandler(this.buttonSelect_Click);
			// 
			// labelUnSelected
			// 
			this.labelUnSelected.AutoSize = true;
			this.labelUnSelected.Location = new System.Drawing.Point(3, 0);
			this.labelUnSelected.Name = "labelUnSelected";
			this.labelUnSelected.Size = new System.Drawing.Size(64, 13);
			this.labelUnSelected.TabIndex = 0;
			this.labelUnSelected.Text = "Unselected:";
			// 
			// labelSelected
			// 
			this.labelSelected.AutoSize = true;
			this.labelSelected.Location = new System.Drawing.Point(199, 0);
			this.labelSelected.Name = "labelSelected";
			this.labelSelected.Size = new System.Drawing.Size(52, 13);
			this.labelSelected.TabIndex = 6;
			this.labelSelected.Text = "Selected:";
			// 
			// ItemSelect
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tableLayoutPanel);
			this.DoubleBuffered = true;
			this.Name = "ItemSelect";
			this.Size = new System.Drawing.Size(327, 221);
			this.tableLayoutPanel.ResumeLayout(false);
			this.tableLayoutPanel.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		#endregion
	}
}
