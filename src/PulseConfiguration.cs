/*
 * Supplies the video kernel's settings by reading them from the local machine registry on every
 * property access, so each read sees the registry's current value. A single shared instance is
 * created by the static constructor and exposed through Current.
 */
using Microsoft.Win32;
using Nordetra.Video.Kernel;

namespace PulseVideoEncodingService
{
    public class PulseConfiguration : IVideoKernelConfig
    {
        #region << Static Constructor >>

        static PulseConfiguration()
        {
            _current = new PulseConfiguration();
        }

        #endregion

        #region << Static >>

        internal const string RegistryRoot = @"HKEY_LOCAL_MACHINE\Software\Nordetra\Pulse";

        internal const string QueueConnectionStringKey = "QueueConnectionString";
        internal const string VideoEncodingWorkingDirectoryKey = "VideoEncodingWorkingDirectory";

        private static PulseConfiguration _current;

        #endregion


        #region << Public Static Properties >>

        /// <summary>
        /// Returns the current instance of this class
        /// </summary>
        public static PulseConfiguration Current
        {
            get { return _current; }
        }
        #endregion
        #region << Public Properties >>

        /// <summary>
        /// Queue connection string.
        /// </summary>
        public string QueueConnectionString
        {
            // Yields null when the key or value is missing, because the default passed is null; a
            // non-string registry value makes the cast throw.
            get { return (string)Registry.GetValue(RegistryRoot, QueueConnectionStringKey, null); }
        }

        public string VideoEncodingWorkingDirectory
        {
            get { return (string)Registry.GetValue(RegistryRoot, VideoEncodingWorkingDirectoryKey, null); }
        }
        #endregion
    }
}
