using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using Galrono.Graph.PointData;

namespace Graphing
{
    /// <summary>
    /// The user's graphing options (edited in the global settings grid): the default point, log
    /// axes and the on/off graph options, kept in the program's settings.
    /// </summary>
    public class AppSettings
    {
        private readonly Dictionary<string, bool> _graphs = new Dictionary<string, bool>();

        public AppSettings()
        {
            DefaultPointColor = Color.Blue;
            DefaultPointSize = 2;
            DefaultPointTexture = -1;
            _graphs[Resource.SettingShowSelectionOperationsBar] = true;
        }

        [Category("Points")]
        public Color DefaultPointColor { get; set; }
        [Category("Points")]
        public float DefaultPointSize { get; set; }
        [Category("Points")]
        public int DefaultPointTexture { get; set; }
        /// <summary>True: a log axis is only offered when the axis is linear (and the other way round).</summary>
        [Category("Axes")]
        public bool LogAxis { get; set; }
        [Category("Files")]
        public string OverlayDirectory { get; set; }

        /// <summary>The on/off graph options by name.</summary>
        [Browsable(false)]
        public Dictionary<string, bool> Graphs { get { return _graphs; } }

        [Category("Graphs")]
        public bool ShowSelectionOperationsBar
        {
            get { return _graphs[Resource.SettingShowSelectionOperationsBar]; }
            set { _graphs[Resource.SettingShowSelectionOperationsBar] = value; }
        }

        internal void LoadFrom(Properties.Settings settings)
        {
            DefaultPointColor = settings.DefaultPointColor;
            DefaultPointSize = settings.DefaultPointSize;
            DefaultPointTexture = settings.DefaultPointTexture;
            LogAxis = settings.LogAxis;
            OverlayDirectory = settings.OverlayPath;
            foreach (string option in (settings.GraphOptions ?? string.Empty).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] pair = option.Split('=');
                bool value;
                if (pair.Length == 2 && bool.TryParse(pair[1], out value))
                    _graphs[pair[0]] = value;
            }
        }

        internal void SaveTo(Properties.Settings settings)
        {
            settings.DefaultPointColor = DefaultPointColor;
            settings.DefaultPointSize = DefaultPointSize;
            settings.DefaultPointTexture = DefaultPointTexture;
            settings.LogAxis = LogAxis;
            settings.OverlayPath = OverlayDirectory;
            settings.GraphOptions = string.Join(";", _graphs.Select(g => g.Key + "=" + g.Value).ToArray());
        }

        /// <summary>Makes the default point the one new points get.</summary>
        public void ApplyDefaultBin()
        {
            BinManager.DefaultColor = DefaultPointColor;
            BinManager.DefaultSize = DefaultPointSize;
            BinManager.DefaultTextureIndex = DefaultPointTexture;
        }
    }
}
