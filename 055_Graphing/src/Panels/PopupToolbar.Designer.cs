namespace Graphing.Panels
{
    partial class PopupToolbar
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PopupToolbar));
            this.bar2 = new DevComponents.DotNetBar.Bar();
            this.buttonItemSelectClear = new DevComponents.DotNetBar.ButtonItem();
            this.buttonItemSelectInvert = new DevComponents.DotNetBar.ButtonItem();
            this.buttonItemSaveSelection = new DevComponents.DotNetBar.ButtonItem();
            this.buttonItemMapInfoSelectIn = new DevComponents.DotNetBar.ButtonItem();
            this.buttonItemMapInfoSelectFrom = new DevComponents.DotNetBar.ButtonItem();
            this.buttonItemDeleteSelection = new DevComponents.DotNetBar.ButtonItem();
            this.bar1 = new DevComponents.DotNetBar.Bar();
            this.itemContainerColor = new DevComponents.DotNetBar.ItemContainer();
            this.colorPickerDropDown = new DevComponents.DotNetBar.ColorPickerDropDown();
            this.labelItemColorPatch = new DevComponents.DotNetBar.LabelItem();
            this.itemContainerSize = new DevComponents.DotNetBar.ItemContainer();
            this.labelItemSetSize = new DevComponents.DotNetBar.LabelItem();
            this.comboBoxItemSize = new DevComponents.DotNetBar.ComboBoxItem();
            this.itemContainerSymbol = new DevComponents.DotNetBar.ItemContainer();
            this.labelItemSetSymbol = new DevComponents.DotNetBar.LabelItem();
            this.comboBoxItemSymbol = new DevComponents.DotNetBar.ComboBoxItem();
            this.timerOpacity = new System.Windows.Forms.Timer(this.components);
            this.timerClose = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.bar2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bar1)).BeginInit();
            this.SuspendLayout();
            // 
            // bar2
            // 
            resources.ApplyResources(this.bar2, "bar2");
            this.bar2.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.buttonItemSelectClear,
            this.buttonItemSelectInvert,
            this.buttonItemSaveSelection,
            this.buttonItemMapInfoSelectIn,
            this.buttonItemMapInfoSelectFrom,
            this.buttonItemDeleteSelection});
            this.bar2.Name = "bar2";
            this.bar2.Stretch = true;
            this.bar2.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.bar2.TabStop = false;
            this.bar2.Leave += new System.EventHandler(this.PopupToolbar_Leave);
            this.bar2.Enter += new System.EventHandler(this.PopupToolbar_Enter);
            this.bar2.MouseEnter += new System.EventHandler(this.PopupToolbar_Enter);
            this.bar2.MouseLeave += new System.EventHandler(this.PopupToolbar_Leave);
            // 
            // buttonItemSelectClear
            // 
            this.buttonItemSelectClear.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.buttonItemSelectClear.Image = global::Graphing.Properties.Resources.selectNone;
            this.buttonItemSelectClear.ImagePaddingHorizontal = 8;
            this.buttonItemSelectClear.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.buttonItemSelectClear.Name = "buttonItemSelectClear";
            resources.ApplyResources(this.buttonItemSelectClear, "buttonItemSelectClear");
            this.buttonItemSelectClear.MouseLeave += new System.EventHandler(this.PopupToolbar_Leave);
            this.buttonItemSelectClear.MouseEnter += new System.EventHandler(this.PopupToolbar_Enter);
            this.buttonItemSelectClear.Click += new System.EventHandler(this.buttonItemSelectClear_Click);
            // 
            // buttonItemSelectInvert
            // 
            this.buttonItemSelectInvert.Image = global::Graphing.Properties.Resources.invert;
            this.buttonItemSelectInvert.ImagePaddingHorizontal = 8;
            this.buttonItemSelectInvert.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.buttonItemSelectInvert.Name = "buttonItemSelectInvert";
            resources.ApplyResources(this.buttonItemSelectInvert, "buttonItemSelectInvert");
            this.buttonItemSelectInvert.MouseLeave += new System.EventHandler(this.PopupToolbar_Leave);
            this.buttonItemSelectInvert.MouseEnter += new System.EventHandler(this.PopupToolbar_Enter);
            this.buttonItemSelectInvert.Click += new System.EventHandler(this.buttonItemSelectInvert_Click);
            // 
            // buttonItemSaveSelection
            // 
            this.buttonItemSaveSelection.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.buttonItemSaveSelection.Image = global::Graphing.Properties.Resources.SaveSelection;
            this.buttonItemSaveSelection.ImagePaddingHorizontal = 8;
            this.buttonItemSaveSelection.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.buttonItemSaveSelection.Name = "buttonItemSaveSelection";
            resources.ApplyResources(this.buttonItemSaveSelection, "buttonItemSaveSelection");
            this.buttonItemSaveSelection.MouseLeave += new System.EventHandler(this.PopupToolbar_Leave);
            this.buttonItemSaveSelection.MouseEnter += new System.EventHandler(this.PopupToolbar_Enter);
            this.buttonItemSaveSelection.Click += new System.EventHandler(this.buttonItemSaveSelection_Click);
            // 
            // buttonItemMapInfoSelectIn
            // 
            this.buttonItemMapInfoSelectIn.BeginGroup = true;
            this.buttonItemMapInfoSelectIn.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.buttonItemMapInfoSelectIn.Image = global::Graphing.Properties.Resources.SelectInMapInfo;
            this.buttonItemMapInfoSelectIn.ImagePaddingHorizontal = 8;
            this.buttonItemMapInfoSelectIn.Name = "buttonItemMapInfoSelectIn";
            resources.ApplyResources(this.buttonItemMapInfoSelectIn, "buttonItemMapInfoSelectIn");
            this.buttonItemMapInfoSelectIn.MouseLeave += new System.EventHandler(this.PopupToolbar_Leave);
            this.buttonItemMapInfoSelectIn.MouseEnter += new System.EventHandler(this.PopupToolbar_Enter);
            this.buttonItemMapInfoSelectIn.Click += new System.EventHandler(this.buttonItemMapInfoSelectIn_Click);
            // 
            // buttonItemMapInfoSelectFrom
            // 
            this.buttonItemMapInfoSelectFrom.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.buttonItemMapInfoSelectFrom.Image = global::Graphing.Properties.Resources.SelectFromMapInfo;
            this.buttonItemMapInfoSelectFrom.ImagePaddingHorizontal = 8;
            this.buttonItemMapInfoSelectFrom.Name = "buttonItemMapInfoSelectFrom";
            resources.ApplyResources(this.buttonItemMapInfoSelectFrom, "buttonItemMapInfoSelectFrom");
            this.buttonItemMapInfoSelectFrom.MouseLeave += new System.EventHandler(this.PopupToolbar_Leave);
            this.buttonItemMapInfoSelectFrom.MouseEnter += new System.EventHandler(this.PopupToolbar_Enter);
            this.buttonItemMapInfoSelectFrom.Click += new System.EventHandler(this.buttonItemMapInfoSelectFrom_Click);
            // 
            // buttonItemDeleteSelection
            // 
            this.buttonItemDeleteSelection.BeginGroup = true;
            this.buttonItemDeleteSelection.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.buttonItemDeleteSelection.Image = global::Graphing.Properties.Resources.delete;
            this.buttonItemDeleteSelection.ImagePaddingHorizontal = 8;
            this.buttonItemDeleteSelection.ImagePaddingVertical = 3;
            this.buttonItemDeleteSelection.Name = "buttonItemDeleteSelection";
            resources.ApplyResources(this.buttonItemDeleteSelection, "buttonItemDeleteSelection");
            this.buttonItemDeleteSelection.MouseLeave += new System.EventHandler(this.PopupToolbar_Leave);
            this.buttonItemDeleteSelection.MouseEnter += new System.EventHandler(this.PopupToolbar_Enter);
            this.buttonItemDeleteSelection.Click += new System.EventHandler(this.buttonItemDeleteSelection_Click);
            // 
            // bar1
            // 
            resources.ApplyResources(this.bar1, "bar1");
            this.bar1.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.itemContainerColor,
            this.itemContainerSize,
            this.itemContainerSymbol});
            this.bar1.Name = "bar1";
            this.bar1.Stretch = true;
            this.bar1.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.bar1.TabStop = false;
            this.bar1.Leave += new System.EventHandler(this.PopupToolbar_Leave);
            this.bar1.Enter += new System.EventHandler(this.PopupToolbar_Enter);
            this.bar1.MouseEnter += new System.EventHandler(this.PopupToolbar_Enter);
            this.bar1.MouseLeave += new System.EventHandler(this.PopupToolbar_Leave);
            // 
            // itemContainerColor
            // 
            this.itemContainerColor.LayoutOrientation = DevComponents.DotNetBar.eOrientation.Vertical;
            this.itemContainerColor.Name = "itemContainerColor";
            this.itemContainerColor.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.colorPickerDropDown,
            this.labelItemColorPatch});
            this.itemContainerColor.MouseLeave += new System.EventHandler(this.PopupToolbar_Leave);
            this.itemContainerColor.MouseEnter += new System.EventHandler(this.PopupToolbar_Enter);
            // 
            // colorPickerDropDown
            // 
            this.colorPickerDropDown.ImagePaddingHorizontal = 8;
            this.colorPickerDropDown.Name = "colorPickerDropDown";
            resources.ApplyResources(this.colorPickerDropDown, "colorPickerDropDown");
            this.colorPickerDropDown.MouseLeave += new System.EventHandler(this.PopupToolbar_Leave);
            this.colorPickerDropDown.SelectedColorChanged += new System.EventHandler(this.colorButton_Changed);
            this.colorPickerDropDown.MouseEnter += new System.EventHandler(this.PopupToolbar_Enter);
            // 
            // labelItemColorPatch
            // 
            this.labelItemColorPatch.BackColor = System.Drawing.Color.Blue;
            this.labelItemColorPatch.BorderType = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.labelItemColorPatch.CanCustomize = false;
            this.labelItemColorPatch.Name = "labelItemColorPatch";
            this.labelItemColorPatch.PaddingTop = 5;
            this.labelItemColorPatch.TextAlignment = System.Drawing.StringAlignment.Center;
            this.labelItemColorPatch.Width = 50;
            this.labelItemColorPatch.MouseLeave += new System.EventHandler(this.PopupToolbar_Leave);
            this.labelItemColorPatch.Click += new System.EventHandler(this.labelItemColorPatch_Click);
            this.labelItemColorPatch.MouseEnter += new System.EventHandler(this.PopupToolbar_Enter);
            // 
            // itemContainerSize
            // 
            this.itemContainerSize.LayoutOrientation = DevComponents.DotNetBar.eOrientation.Vertical;
            this.itemContainerSize.Name = "itemContainerSize";
            this.itemContainerSize.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.labelItemSetSize,
            this.comboBoxItemSize});
            this.itemContainerSize.MouseLeave += new System.EventHandler(this.PopupToolbar_Leave);
            this.itemContainerSize.MouseEnter += new System.EventHandler(this.PopupToolbar_Enter);
            // 
            // labelItemSetSize
            // 
            this.labelItemSetSize.CanCustomize = false;
            this.labelItemSetSize.Name = "labelItemSetSize";
            this.labelItemSetSize.PaddingLeft = 4;
            this.labelItemSetSize.PaddingTop = 5;
            resources.ApplyResources(this.labelItemSetSize, "labelItemSetSize");
            this.labelItemSetSize.MouseLeave += new System.EventHandler(this.PopupToolbar_Leave);
            this.labelItemSetSize.MouseEnter += new System.EventHandler(this.PopupToolbar_Enter);
            // 
            // comboBoxItemSize
            // 
            resources.ApplyResources(this.comboBoxItemSize, "comboBoxItemSize");
            this.comboBoxItemSize.ComboWidth = 55;
            this.comboBoxItemSize.DropDownHeight = 106;
            this.comboBoxItemSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
            this.comboBoxItemSize.ItemHeight = 14;
            this.comboBoxItemSize.Name = "comboBoxItemSize";
            this.comboBoxItemSize.MouseLeave += new System.EventHandler(this.PopupToolbar_Leave);
            this.comboBoxItemSize.TextChanged += new System.EventHandler(this.sizeBtn_ValueChanged);
            this.comboBoxItemSize.Click += new System.EventHandler(this.sizeBtn_ValueChanged);
            this.comboBoxItemSize.MouseEnter += new System.EventHandler(this.PopupToolbar_Enter);
            // 
            // itemContainerSymbol
            // 
            this.itemContainerSymbol.LayoutOrientation = DevComponents.DotNetBar.eOrientation.Vertical;
            this.itemContainerSymbol.Name = "itemContainerSymbol";
            this.itemContainerSymbol.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.labelItemSetSymbol,
            this.comboBoxItemSymbol});
            this.itemContainerSymbol.MouseLeave += new System.EventHandler(this.PopupToolbar_Leave);
            this.itemContainerSymbol.MouseEnter += new System.EventHandler(this.PopupToolbar_Enter);
            // 
            // labelItemSetSymbol
            // 
            this.labelItemSetSymbol.CanCustomize = false;
            this.labelItemSetSymbol.Name = "labelItemSetSymbol";
            this.labelItemSetSymbol.PaddingLeft = 4;
            this.labelItemSetSymbol.PaddingTop = 5;
            resources.ApplyResources(this.labelItemSetSymbol, "labelItemSetSymbol");
            this.labelItemSetSymbol.MouseLeave += new System.EventHandler(this.PopupToolbar_Leave);
            this.labelItemSetSymbol.MouseEnter += new System.EventHandler(this.PopupToolbar_Enter);
            // 
            // comboBoxItemSymbol
            // 
            resources.ApplyResources(this.comboBoxItemSymbol, "comboBoxItemSymbol");
            this.comboBoxItemSymbol.ComboWidth = 50;
            this.comboBoxItemSymbol.DropDownHeight = 106;
            this.comboBoxItemSymbol.ItemHeight = 14;
            this.comboBoxItemSymbol.Name = "comboBoxItemSymbol";
            this.comboBoxItemSymbol.MouseLeave += new System.EventHandler(this.PopupToolbar_Leave);
            this.comboBoxItemSymbol.TextChanged += new System.EventHandler(this.symbolBtn_SelectedIndexChanged);
            this.comboBoxItemSymbol.Click += new System.EventHandler(this.symbolBtn_SelectedIndexChanged);
            this.comboBoxItemSymbol.MouseEnter += new System.EventHandler(this.PopupToolbar_Enter);
            // 
            // timerOpacity
            // 
            this.timerOpacity.Interval = 200;
            this.timerOpacity.Tick += new System.EventHandler(this.timerOpacity_Tick);
            // 
            // timerClose
            // 
            this.timerClose.Interval = 5000;
            this.timerClose.Tick += new System.EventHandler(this.timerClose_Tick);
            // 
            // PopupToolbar
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.bar1);
            this.Controls.Add(this.bar2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "PopupToolbar";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Load += new System.EventHandler(this.PopupToolbar_Load);
            this.MouseEnter += new System.EventHandler(this.PopupToolbar_Enter);
            this.Enter += new System.EventHandler(this.PopupToolbar_Enter);
            this.Leave += new System.EventHandler(this.PopupToolbar_Leave);
            this.MouseLeave += new System.EventHandler(this.PopupToolbar_Leave);
            ((System.ComponentModel.ISupportInitialize)(this.bar2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bar1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevComponents.DotNetBar.Bar bar1;
        private DevComponents.DotNetBar.Bar bar2;
        private DevComponents.DotNetBar.ColorPickerDropDown colorPickerDropDown;
        private System.Windows.Forms.Timer timerOpacity;
        private DevComponents.DotNetBar.ItemContainer itemContainerColor;
        private DevComponents.DotNetBar.LabelItem labelItemColorPatch;
        private DevComponents.DotNetBar.ItemContainer itemContainerSymbol;
        private DevComponents.DotNetBar.LabelItem labelItemSetSymbol;
        private DevComponents.DotNetBar.ComboBoxItem comboBoxItemSymbol;
        private DevComponents.DotNetBar.ItemContainer itemContainerSize;
        private DevComponents.DotNetBar.LabelItem labelItemSetSize;
        private DevComponents.DotNetBar.ComboBoxItem comboBoxItemSize;
        private DevComponents.DotNetBar.ButtonItem buttonItemSelectInvert;
        private DevComponents.DotNetBar.ButtonItem buttonItemMapInfoSelectIn;
        private DevComponents.DotNetBar.ButtonItem buttonItemMapInfoSelectFrom;
        private DevComponents.DotNetBar.ButtonItem buttonItemSaveSelection;
        private DevComponents.DotNetBar.ButtonItem buttonItemDeleteSelection;
        private DevComponents.DotNetBar.ButtonItem buttonItemSelectClear;
        private System.Windows.Forms.Timer timerClose;
    }
}
