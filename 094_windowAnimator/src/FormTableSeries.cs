using System.Collections.Generic;
using System.Windows.Forms;

namespace windowAnimator
{
    /// <summary>
    /// Lets the user tick the map layers to make one frame each of, in list order.
    /// </summary>
    public class FormTableSeries : Form
    {
        private readonly CheckedListBox _layerList = new CheckedListBox();

        public FormTableSeries()
        {
            Text = "Table Series";
            ClientSize = new System.Drawing.Size(300, 300);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            _layerList.SetBounds(10, 10, 280, 240);
            // A single click ticks or unticks an item.
            _layerList.CheckOnClick = true;
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            ok.SetBounds(130, 262, 75, 26);
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            cancel.SetBounds(215, 262, 75, 26);
            Controls.AddRange(new Control[] { _layerList, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public string[] LayerList
        {
            set
            {
                _layerList.Items.Clear();
                // A null array just leaves the list empty.
                if (value != null)
                    _layerList.Items.AddRange(value);
            }
        }

        public List<string> SelectedLayers
        {
            get
            {
                List<string> layers = new List<string>();
                // CheckedItems follows list order, so frames come in list order rather than the
                // order items were ticked.
                foreach (object item in _layerList.CheckedItems)
                    layers.Add((string)item);
                return layers;
            }
        }
    }
}
