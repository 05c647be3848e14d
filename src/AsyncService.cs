/*
 * Runs a Windows service that hosts the video kernel, built from the registry-backed
 * configuration. The kernel starts with the service and after each backend refresh, and stops
 * before a refresh and when the service stops. A kernel crash ends the process with exit code 1.
 */
using System;
using System.ComponentModel;
using System.ServiceProcess;
using Nordetra.Video.Kernel;

namespace PulseVideoEncodingService
{
    public class AsyncService : ServiceBase
    {
        /// <summary>
        /// Instance of the video kernel
        /// </summary>
        private VideoKernel _kernel;

        private IContainer components;
        public AsyncService()
        {
            InitializeComponent();

            _kernel = new VideoKernel(PulseConfiguration.Current);
            // Subscribed once here rather than in OnStart, so a crash is handled in every start
            // and stop cycle.
            _kernel.Crashed += _kernel_Crashed;
        }

        protected override void OnStart(string[] args)
        {
            // Handlers are attached on each start and detached on stop.
            Pulse.Backend.Refreshed += Backend_Refreshed;
            Pulse.Backend.Refreshing += Backend_Refreshing;
            _kernel.Start();
        }

        void Backend_Refreshing(object sender, EventArgs e)
        {
            _kernel.Stop();
        }

        private void Backend_Refreshed(object sender, EventArgs e)
        {
            _kernel.Start();
        }

        private void _kernel_Crashed(object sender, EventArgs e)
        {
            Environment.Exit(1);
        }

        protected override void OnStop()
        {
            // Detaching first means a later backend refresh cannot restart the kernel once the
            // service has stopped.
            Pulse.Backend.Refreshed -= Backend_Refreshed;
            Pulse.Backend.Refreshing -= Backend_Refreshing;
            _kernel.Stop();
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.ServiceName = "Pulse Asynchronous Processing Service";
        }
    }
}
