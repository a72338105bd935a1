/*
 * Bundles the inputs for one downhole display run into one mutable object: section names, three
 * flags, a progress callback, a settings store and an engine. Values come in either through the
 * full constructor or through the property setters after the parameterless constructor. Neither
 * path checks its values, so null references are accepted and stay as given.
 */
using System.Collections.Generic;
using Galrono;
using Galrono.Drillholes.Downhole;
using Galrono.Drillholes.Downhole.Engine;

namespace DownholeDataDisplay
{
    public class DownholeDisplayParameters
    {
        private List<string> _sectionNames;
        private bool _multipleLayers;
        private bool _resetDirty;
        private bool _regenerateAll;
        private Galrono.IProgressCallback _progressCallback;
        private Galrono.Drillholes.Downhole.DownholeStore _settings;
        private DownholeDisplayEngine _engine;

        /// <summary>
        /// The getter hands back the stored list itself, so a caller can add or remove names in
        /// place without calling the setter.
        /// </summary>
        public List<string> SectionNames
        {
            get { return _sectionNames; }
            set { _sectionNames = value; }
        }

        public bool MultipleLayers
        {
            get { return _multipleLayers; }
            set { _multipleLayers = value; }
        }

        public bool ResetDirty
        {
            get { return _resetDirty; }
            set { _resetDirty = value; }
        }

        public bool RegenerateAll
        {
            get { return _regenerateAll; }
            set { _regenerateAll = value; }
        }

        public IProgressCallback ProgressCallback
        {
            get { return _progressCallback; }
            set { _progressCallback = value; }
        }

        public DownholeStore Settings
        {
            get { return _settings; }
            set { _settings = value; }
        }

        public DownholeDisplayEngine Engine
        {
            get { return _engine; }
            set { _engine = value; }
        }

        /// <summary>
        /// The defaults turn the reset-dirty and regenerate-all flags on and the multiple-layers
        /// flag off; every reference starts null until a setter assigns it.
        /// </summary>
        public DownholeDisplayParameters()
        {
            _engine = null;
            _sectionNames = null;

            _resetDirty = true;
            _regenerateAll = true;
            _multipleLayers = false;

            _progressCallback = null;
            _settings = null;
        }
        public DownholeDisplayParameters(DownholeDisplayEngine engine, List<string> sectionNames, 
                                        bool resetDirty, bool regenerateAll, bool multipleLayers, 
                                        IProgressCallback progressCallback, DownholeStore settings)
        {
            _engine = engine;
            // The list reference is kept as passed, not copied, so later changes the caller makes
            // to that list show through SectionNames.
            _sectionNames = sectionNames;

            _resetDirty = resetDirty;
            _regenerateAll = regenerateAll;
            _multipleLayers = multipleLayers;

            _progressCallback = progressCallback;
            _settings = settings;
        }
    }
}
