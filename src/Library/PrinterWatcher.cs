/*
 * A lazily created singleton queries WMI for Plug and Play entities of one device class. It
 * compares the DeviceID list with the previous poll and raises the connected event for new IDs and
 * the disconnected event for vanished ones. The one-shot timer is restarted at the end of each
 * handler, so polls never overlap, and events arrive on the timer's pool thread. Stop unhooks the
 * handler and halts the timer.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.Timers;

namespace SmartPrep.Library
{
    /// <summary>
    /// Watches the serial port devices each second and tells when one appears or goes; the sender
    /// of each event is the device's DeviceID.
    /// </summary>
    public sealed class PrinterWatcher
    {
        public delegate void PrinterConnected(object sender, EventArgs e);
        public delegate void PrinterDisconnected(object sender, EventArgs e);
        public event PrinterConnected PrinterConnectedUpdate;
        public event PrinterDisconnected PrinterDisconnectedUpdate;

        private static PrinterWatcher _Instance;
        private static readonly object padlock = new object();
        private readonly Timer timer = new Timer(1000);
        private List<string> devices = new List<string>();

        private PrinterWatcher()
        {
            timer.AutoReset = false;
            timer.Elapsed += timer_Elapsed;
            timer.Start();
        }

        public static PrinterWatcher Instance
        {
            get
            {
                lock (padlock)
                {
                    // The lock ensures that first accesses from two threads create only one
                    // watcher.
                    if (_Instance == null)
                        _Instance = new PrinterWatcher();
                    return _Instance;
                }
            }
        }

        void timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            List<string> found = new List<string>();
            try
            {
                ManagementObjectSearcher searcher = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_PnPEntity WHERE ClassGuid=\"{4d36e978-e325-11ce-bfc1-08002be10318}\"");
                foreach (ManagementObject device in searcher.Get())
                    found.Add(device["DeviceID"].ToString());
            }
            catch (Exception)
            {
                // When the query fails, the previous list stands in, so no device is reported as
                // new or gone for that poll.
                found = devices;
            }
            // New IDs are reported before vanished ones. With no subscriber an event is skipped,
            // but the list still advances, so a later subscriber is not told about devices already
            // present.
            foreach (string deviceID in found)
                if (!devices.Contains(deviceID) && PrinterConnectedUpdate != null)
                    PrinterConnectedUpdate(deviceID, EventArgs.Empty);
            foreach (string deviceID in devices)
                if (!found.Contains(deviceID) && PrinterDisconnectedUpdate != null)
                    PrinterDisconnectedUpdate(deviceID, EventArgs.Empty);
            devices = found;
            timer.Start();
        }

        public void Stop()
        {
            timer.Elapsed -= timer_Elapsed;
            timer.Stop();
        }
    }
}
