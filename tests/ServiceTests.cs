/*
 * These tests drive the encoding service through the machine registry key Software\Nordetra\Pulse,
 * which each test rewrites first. Two run it as a separate mono-service process and check its
 * output lines and exit code. The third calls AsyncService's non-public OnStart and OnStop
 * in-process by reflection while capturing Console output. They share one class so xunit runs them
 * one after another.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using Microsoft.Win32;
using Xunit;

namespace PulseVideoEncodingService.Tests
{
    /// <summary>
    /// One class, so that tests sharing the registry key never run at once.
    /// </summary>
    public class ServiceTests
    {
        private static readonly string _directory = AppDomain.CurrentDomain.BaseDirectory;
        private static readonly string _started = "Video kernel started: queue {0}, working directory " + _directory;

        /// <summary>
        /// Writes the settings (a null queue removes it); Mono writes the key to disk when it is closed.
        /// </summary>
        private static void WriteSettings(string queue)
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"Software\Nordetra\Pulse"))
            {
                key.SetValue("VideoEncodingWorkingDirectory", _directory);
                if (queue == null)
                {
                    // Passing false keeps this from throwing when the value is already absent; the
                    // crash test relies on the queue being unset.
                    key.DeleteValue("QueueConnectionString", false);
                }
                else
                {
                    key.SetValue("QueueConnectionString", queue);
                }
            }
        }

        private static Process StartService()
        {
            // A new GUID names a fresh lock file for each run, so a leftover lock cannot stop this
            // one; --no-daemon keeps the process attached so its output can be read.
            string arguments = "--no-daemon -l:" + Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".lock") + " PulseVideoEncodingService.exe";
            return Process.Start(new ProcessStartInfo("mono-service", arguments) { WorkingDirectory = _directory, UseShellExecute = false, RedirectStandardOutput = true });
        }

        [Fact]
        public void ServiceStartsAndStopsOnSigterm()
        {
            WriteSettings("amqp://queue-1");
            Process service = StartService();
            Assert.Equal(string.Format(_started, "amqp://queue-1"), service.StandardOutput.ReadLine());
            // mono-service listens for signals only after OnStart has returned.
            System.Threading.Thread.Sleep(1000);
            // kill with no signal option sends SIGTERM.
            Process.Start("kill", service.Id.ToString()).WaitForExit();
            Assert.Equal("Video kernel stopped", service.StandardOutput.ReadLine());
            Assert.True(service.WaitForExit(10000));
            Assert.Equal(0, service.ExitCode);
        }

        [Fact]
        public void ServiceExitsWithOneWhenKernelCrashes()
        {
            WriteSettings(null);
            Process service = StartService();
            Assert.True(service.WaitForExit(10000));
            Assert.Equal(1, service.ExitCode);
        }

        [Fact]
        public void BackendRefreshRestartsKernelWithFreshSettings()
        {
            WriteSettings("queue-a");
            var service = new AsyncService();
            var output = new StringWriter();
            TextWriter console = Console.Out;
            Console.SetOut(output);
            try
            {
                // OnStart is not public, so reflection is needed; it takes an empty argument
                // array.
                typeof(AsyncService).GetMethod("OnStart", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(service, new object[] { new string[0] });
                WriteSettings("queue-b");
                Pulse.Backend.Refresh();
                // A refresh after the service has stopped leaves the kernel stopped.
                typeof(AsyncService).GetMethod("OnStop", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(service, null);
                Pulse.Backend.Refresh();
            }
            finally
            {
                Console.SetOut(console);
            }
            // The refresh prints a stop, then a start with queue-b read afresh. RemoveEmptyEntries
            // drops the empty piece after the final newline.
            Assert.Equal(new[] { string.Format(_started, "queue-a"), "Video kernel stopped", string.Format(_started, "queue-b"), "Video kernel stopped" },
                output.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries));
        }
    }
}
