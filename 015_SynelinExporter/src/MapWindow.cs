/*
 * Holds an integer ID and a name; ToString returns only the name.
 */
using System;

namespace SynelinExporter {
    public class MapWindow {
        public override string ToString() {
            return this.Name;
        }

        public int ID { get; set; }
        public String Name { get; set; }
    }
}
