/*
 * Reads the settings from PanelStandIn into the running program with ArchiveTests.Read, then
 * checks two outputs of the form. The first is the XML file the export menu writes, deserialized
 * back into Container. The second is the sequence of pages f1_PrintPage draws for the
 * configuration card, tracked through counterPrinting. The program assembly is reached under the
 * prog alias, so its SettingPribors types, such as Container and Granit, can be named here.
 */
extern alias prog;

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using Xunit;
using prog::SettingPribors;

namespace Tests
{
    /// <summary>
    /// The configuration card (f1_PrintPage) and the export to an XML file, after a read from
    /// the panel stand-in (its seed: 8 zones, GSM communicator, two keys, no radio devices).
    /// </summary>
    public class PrintExportTests
    {
        [Fact]
        public void ExportWritesTheSettingsReadAsXml()
        {
            File.Delete(Paths.ConfIni);
            string file = Path.Combine(Paths.NewTemp(), "config.xml");
            using (PanelStandIn panel = new PanelStandIn())
            using (ProgramHost host = new ProgramHost())
            {
                ArchiveTests.Read(host);
                // окно сохранения файла: имя файла и кнопка "Сохранить"
                SaveFileDialog dialog = host.Get<SaveFileDialog>("saveFileDialog1");
                // The save dialog is modal, so the export call below does not return until the
                // dialog is closed. A UI timer is started first to fill in the dialog once it
                // appears.
                host.Ui(delegate
                {
                    System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
                    timer.Interval = 100;
                    timer.Tick += delegate
                    {
                        // Every 100 ms the timer looks among the open forms for a visible one
                        // whose type is named DialogForm, the window that shows the save dialog.
                        foreach (Form f in Application.OpenForms)
                            if (f.Visible && f.GetType().Name == "DialogForm")
                            {
                                // The timer is stopped before acting, so a later tick cannot fill
                                // in and click the dialog a second time. The file name box and the
                                // save button are private fields of FileDialog, reached through
                                // reflection.
                                timer.Stop();
                                ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog)).Text = file;
                                ((Button)typeof(FileDialog).GetField("openSaveButton", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog)).PerformClick();
                                return;
                            }
                    };
                    timer.Start();
                });
                // Runs the export menu handler, which opens saveFileDialog1. The timer answers the
                // dialog, and the written file is read back below.
                host.Call("ExportToFileToolStripMenuItem_Click", null, EventArgs.Empty);
                // имена зон хранят нули до 14 байт (&#x0; в файле), их принимает XmlTextReader
                Container saved;
                using (XmlTextReader reader = new XmlTextReader(file))
                    saved = (Container)new XmlSerializer(typeof(Container)).Deserialize(reader);
                // The export is compared with the program's own Granit fields rather than fixed
                // values, except where the seed sets a known name, key or phone number.
                Granit pribor = host.Get<Granit>("pribor");
                Assert.Equal(8, saved.countZone);
                Assert.Equal(pribor._pcn2mode, saved.pcn2mode);
                Assert.Equal(8, saved.arrLineIn.Count);
                for (int i = 0; i < 8; i++)
                    Assert.Equal(pribor._arrLineIN[i]._nameZone, saved.arrLineIn[i].nameZone);
                // Zone index 2 is named "Склад" in the seed and padded with NULs.
                Assert.Equal("Склад", saved.arrLineIn[2].nameZone.TrimEnd('\0'));
                // The key codes are the same strings DGVKey shows after a read in ReadWriteTests.
                Assert.Equal("0000127C3A5E01", saved.arrKey[0].tmk);
                Assert.Equal("1234", saved.arrKey[1].tmk);
                // The first user's phone field must contain the seed's GSM number.
                Assert.Contains("79161234567", saved.arrUsers[0].NumberPhone);
            }
        }

        [Fact]
        public void TheCardHasOnlyThePagesWithContent()
        {
            File.Delete(Paths.ConfIni);
            using (PanelStandIn panel = new PanelStandIn())
            using (ProgramHost host = new ProgramHost())
            {
                ArchiveTests.Read(host);
                List<int> pages = host.Ui(delegate
                {
                    List<int> drawn = new List<int>();
                    // counterPrinting is reset to 0 so that the card starts at its first page.
                    Reflect.Set(host.Form, "counterPrinting", 0);
                    using (Bitmap bmp = new Bitmap(850, 1100))
                    using (Graphics g = Graphics.FromImage(bmp))
                    {
                        PrintPageEventArgs e;
                        // The loop stops when the handler reports no more pages. The cap of 10
                        // ends it if that never happens.
                        do
                        {
                            // Each page gets a fresh PrintPageEventArgs drawing on the bitmap,
                            // with 750 by 1000 margins inside an 850 by 1100 page.
                            e = new PrintPageEventArgs(g, new Rectangle(50, 50, 750, 1000), new Rectangle(0, 0, 850, 1100), new PageSettings());
                            // The counter is recorded before each call, so the list holds the page
                            // index each call starts from.
                            drawn.Add(Reflect.Get<int>(host.Form, "counterPrinting"));
                            // f1_PrintPage is called with a null sender, and the event args are
                            // taken back from the array after the call.
                            object[] args = new object[] { null, e };
                            Reflect.Call(host.Form, "f1_PrintPage", args);
                            e = (PrintPageEventArgs)args[1];
                        } while (e.HasMorePages && drawn.Count < 10);
                    }
                    return drawn;
                });
                // общие настройки и зоны, коммуникатор, ключи; радиоустройств нет
                Assert.Equal(new int[] { 0, 1, 2 }, pages.ToArray());
                // After the last page, counterPrinting is back at 0, so a second print starts from
                // the first page again.
                Assert.Equal(0, host.Get<int>("counterPrinting"));
            }
        }
    }
}
