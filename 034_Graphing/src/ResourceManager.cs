/*
 * Keeps one shared cache of Direct3D fonts and textures, each addressed by its position in one of
 * two lists. The Add methods return the index of a matching entry if one exists; otherwise they
 * append a description and build the Direct3D object at once when a device is known.
 * OnCreateDevice builds every cached object later, and it is also run from DeviceManager's
 * DeviceRecreated event. Entries are only appended here, so an index returned by an Add method
 * keeps pointing at the same entry across device loss, reset, destruction and recreation.
 */
using System;
using System.Collections.Generic;
using SlimDX.Direct3D9;
using SlimDX;
using System.Drawing;

namespace Graphing
{
    public class ResourceManager: IDisposable
    {
        private List<TextureNode> _textureCache = new List<TextureNode>();
        private List<FontNode> _fontCache = new List<FontNode>();
        private Device _device;
        /// <summary>
        /// Created on the first read of Instance.
        /// </summary>
        private static ResourceManager _instance;
        private bool _isDisposed;

        #region Properties

        public static ResourceManager Instance
        {
            get
            {
                // First access runs the private constructor, which reads DeviceManager's current
                // device and subscribes to its recreation event.
                if (_instance == null)
                    _instance = new ResourceManager();

                return _instance;
            }
        }

        public int TextureCount
        {
            get
            {
                return _textureCache.Count;
            }
        }
        #endregion
        private ResourceManager()
        {
            // This may be null; the Add methods then only record the entry, and OnCreateDevice
            // builds it later.
            _device = DeviceManager.Instance.Device;
            // When the device is rebuilt, every cached font and texture is rebuilt against the new
            // device.
            DeviceManager.Instance.DeviceRecreated += new EventHandler(DeviceRecreated);
        }

        ~ResourceManager()
        {
            Dispose(false);
        }

        void DeviceRecreated(object sender, EventArgs e)
        {
            // Device has been recreated, so let's create all our resources
            OnCreateDevice(DeviceManager.Instance.Device);
        }

        /// <summary>
        /// The same release work runs whether this is called from Dispose or from the finalizer.
        /// The flag turns repeated calls into no-ops.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                //Dispose the Resource
                for (int i = 0; i < _fontCache.Count; i++)
                {
                    if (_fontCache[i].Font != null)
                        _fontCache[i].Font.Dispose();
                }
                for (int i = 0; i < _textureCache.Count; i++)
                {
                    if (_textureCache[i].Texture != null)
                        _textureCache[i].Texture.Dispose();
                }
                _isDisposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Returns null for an index at or past the end of the list.
        /// </summary>
        public FontNode GetFontNode(int index)
        {
            if (index < _fontCache.Count)
                return _fontCache[index];
            else
                return null;
        }

        public TextureNode GetTextureNode(int index)
        {
            if (index < _textureCache.Count)
                return _textureCache[index];
            else
                return null;
        }

        public Device Device
        {
            get
            {
                return _device;
            }
        }

        public int AddFont(String faceName, uint height)
        {
            return AddFont(faceName, height, FontWeight.Normal);
        }

        /// <summary>
        /// The match uses a case-insensitive face name plus the exact height and weight. For
        /// example, adding "arial" at 12 after "Arial" at 12 returns the first entry's index.
        /// </summary>
        public int AddFont(String faceName, uint height, FontWeight weight)
        {
            for (int i = 0; i < _fontCache.Count; i++)
            {
                FontNode node = _fontCache[i];
                if (String.Compare(node.FaceName, faceName, true) == 0 &&
                    node.Height == height && node.Weight == weight)
                {
                    return i;
                }
            }

            // Add a new font and try to create it
            FontNode newNode = new FontNode();
            newNode.FaceName = faceName;
            newNode.Height = height;
            newNode.Weight = weight;
            _fontCache.Add(newNode);
            int newIndex = _fontCache.Count - 1;

            // If a device is available, try to create the font immediately. 
            // Otherwise it will be created later when the device is created via OnCreate().
            if (_device != null)
                CreateFont(newIndex);


            return newIndex;
        }

