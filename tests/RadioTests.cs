/*
 * Runs the program against PanelStandIn seeded through WithDevices with radio device records and
 * performs a full read with ReadWriteTests.Read. It then drives the radio tab handlers and checks
 * both the grids, through Cell, and the lines the panel logs for each request. Modal windows are
 * handled by host.Dialogs: a WriteDevice handler fills in and starts the learning, and message
 * boxes are matched by their last text. Panel events such as learned devices, zone alarms and a
 * refused write are injected with panel.Send and awaited before the program is asked to react.
 */
extern alias prog;

using System;
using System.IO;
using System.Windows.Forms;
using VIBlend.WinForms.Controls;
using VIBlend.WinForms.DataGridView;
using Xunit;
using prog::SettingPribors;

namespace Tests
{
    /// <summary>
    /// The radio tab after a read: learning devices through the WriteDevice dialog
    /// (vBtAddDeviceZone1_Click, fillQueueWriteEntityDeviceStart/Finish and the panel's status
    /// answers), deleting the checked ones (vBtDelDeviceZone1_Click), the radio timing
    /// (vButton1_Click), and the state tab refreshed by its button (btUpdateStateGen_Click).
    /// </summary>
    public class RadioTests
    {
        /// <summary>
        /// Reuses the grid reader of ReadWriteTests, which trims trailing NULs.
        /// </summary>
        static string Cell(ProgramHost host, string grid, int row, int column)
        {
            return ReadWriteTests.Cell(host, grid, row, column);
        }

        /// <summary>The seed image with radio devices of the given types at addresses 0, 1, ...</summary>
        static string WithDevices(params int[] types)
        {
            // Each device record is 5 bytes long starting at 3472, so device 2 takes bytes 3482 to
            // 3486. The returned string is the path of the seeded image file, which PanelStandIn
            // loads and the state test rewrites.
            return CommunicatorTests.SeedImage(delegate (byte[] image)
            {
                for (int a = 0; a < types.Length; a++)
                {
                    image[3472 + a * 5] = (byte)types[a];
                    // The zone byte is a + 1, so device a sits in zone a + 1 and appears in row a
                    // of the zone grid.
                    image[3472 + a * 5 + 1] = (byte)(a + 1);     // зона
                    image[3472 + a * 5 + 2] = 0x03;              // батареи заряжены
                }
            });
        }

        [Fact]
        public void ADeviceIsLearnedAndEveryAnswerOfThePanelIsLogged()
        {
            File.Delete(Paths.ConfIni);
            // Fills addresses 0 to 29 with type 7 devices, so learning has only addresses 30 and
            // 31 left.
            int[] types = new int[30];
            for (int a = 0; a < types.Length; a++)
                types[a] = 7;
            using (PanelStandIn panel = new PanelStandIn(WithDevices(types)))
            using (ProgramHost host = new ProgramHost())
            {
                host.WaitIdle(30);
                ReadWriteTests.Read(host);
                WriteDevice dialog = null;
                // Runs when the WriteDevice dialog opens. It picks the type 6 entry and zone index
                // 2 (zone 3), then presses start.
                host.Dialogs.On<WriteDevice>(delegate (WriteDevice f)
                {
                    dialog = f;
                    ComboBox type = Reflect.Get<ComboBox>(f, "cbTypeDevice");
                    for (int i = 0; i < type.Items.Count; i++)
                        if (((TypeDevice)type.Items[i])._typeDevice == 6)
                            type.SelectedIndex = i;
                    Reflect.Get<ComboBox>(f, "cbZone").SelectedIndex = 2;
                    Reflect.Call(f, "btStart_Click", null, EventArgs.Empty);
                });
                // The add handler is posted rather than called, so the test can go on while its
                // modal dialog is open.
                host.Post("vBtAddDeviceZone1_Click", null, EventArgs.Empty);
                // The panel must log exactly one learning request for type 6 in zone 3.
                Assert.True(host.Wait(delegate { return dialog != null && panel.Count("W 54/0: waiting for a device of type 6 for zone 3") == 1; }, 20), "learning not started");
                // Waits for a text to appear in the dialog's log box and returns false once the
                // limit passes.
                Func<string, bool> logged = delegate (string text)
                {
                    return host.Wait(delegate { return Reflect.Get<RichTextBox>(dialog, "rtbLog").Text.Contains(text); }, 20);
                };
                // A type 7 device answers while type 6 is expected, so it is refused.
                panel.Send("learn 7");
                Assert.True(logged("Несоответствующий тип устройства."));
                panel.Send("learn 6 01020304050607");
                // The first new device takes address 30, the first free one.
                Assert.True(logged("Адрес 30. Устройство типа Тип 6 успешно добавлено."));
                panel.Send("learn 6 01020304050607");
                // Sending the same seven-byte identifier again is reported as already registered
                // and uses no address.
                Assert.True(logged("Данное устройство уже зарегистрировано в приборе."));
                panel.Send("learn 6 0102030405060A");
                // A different identifier takes the next address, 31.
                Assert.True(logged("Адрес 31. Устройство типа Тип 6 успешно добавлено."));
                panel.Send("learn 6 0102030405060B");
                // With all 32 addresses in use, the next device is refused as having no room.
                Assert.True(logged("Адресное пространство прибора заполнено."));

                Assert.Equal("30", Cell(host, "DGVDeviceZone", 30, 1));
                Assert.Equal("Тип 6", Cell(host, "DGVDeviceZone", 30, 2));
                Assert.Equal("3", Cell(host, "DGVDeviceZone", 30, 3));
                // Zone 3 (row 2) lists the seeded device 2 and both learned devices, each as its
                // type with its address in brackets.
                Assert.Equal("Тип 7 (2), Тип 6 (30), Тип 6 (31)", Cell(host, "DGVSHParamm", 2, 4));
                // Closing the dialog must switch learning off on the panel and hide the dialog.
                host.Ui(delegate { Reflect.Call(dialog, "btExit_Click", null, EventArgs.Empty); });
                Assert.True(host.Wait(delegate { return panel.Count("W 54/7: learning off") == 1; }, 20), "learning still on");
                Assert.False(host.Ui(delegate { return dialog.Visible; }));
            }
        }

