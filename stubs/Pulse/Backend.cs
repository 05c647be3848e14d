// Stand-in for the Pulse backend server: only its refresh notifications.
using System;

namespace Pulse
{
    /// <summary>
    /// Announces a backend refresh.
    /// </summary>
    public static class Backend
    {
        public static event EventHandler Refreshing;

        public static event EventHandler Refreshed;

        /// <summary>
        /// Raises Refreshing, then Refreshed, as the backend does around a refresh.
        /// </summary>
        public static void Refresh()
        {
            Refreshing?.Invoke(null, EventArgs.Empty);
            Refreshed?.Invoke(null, EventArgs.Empty);
        }
    }
}