        /// <summary>
        /// Entries are matched by filename only, ignoring case. A later call with a new name but
        /// the same file returns the first index and keeps the first name.
        /// </summary>
        public int AddTexture(String name, String filename)
        {
            for (int i = 0; i < _textureCache.Count;i++)
            {
                TextureNode tex = _textureCache[i];
                if (String.Compare(tex.Filename, filename, true) == 0)
                    return i;
            }

            // Add a new texture and try to create it

            TextureNode newNode = new TextureNode();
            newNode.Filename = filename;
            newNode.Name = name;
            // The bitmap is loaded whether or not a device exists. It is kept so the texture can
            // be rebuilt later and drawn in the editor form.
            newNode.Bitmap = new Bitmap(filename);

            _textureCache.Add(newNode);
            int newIndex = _textureCache.Count - 1;

            if (_device != null)
                CreateTexture(newIndex);

            return newIndex;
        }

        /// <summary>
        /// Any existing font is disposed first, so repeated calls, such as from OnCreateDevice,
        /// replace the object rather than adding another one.
        /// </summary>
        public void CreateFont(int font)
        {
            FontNode node = GetFontNode(font);

            // If the font already exists, destroy it.
            if (node.Font != null)
            {
                node.Font.Dispose();
                node.Font = null;
            }

            // Create a new font with desired characteristics
            node.Font = new SlimDX.Direct3D9.Font(_device, (int)node.Height, 0, node.Weight, 1, false,
                CharacterSet.Default, Precision.Default, FontQuality.Default, PitchAndFamily.DontCare, node.FaceName);

        }

        /// <summary>
        /// The texture is built in the managed pool, which Direct3D restores itself after a reset.
        /// This is why OnLostDevice and OnResetDevice touch only fonts.
        /// </summary>
        public void CreateTexture(int tex)
        {
            TextureNode node = GetTextureNode(tex);

            // If the texture doesn't have a filename, we can't create it
            if (node.Filename == null || node.Filename.Length == 0)
                return;


            // Create texture from bitmap
            node.Texture = Utility.TextureFromBitmap(_device, node.Bitmap, Usage.None, Pool.Managed);

            // Update the texture node's width and height members
            node.Width = (uint)node.Bitmap.Width;
            // This is the texture node's own Height, taken from the bitmap; it is not the font
            // height.
            node.Height = (uint)node.Bitmap.Height;

        }

        // Call OnCreateDevice when the Direct3D device is created
        public void OnCreateDevice(Device d)
        {
            // The device is stored first because CreateFont and CreateTexture both read _device.
            _device = d;

            // Create fonts
            for (int i = 0; i < _fontCache.Count; i++)
            {
                CreateFont(i);
            }

            // Create textures
            for (int i = 0; i < _textureCache.Count; i++)
            {
                CreateTexture(i);
            }

           
        }


        // Call when the Direct3D device has been reset
        public void OnResetDevice(Device device)
        {
            // Font
            foreach (FontNode node in _fontCache)
            {
                // Pairs with OnLostDevice below; fonts must be told about a reset.
                node.Font.OnResetDevice();
            }
        }

        // Call when the Direct3D device has been lost
        public void OnLostDevice()
        {
            foreach (FontNode node in _fontCache)
            {
                if (node.Font != null && node.Font.Disposed == false)
                    node.Font.OnLostDevice();
            }

        }

        // Call if the Direct3D device is destroyed
        public void OnDestroyDevice()
        {
            // Only the Direct3D objects are disposed; the nodes keep their data, so OnCreateDevice
            // can rebuild them.
            foreach (FontNode node in _fontCache)
            {
                if (node.Font != null)
                    node.Font.Dispose();
            }

            
            foreach (TextureNode node in _textureCache)
            {
                if (node.Texture != null)
                    node.Texture.Dispose();
            }
        }
    }
}
