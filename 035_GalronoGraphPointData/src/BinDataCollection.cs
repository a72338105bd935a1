/*
 * Keeps bins in a Hashtable keyed by each bin's construction-time hash, so each colour, size and
 * texture combination maps to one shared bin. GetBin looks up the combination and creates and
 * registers a bin when none exists. Registration subscribes to the bin's emptied event; the
 * handler then unsubscribes and drops the bin once its last point leaves. Clear removes every bin
 * without unsubscribing.
 */
using System.Drawing;
using System.Collections;
using System.Collections.Generic;

namespace Galrono.Graph.PointData {
    public class BinDataCollection {

        // use a hashtable for the bins
        private Hashtable _hashtable = new Hashtable();

        private int _ID;

        public int ID {
            get { return _ID; }
        }

        public int Count {
            get { return _hashtable.Count; }
        }

        // indexer
        public BinData this[int binKey] {
            // The Hashtable returns null for an unknown key, so a missing bin comes back as null.
            get { return (BinData)_hashtable[binKey]; }
        }

        public IEnumerable<BinData> Items {
            get {
                foreach (BinData bin in _hashtable.Values) {
                    yield return bin;
                }
            }
        }

        // create constructor
        public BinDataCollection(int ID) {
            _ID = ID;
        }

        // create methods
        public BinData GetBin(Color color, float size, int textureIndex, BinData oldBin) {
            BinData bin = (BinData)_hashtable[BinData.CreateHash(color, size, textureIndex)];

            // if no bin found, make a new one
            if (bin == null) {
                bin = CreateBin(color, size, textureIndex);

                // copy db descriptions if we have them
                if (oldBin != null) {
                    // Descriptions are copied only into a newly created bin; an existing bin keeps
                    // its own labels.
                    bin.DescriptionColor = oldBin.DescriptionColor;
                    bin.DescriptionSize = oldBin.DescriptionSize;
                    bin.DescriptionTexture = oldBin.DescriptionTexture;
                }
            }

            return bin;
        }

        private BinData CreateBin(Color color, float size, int textureIndex) {
            BinData bin = new BinData(color, size, textureIndex);
            Add(bin);
            return bin;
        }

        internal void Add(BinData bin) {
            // Hashtable.Add throws ArgumentException if a bin with the same hash is already
            // stored.
            _hashtable.Add(bin.GetHashCode(), bin);

            bin.OnBinEmptied += bin_OnBinEmptied;
        }

        // clean up methods
        public void Clear() {
            _hashtable.Clear();
        }

        private void bin_OnBinEmptied(object obj, BinChangedEventArgs args) {
            BinData bin = obj as BinData;
            bin.OnBinEmptied -= bin_OnBinEmptied;

            // Removes whatever entry holds this key.
            if (_hashtable.ContainsKey(bin.GetHashCode())) _hashtable.Remove(bin.GetHashCode());
        }
    }
}
