/*
 * Draws a downhole log as a column of images, one image per depth interval. On paint it first lets
 * the base preview drawing take over, then, with a valid connection, queries the plot field and
 * the depth-from and depth-to fields and stretches each image file over the vertical span between
 * the converted depths. Without a connection, or when anything throws, it draws a red message
 * instead. ImageRoot is combined with each stored path before loading. Setting PlotField hands the
 * field to the base class through SetOtherFields and marks the log Dirty.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using Galrono.IO.Drillholes;

namespace Galrono.Windows.Drillhole
{
    [Designer(typeof(DrillholeLogDesigner))]
    [ToolboxBitmap(typeof(ImageLog), "images.imageLog.bmp")]
    public partial class ImageLog : DownholeLogBase, ISingleHoleSingleFieldDownholeLog
    {
        string _plotField;
        public string PlotField
        {
            get { return _plotField; }
            set
            {
                _plotField = value;
                // The base class receives a one-element array holding just this field.
                SetOtherFields(new string[] { _plotField });
                Dirty = true;
                OnPropertyChanged("PlotField");
            }
        }

        string _imageRoot;
        [Category("Data"), PropertyUserShow()]
        public string ImageRoot
        {
            get { return _imageRoot; }
            set
            {
                _imageRoot = value;
            }
        }

        NullHandlingOptions _nullHandling = new NullHandlingOptions();
        public NullHandlingOptions NullHandling
        {
            get { return _nullHandling; }
            set { _nullHandling = value; }
        }


        #region Construction
        public ImageLog()
        {
            InitializeComponent();

            Text = "{PlotField}";
        }

        #endregion //Construction

        #region Painting
        private void ImageLog_Paint(object sender, PaintEventArgs e)
        {
            // When the base preview drawing reports it has painted, nothing else is drawn.
            if (base.OnPaintPreview(e.Graphics))
                return;

            if (!IsConnectionValid())
            {
                DrawPreview(e.Graphics, null);
                return;
            }

            try
            {
                Render(e.Graphics);
                // Dirty is cleared only after every row has rendered without an exception.
                Dirty = false;
            }
            catch (Exception ex)
            {
                // Errors from the queries, depth conversion or image loading are shown as text
                // rather than leaving the paint handler.
                DrawPreview(e.Graphics, ex.Message);
            }

        }

        private void Render(Graphics g)
        {
            // The three arrays are indexed together, so the depth arrays must be at least as long
            // as the values array.
            string[] values = _logView.QueryText(Table, _plotField);
            double[] depthFromValues = _logView.QueryNumeric(Table, DepthFromField);
            double[] depthToValues = _logView.QueryNumeric(Table, DepthToField);

            float y;
            // X and Width stay at the client area's values; only Y and Height change per row.
            Rectangle rect = this.ClientRectangle;
            for (int i = 0; i < values.Length; i++)
            {
                rect.Y = (int)DepthToControlY(depthFromValues[i]);
                // Stopping at the first interval whose top is below the control relies on later
                // rows lying further down.
                if (rect.Y > this.Height)
                    return;

                y = DepthToControlY(depthToValues[i]);

                // For example, a from-depth mapping to Y 40 and a to-depth mapping to 95.7 give a
                // height of 55.
                rect.Height = (int)(y - rect.Y);

                // Skips intervals wholly above the top edge and those whose to-depth maps above
                // their from-depth.
                if (rect.Bottom >= 0 && rect.Height >= 0)
                    DrawImage(g, rect, ExpandImagePath(values[i]));
            }
        }

        /// <summary>
        /// Combines the image path with the log's root directory, if one is set.
        /// </summary>
        /// <param name="imagePath">The image path.</param>
        /// <returns>The expanded image path. </returns>
        /// <remarks>
        /// Without an ImageRoot the image path is returned as-is.
        /// </remarks>
        public string ExpandImagePath(string imagePath)
        {
            if (_imageRoot != null)
            {
                // Path.Combine returns imagePath unchanged when it is already rooted.
                return Path.Combine(_imageRoot, imagePath);
            }

            return imagePath;
        }
        private void DrawImage(Graphics g, Rectangle rect, string imagePath)
        {
            // Null or empty paths draw nothing.
            if (imagePath == null || imagePath.Length < 1)
                return;

            // The image is loaded on every paint and disposed right after drawing, so the file is
            // not held open between paints.
            using (Image image = Image.FromFile(imagePath))
            {
                g.DrawImage(image, rect);
            }

        }

        private void DrawPreview(Graphics g, string message)
        {
            // A null message means no connection; the text is drawn in red inside the client
            // rectangle.
            if (message == null)
                message = "No Data Loaded";

            g.DrawString(String.Format("ImageLog - {0}", message), Font, Brushes.Red, this.ClientRectangle);
        }

        #endregion //Painting

    }
}
