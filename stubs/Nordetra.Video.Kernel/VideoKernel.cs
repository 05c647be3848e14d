// Stand-in for the maker's video encoding kernel: it checks its settings and reports start and stop.
using System;
using System.IO;

namespace Nordetra.Video.Kernel
{
    /// <summary>
    /// Plain stand-in for the video encoding kernel.
    /// </summary>
    public class VideoKernel
    {
        private readonly IVideoKernelConfig _config;

        public VideoKernel(IVideoKernelConfig config)
        {
            _config = config;
        }

        /// <summary>
        /// Raised when the kernel cannot run with its settings.
        /// </summary>
        public event EventHandler Crashed;

        /// <summary>
        /// Reads the settings afresh; raises Crashed when the queue is missing or the working directory does not exist.
        /// </summary>
        public void Start()
        {
            string queue = _config.QueueConnectionString;
            string directory = _config.VideoEncodingWorkingDirectory;
            if (string.IsNullOrEmpty(queue) || !Directory.Exists(directory))
            {
                Crashed?.Invoke(this, EventArgs.Empty);
                return;
            }
            Console.WriteLine("Video kernel started: queue " + queue + ", working directory " + directory);
        }

        public void Stop()
        {
            Console.WriteLine("Video kernel stopped");
        }
    }
}