        [Fact]
        public void CheckedDevicesAreDeletedInThreeRounds()
        {
            File.Delete(Paths.ConfIni);
            using (PanelStandIn panel = new PanelStandIn(WithDevices(6, 7, 8)))
            using (ProgramHost host = new ProgramHost())
            {
                host.WaitIdle(30);
                ReadWriteTests.Read(host);
                // The seeded device 0 (type 6) appears in zone 1 as "Тип 6 (0)".
                Assert.Equal("Тип 6 (0)", Cell(host, "DGVSHParamm", 0, 4));
                host.Ui(delegate
                {
                    vDataGridView devices = ReadWriteTests.Grid(host, "DGVDeviceZone");
                    // Clicks in the first column of rows 0 and 2 mark devices 0 and 2 for
                    // deletion.
                    ReadWriteTests.Click(devices, devices.RowsHierarchy.Items[0], devices.ColumnsHierarchy.Items[0]);
                    ReadWriteTests.Click(devices, devices.RowsHierarchy.Items[2], devices.ColumnsHierarchy.Items[0]);
                });
                host.Call("vBtDelDeviceZone1_Click", null, EventArgs.Empty);
                Assert.True(host.Wait(delegate { return host.Dialogs.Last == "Устройство успешно удалено!!!"; }, 30), "no message");
                // The deletion takes three requests. The first removes devices 0 and 2 and the
                // next two remove nothing, after which the success message is shown.
                Assert.Equal(1, panel.Count("W 54/3: deleted 0 2"));
                Assert.Equal(2, panel.Count("W 54/3: deleted nothing"));
                Assert.Equal(1, host.Ui(delegate { return ReadWriteTests.Grid(host, "DGVDeviceZone").RowsHierarchy.Items.Count; }));
                Assert.Equal("Тип 7", Cell(host, "DGVDeviceZone", 0, 2));
                // Zone 1 is now empty, while zone 2 still shows device 1.
                Assert.Equal("", Cell(host, "DGVSHParamm", 0, 4));
                Assert.Equal("Тип 7 (1)", Cell(host, "DGVSHParamm", 1, 4));
                // In the panel's image, records 0 and 2 are zeroed, while record 1 keeps type 7,
                // zone 2 and its battery byte.
                Assert.Equal(new byte[] { 0, 0, 0, 0, 0, 7, 2, 3, 0, 0, 0, 0, 0, 0, 0 }, ReadWriteTests.Slice(panel.Image, 3472, 15));
            }
        }

