// Stand-in for the maker's video encoding kernel: the settings it reads.
namespace Nordetra.Video.Kernel
{
    /// <summary>
    /// Settings the video kernel reads each time it starts.
    /// </summary>
    public interface IVideoKernelConfig
    {
        string QueueConnectionString { get; }

        string VideoEncodingWorkingDirectory { get; }
    }
}
