/*
 * Checks that a ResourceMonitorThread reports new tracer folders and stored route files of the
 * profile in focus through its ItemsChangedEvent callback. Each test gets its own TestServer copy
 * and ResourceHelper. The callback runs on the monitor's thread while the test polls, so both
 * sides touch the shared event list only under a lock. A test starts a monitor and waits a moment.
 * It then changes the remote folders, polls for the expected event string, and finally shuts the
 * monitor down and checks that it stopped.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using GenericUtilities;
using Xunit;

namespace XtracerConsole.Tests
{
    public class MonitorTests : IDisposable
    {
        private readonly TestServer _server = new TestServer();
        private readonly ResourceHelper _resource;
        private readonly List<string> _events = new List<string>();

        public MonitorTests()
        {
            _resource = new ResourceHelper(_server.Preferences);
        }

        public void Dispose()
        {
            _server.Dispose();
        }

        /// <summary>
        /// Each event is recorded as the command and the message's Data joined by one space, e.g.
        /// "add_folder 20261205_120000". The callback returns true for every event.
        /// </summary>
        private ResourceMonitorThread _start(string type)
        {
            ResourceMonitorThread monitor = new ResourceMonitorThread(1, _resource, type);
            monitor.ItemsChangedEvent = (cmd, data) =>
            {
                lock (_events)
                    _events.Add(cmd + " " + ((ResourceMonitorMessage)data).Data);
                return true;
            };
            monitor.Start();
            return monitor;
        }

        /// <summary>
        /// Polls up to 100 times at 100 ms intervals, about ten seconds in all. If the item never
        /// shows up, the final Assert.Contains fails and reports the events seen.
        /// </summary>
        private void _waitFor(string item)
        {
            for (int i = 0; i < 100; i++)
            {
                lock (_events)
                    if (_events.Contains(item))
                        return;
                Thread.Sleep(100);
            }
            Assert.Contains(item, _events);
        }

        /// <summary>
        /// Shutdown only asks the monitor to stop, so Running is polled for up to about five
        /// seconds before the test asserts it is false.
        /// </summary>
        private static void _stop(ResourceMonitorThread monitor)
        {
            monitor.Shutdown();
            for (int i = 0; i < 50 && monitor.Running; i++)
                Thread.Sleep(100);
            Assert.False(monitor.Running);
        }

        [Fact]
        public void TracersMonitorReportsNewFoldersOfTheProfileInFocus()
        {
            ResourceMonitorThread monitor = _start("tracers");
            // The profile is set after the monitor has started, so the monitor has to pick up the
            // profile in focus while it runs.
            _resource.ProfileName = "Sales";
            Thread.Sleep(1000);
            Directory.CreateDirectory(Path.Combine(_resource.XESProfileTracerRootRemote, "20261205_120000"));
            _waitFor("add_folder 20261205_120000");
            _stop(monitor);
        }

        [Fact]
        public void ServicesMonitorReportsARouteFileOnceItIsStored()
        {
            _resource.ProfileName = "Sales";
            ResourceMonitorThread monitor = _start("services");
            Thread.Sleep(1000);
            // The route file is first written under a ".storing" name, and no event may be
            // reported for it until it is renamed to the plain ".xml" name.
            string storing = Path.Combine(_resource.XESProfileServicesRemote, "Orders_[3].xml.storing");
            File.WriteAllText(storing, "<route name=\"Orders\" version=\"3\"/>");
            Thread.Sleep(500);
            Assert.Empty(_events);
            File.Move(storing, Path.Combine(_resource.XESProfileServicesRemote, "Orders_[3].xml"));
            _waitFor("add_file Orders_[3].xml");

            // The watcher follows the profile when another one is chosen.
            _resource.ProfileName = "Warehouse";
            // Waits longer after the profile switch than after the start before writing into the
            // other profile's services folder.
            Thread.Sleep(4000);
            File.WriteAllText(Path.Combine(_resource.XESProfileServicesRemote, "Stock_[2].xml"), "<route name=\"Stock\" version=\"2\"/>");
            _waitFor("add_file Stock_[2].xml");
            _stop(monitor);
        }
    }
}
