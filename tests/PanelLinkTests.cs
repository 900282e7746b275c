/*
 * Runs the program in ProgramHost against PanelStandIn and reads the status bar labels through
 * Status. PanelStandIn answers on the serial line and logs every request it gets. The first test
 * checks that the identity shown after the port search is built from bytes of the panel's image.
 * The second counts the "R 209" probes in the panel's log to see that a bad checksum makes the
 * program search again, then stops the panel to see the link reported as lost. Both tests delete
 * Paths.ConfIni first, so the program starts without saved settings.
 */
using System;
using System.Windows.Forms;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Finding the panel on its serial port and watching the link (findPort, DrawMetaData).
    /// </summary>
    public class PanelLinkTests
    {
        /// <summary>
        /// Reads the text of a status label, found by field name on the host form, through host.Ui.
        /// </summary>
        static string Status(ProgramHost host, string label)
        {
            return host.Ui(delegate { return Reflect.Get<ToolStripStatusLabel>(host.Form, label).Text; });
        }

        [Fact]
        public void ThePanelIsFoundWithItsIdentity()
        {
            System.IO.File.Delete(Paths.ConfIni);
            using (PanelStandIn panel = new PanelStandIn())
            using (ProgramHost host = new ProgramHost())
            {
                // The serial label shows "---" until the identity is read. Any other text means
                // the panel was found and identified.
                Assert.True(host.Wait(delegate { return Status(host, "infoIdentif") != "Заводской номер - ---"; }, 30));
                byte[] image = panel.Image;
                // The expected text is built from the same image bytes the panel answers with, so
                // the test follows any change to the seed image.
                Assert.EndsWith("-" + (image[3328] - 48) + "Р обнаружен на /dev/ttyUSB0", Status(host, "infoCom"));
                // The two version bytes are shown as characters, with the byte at 3333 first.
                Assert.Equal("Версия прибора - " + (char)image[3333] + (char)image[3332], Status(host, "infoHW"));
                byte[] serial = new byte[4];
                Array.Copy(image, 3340, serial, 0, 4);
                // The four serial bytes at 3340 to 3343 are shown in reverse order as
                // BitConverter's dash-separated hex. Bytes 01 02 03 04 would read "04-03-02-01".
                Array.Reverse(serial);
                Assert.Equal("Заводской номер - " + BitConverter.ToString(serial), Status(host, "infoIdentif"));
                // toolStripButton1, whose click handler starts a read in ReadWriteTests, must
                // become enabled once the panel is found.
                Assert.True(host.Wait(delegate { return Reflect.Get<ToolStripButton>(host.Form, "toolStripButton1").Enabled; }, 10));
            }
        }

        [Fact]
        public void TheLinkIsLostWhenThePanelStopsAndABadChecksumDropsIt()
        {
            System.IO.File.Delete(Paths.ConfIni);
            PanelStandIn panel = new PanelStandIn();
            using (panel)
            using (ProgramHost host = new ProgramHost())
            {
                host.WaitIdle(30);
                // Probes are counted only after WaitIdle, so the wait below can tell a probe
                // caused by "badcs" from those made during the first search.
                int probes = panel.Count("R 209");
                panel.Send("badcs");
                // после сбоя контрольной суммы связь рвется и прибор опрашивается заново
                Assert.True(host.Wait(delegate { return panel.Count("R 209") > probes; }, 15), "no new probe");
                host.WaitIdle(30);
                // The panel is stopped while the host keeps running. The port label must then
                // report the panel as lost, and the label's actual text is the failure message.
                panel.Dispose();
                Assert.True(host.Wait(delegate { return Status(host, "infoCom") == "Прибор потерян"; }, 30), Status(host, "infoCom"));
                // toolStripButton4, whose handler writes the settings in ReadWriteTests, must be
                // disabled once the panel is lost.
                Assert.False(host.Ui(delegate { return Reflect.Get<ToolStripButton>(host.Form, "toolStripButton4").Enabled; }));
            }
        }
    }
}
