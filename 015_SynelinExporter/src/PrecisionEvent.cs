/*
 * Carries one settable flag, set by the constructor, marking single precision.
 */
using System;

namespace SynelinExporter {
    public class PrecisionEvent : EventArgs {
        public PrecisionEvent(bool IsSingle) {
            IsSinglePrecision = IsSingle;
        }

        public Boolean IsSinglePrecision { get; set; }
    }
}
