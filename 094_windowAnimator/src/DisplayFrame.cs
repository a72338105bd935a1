/*
 * Holds one animation frame as a serializable record: a window-state string, a name, a preview
 * bitmap, a display delay, and arrays of layer names, file names and named queries. Every property
 * reads or writes its backing field directly except ImageBytes, which converts the bitmap to and
 * from PNG bytes so the picture can travel through XML serialization while the Bitmap itself is
 * left out.
 */
namespace windowAnimator
{
    using System;
    using System.Xml.Serialization;
    using System.Drawing;
    using Galrono;
    using System.IO;

    [Serializable]
    public class DisplayFrame
    {
        private string _windowClone;
        private string _name;

        private Bitmap _previewImage;
        
        /// <summary>
        /// Display time in seconds, exposed as Delay; there is no range check, so zero or negative
        /// values are stored as given.
        /// </summary>
        private float _displayTimeSec;
        private string [] _strLayerArray;
        private string[] _strFileArray;
        private GalronoQueryInfo [] _strQuaryArray;
        

        public string WindowState
        {
            get
            {
                return (this._windowClone);
            }
            set
            {
                this._windowClone = value;

            }
        }

        public string [] Layers
        {
            get 
            {
                return (this._strLayerArray);
            }
            set
            {
                this._strLayerArray=value;
            
            }
        }

        public string[] Files
        {
            get
            {
                return (this._strFileArray);
            }
            set
            {
                this._strFileArray = value;

            }
        }
        
      
 
      
       
        public string Name
        {
            get
            {
                return (this._name);
            }
            set
            {
                this._name = value;
            }
        }

        /// <summary>
        /// XmlIgnore keeps the Bitmap out of XML output; ImageBytes carries the same picture in a
        /// serializable form.
        /// </summary>
        [XmlIgnore()]
        public Bitmap Image
        {
            get
            {
                return (this._previewImage);
            }
            set
            {
                this._previewImage = value;
            }
        }

        public byte[] ImageBytes
        {
            get
            {
                MemoryStream s=new MemoryStream();
                // Encodes the current preview as PNG; the getter requires Image to be non-null,
                // since Save is called on the field directly.
                _previewImage.Save(s, System.Drawing.Imaging.ImageFormat.Png);
                int iFileSize = System.Convert.ToInt32(s.Length);
                byte [] bytes=new byte[iFileSize];
                // Saving leaves the stream position at the end, so it is rewound before the whole
                // stream is copied into the array.
                s.Position=0;
                s.Read(bytes, 0, iFileSize);
 
                s.Close();
                return (bytes);
            }

            set
            {
            
               // The MemoryStream is not disposed because a GDI+ Bitmap keeps reading from its
               // source stream for as long as the bitmap lives.
               _previewImage = new System.Drawing.Bitmap(new MemoryStream(value));
            }
        }
        
        public float Delay
        {
            get 
            {
                return _displayTimeSec;
            }
            set
            {
                _displayTimeSec = value;
              
            }
        }

        public GalronoQueryInfo[] Queries
        {
            get
            {
                return _strQuaryArray;
            }
            set
            {
                _strQuaryArray = value;
            }
        }

        /// <summary>
        /// Public parameterless constructor lets XmlSerializer create instances; all fields start
        /// null or zero.
        /// </summary>
        public DisplayFrame()
        {
        }
    }
}
