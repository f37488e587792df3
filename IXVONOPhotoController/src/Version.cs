using System;

namespace IXVONO.PhotoController
{
    /// <summary>
    /// Version information read by Controller. A negative VersionId marks this unlicensed trial
    /// build, so every loaded image is stamped with the trial mark.
    /// </summary>
    internal sealed class Version
    {
        public const int VersionId = -1;

        public const string VersionDescription = "PhotoController Trial";

        private Version()
        {
        }

        /// <summary>
        /// Gets the version of this assembly.
        /// </summary>
        public static System.Version Value
        {
            get { return typeof(Version).Assembly.GetName().Version; }
        }
    }
}
