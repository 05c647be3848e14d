/*
 * Entry point that registers one AsyncService with the Windows service runtime, which blocks while
 * it runs.
 */
using System.ServiceProcess;

namespace PulseVideoEncodingService
{
    static class Program
    {
        static void Main()
        {
            ServiceBase[] ServicesToRun;
            ServicesToRun = new ServiceBase[] { new AsyncService() };
            ServiceBase.Run(ServicesToRun);
        }
    }
}