        [Fact]
        public void RadioTimingIsWrittenAndAnErrorOfThePanelIsShown()
        {
            File.Delete(Paths.ConfIni);
            using (PanelStandIn panel = new PanelStandIn())
            using (ProgramHost host = new ProgramHost())
            {
                host.WaitIdle(30);
                ReadWriteTests.Read(host);
                host.Ui(delegate
                {
                    Reflect.Get<vComboBox>(host.Form, "cbP").SelectedIndex = 3;     // 200 с
                    Reflect.Get<vComboBox>(host.Form, "cbZ").SelectedIndex = 3;     // 30 мин
                });
                host.Call("vButton1_Click", null, EventArgs.Empty);
                Assert.True(host.Wait(delegate { return host.Dialogs.Last == "Настройки радиорасширителя успешно записаны!!!"; }, 30), "no message");
                // The panel must log one timing write carrying z=225 p=25 for these two choices.
                Assert.Equal(1, panel.Count("W 54/5: radio timing z=225 p=25"));

                // "rrsetting-error" makes the panel refuse the next timing write, which the panel
                // confirms in its log before the write is tried.
                panel.Send("rrsetting-error");
                Assert.True(host.Wait(delegate { return panel.Count("the next radio timing write will fail") == 1; }, 10));
                host.Call("vButton1_Click", null, EventArgs.Empty);
                // The refusal must reach the user as an error message, and the panel logs that the
                // write was not done.
                Assert.True(host.Wait(delegate { return host.Dialogs.Last == "Ошибка при записи параметров радиорасширителя."; }, 30), "no error shown");
                Assert.Equal(1, panel.Count("W 54/5: radio timing not written -> 9"));
            }
        }

        [Fact]
        public void TheStateRefreshShowsAZoneAlarmAndTheDevices()
        {
            File.Delete(Paths.ConfIni);
            // версия БН-Р2 - байт 3465 (7); следующий байт пуст
            string image = WithDevices(6);
            byte[] bytes = File.ReadAllBytes(image);
            // Clears the byte after the version byte, so the last row of dgvVersSoftDevice holds
            // the 7 checked at the end.
            bytes[3466] = 0;
            File.WriteAllBytes(image, bytes);
            using (PanelStandIn panel = new PanelStandIn(image))
            using (ProgramHost host = new ProgramHost())
            {
                host.WaitIdle(30);
                ReadWriteTests.Read(host);
                // Opens the state tab before the panel's state changes are sent.
                host.Call("состоянияToolStripMenuItem_Click", null, EventArgs.Empty);
                // Zone 2 gets an alarm state with 3.5 V, which row 1 of DGVStateLine must show.
                panel.Send("zone 2 5 0 3.5");
                panel.Send("tamper 1");
                panel.Send("dev 0 flags C2");
                // Waits until the panel logs that device 0 has the new flags, so the refresh reads
                // the changed state.
                Assert.True(host.Wait(delegate { return panel.Count("device 0 flags C2") == 1; }, 10));
                host.Ui(delegate { Reflect.Get<vButton>(host.Form, "btUpdate").PerformClick(); });
                // блок 227 читается последним, по нему заполняется таблица устройств (после полного
                // чтения в ней уже есть устройство 0, но без тревоги)
                Assert.True(host.Wait(delegate { return ReadWriteTests.Grid(host, "DGVStateDeviceRR").RowsHierarchy.Items.Count == 1 && Cell(host, "DGVStateDeviceRR", 0, 7) == "Тревога"; }, 30), "no devices");
                // Row 1 is zone 2, while row 0 (zone 1) stays normal.
                Assert.Equal("Тревога", Cell(host, "DGVStateLine", 1, 1));
                Assert.Equal("3.5 В.", Cell(host, "DGVStateLine", 1, 2));
                Assert.Equal("Норма", Cell(host, "DGVStateLine", 0, 1));
                // Row 12 of the general state grid shows the opened case set by "tamper 1".
                Assert.Equal("Вскрыт", Cell(host, "DGVStateGenParamm", 12, 0));
                Assert.Equal("Есть", Cell(host, "DGVStateGenParamm", 6, 0));
                Assert.Equal("MTS", Cell(host, "dgvStateKommGSM", 3, 0));
                Assert.Equal("20", Cell(host, "dgvStateKommGSM", 5, 0));
                // устройство 0: нет связи, батарея разряжена, тревога
                Assert.Equal("Нет", Cell(host, "DGVStateDeviceRR", 0, 3));
                Assert.Equal("Батарея - Разряжена", Cell(host, "DGVStateDeviceRR", 0, 4));
                Assert.Equal("Тревога", Cell(host, "DGVStateDeviceRR", 0, 7));
                // The row count is read through host.Ui so that the last row can be addressed.
                int versions = host.Ui(delegate { return ReadWriteTests.Grid(host, "dgvVersSoftDevice").RowsHierarchy.Items.Count; });
                Assert.Equal("7", Cell(host, "dgvVersSoftDevice", versions - 1, 0));
            }
        }
    }
}
