/*
 * Holds shared registry value names, product and bundle labels, and the licence type codes, where
 * FAIL is -1 and the other members count up from 0.
 */
using System;

namespace Galrono.UsageModel.Utilities
{
    public class Constants
    {
        public const string DISCOVER = "Discover";
        
        public const string BUILD_KEY = "Build";
        public const string VERSION_KEY = "Version";

        public enum LicenceType { FAIL = -1, DISK, HARDLOCK, SENTINEL, ROAM, CONCURRENT, DISTRIBUTABLE, OTHER };

        public const string BUNDLE = "BUNDLE";
        public const string STANDALONE = "STANDALONE";
    }
}
