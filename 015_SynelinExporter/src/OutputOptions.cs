using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace SynelinExporter
{
    public partial class OutputOptions : UserControl
    {
        int _nullRGB;

        private EventHandler<PrecisionEvent> onPrecisionChanged;
        public event EventHandler<PrecisionEvent> PrecisionChanged
        {
            // Subscribing retries the exchange until no other thread has replaced the delegate
            // between the read and the swap. Remove uses the same loop.
            add
            {
                EventHandler<PrecisionEvent> handler;
                EventHandler<PrecisionEvent> _onPrecisionChanged;
                do
                {
                    _onPrecisionChanged = onPrecisionChanged;
                    handler = System.Threading.Interlocked.CompareExchange(
                        ref onPrecisionChanged,
                        (EventHandler<PrecisionEvent>)Delegate.Combine(_onPrecisionChanged, value),
                        _onPrecisionChanged);
                } while (handler != _onPrecisionChanged);
            }
            remove
            {
                EventHandler<PrecisionEvent> handler;
                EventHandler<PrecisionEvent> _onPrecisionChanged;
                do
                {
                    _onPrecisionChanged = onPrecisionChanged;
                    handler = System.Threading.Interlocked.CompareExchange(
                        ref onPrecisionChanged,
                        (EventHandler<PrecisionEvent>)Delegate.Remove(_onPrecisionChanged, value),
                        _onPrecisionChanged);
                } while (handler != _onPrecisionChanged);
            }
        }

        protected void OnPrecisionChangedEvent(bool isSinglePrecision)
        {
            if (onPrecisionChanged != null)
            {
                //Invoke your events, passing parameters if needed
                onPrecisionChanged(this, new PrecisionEvent(isSinglePrecision));
            }
        }

        public OutputOptions()
        {
            InitializeComponent();

            cboImageType.DataSource = new List<String>
            {
                Properties.Resources.PNG, Properties.Resources.JPG, Properties.Resources.BMP, Properties.Resources.TIF
            };

            //Precision Options
            cboPrecision.DataSource = new List<String>
            {
                Properties.Resources.EXTENDED_PRECISION, Properties.Resources.SINGLE_PRECISION
            };

            // Index 0 is extended precision and the default. DoublePrecision and the change
            // handler rely on this order.
            cboPrecision.SelectedItem = Properties.Resources.EXTENDED_PRECISION;
            

            this.colorButton1.Automatic = "";

            cboGridType.DataSource = new List<String>
            {
                Properties.Resources.ARCASCII, Properties.Resources.SURFER, Properties.Resources.ERMAPPER
            };

        }

        // Provides access to selected image combination
        // used to add file extension when creating file
        public string SelectedImageType
        {
            get
            {
                // Null when nothing is selected.
                return (cboImageType.SelectedItem != null) ? cboImageType.SelectedItem.ToString() : null;
            }
        }

        // Grid format chosen for grid output; its text names the file extension (asc, grd or ers)
        public string SelectedGridType
        {
            get
            {
                return (cboGridType.SelectedItem != null) ? cboGridType.SelectedItem.ToString() : null;
            }
        }

        // Text added to each output file name
        public string Suffix
        {
            get { return txtSuffix.Text; }
        }

        /// <summary>
        /// Gets the RGB value of the null background color.
        /// The Red bit is shifted 16 bits and the Green bit is shifted 8 bits
        /// The 3 results are summed to provide the RGB int value
        /// </summary>
        public int NullRGB
        {
            get
            {
                // With zero alpha the background is reported as white, 0xFFFFFF (16777215),
                // whatever colour is picked.
                int red = 0xFF0000;
                int green = 0x00FF00;
                int blue = 0x0000FF;

                _nullRGB = red + green + blue;

                if (NullOpacity != 0)
                {
                    // Alpha is dropped here, so R=0x12, G=0x34, B=0x56 gives 0x123456.
                    red = colorButton1.Color.R;
                    red <<= 16;
                    green = colorButton1.Color.G;
                    green <<= 8;
                    blue = colorButton1.Color.B;
                    _nullRGB = red + green + blue;
                }

                return _nullRGB;
            }

        }
        /// <summary>
        /// Returns the Alpha Value of the colour button selected in the control. That is the transparency value 
        /// of the back ground colours in the image.
        /// </summary>
        public int NullOpacity
        {
            get
            {
                //Colour is in ARGB format so returns the A Portion.
                return colorButton1.Color.A;
            }
        }

        //Provides acces to selected background color
        public Color Colour
        {
            get
            {
               return colorButton1.Color;
            }
        }

        public int ColourArgb
        {
           get
           {
               //Returns a BGR
               return Color.FromArgb(colorButton1.Color.B, colorButton1.Color.G, colorButton1.Color.R).ToArgb();
           }
        }

        // Provides access to ResampleInput for flexibility & readability 
        public int ResampleInput
        {
            get
            {
                // The range is 1 to 100, from the designer's Minimum and the default Maximum, and
                // starts at 100.
                return Convert.ToInt32(upDownResampleInput.Value);
            }
        }

        public bool DoublePrecision
        {
            get
            {
                //Only two options for file precision
                return (cboPrecision.SelectedIndex == 0) ? true : false;
            }
            set
            {
                // Changing the index raises SelectedIndexChanged and so PrecisionChanged.
                // Assigning the current value raises nothing.
                cboPrecision.SelectedIndex = (value) ? 0 : 1;
            }
        }

        private void cboPrecision_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 0, extended precision, reports not single precision.
            if (cboPrecision.SelectedIndex == 0)
            {
                OnPrecisionChangedEvent(false);
            }
            else
            {
                OnPrecisionChangedEvent(true);
            }
        }

    }

   

   
}
