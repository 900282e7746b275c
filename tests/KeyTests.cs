/*
 * Runs the program in a ProgramHost against a PanelStandIn and checks the key and partition
 * screens after a read. Each test removes the file at Paths.ConfIni, waits for the host to go
 * idle, and reads the panel through ReadWriteTests.Read, which yields two keys. It then drives
 * form handlers by name and feeds key, pin or learn packets through panel.Send. UI state is read
 * only inside host.Ui, and each asynchronous result is polled with host.Wait under a time limit.
 * Some tests also check what reaches the panel, either through its logged commands or through the
 * bytes of its saved image.
 */
extern alias prog;

using System;
using System.IO;
using System.Windows.Forms;
using VIBlend.WinForms.DataGridView;
using Xunit;
using prog::SettingPribors;

namespace Tests
{
    /// <summary>
    /// Keys and partitions after a read: the key dialog (btAddKey_Click, btAddKeyRR_Click,
    /// btFindKey_Click, AddKey) fed by the panel's key packets, deleting checked keys, the
    /// partition grid (DGVPartition_CellMouseDown) and writing the keys to the panel.
    /// </summary>
    public class KeyTests
    {
        /// <summary>
        /// Grid and Cell reuse the ReadWriteTests helpers, so both test classes read grids the same
        /// way.
        /// </summary>
        static vDataGridView Grid(ProgramHost host, string name)
        {
            return ReadWriteTests.Grid(host, name);
        }

        static string Cell(ProgramHost host, string grid, int row, int column)
        {
            return ReadWriteTests.Cell(host, grid, row, column);
        }

        static int KeyRows(ProgramHost host)
        {
            // This counts the rows of the key grid; the read leaves 2.
            return host.Ui(delegate { return Grid(host, "DGVKey").RowsHierarchy.Items.Count; });
        }

        /// <summary>Opens the key dialog with a handler and returns it once it is shown.</summary>
        static AddKey Open(ProgramHost host, string handler)
        {
            AddKey dialog = null;
            // The handler is registered before the click is posted, so the dialog is captured as
            // soon as it is shown. Post queues the click, so this thread can go on waiting while
            // the dialog is open.
            host.Dialogs.On<AddKey>(delegate (AddKey f) { dialog = f; });
            host.Post(handler, null, EventArgs.Empty);
            Assert.True(host.Wait(delegate { return dialog != null; }, 10), "no dialog");
            return dialog;
        }

        static string Prompt(ProgramHost host, AddKey dialog)
        {
            return host.Ui(delegate { return Reflect.Get<Label>(dialog, "lbText").Text; });
        }

        static bool Shown(ProgramHost host, AddKey dialog)
        {
            return host.Ui(delegate { return dialog.Visible; });
        }

        [Fact]
        public void AKeyTouchedOnThePanelGoesToTheChosenPartitionAndIsWrittenToThePanel()
        {
            File.Delete(Paths.ConfIni);
            using (PanelStandIn panel = new PanelStandIn())
            using (ProgramHost host = new ProgramHost())
            {
                host.WaitIdle(30);
                ReadWriteTests.Read(host);
                // Row index 2 is the third partition. A key added now is expected to go to "Раздел
                // 3".
                host.Ui(delegate { Grid(host, "DGVPartition").RowsHierarchy.Items[2].Selected = true; });
                AddKey dialog = Open(host, "btAddKey_Click");
                Assert.Equal("Прикоснитесь ключом к скважине ТМ!!!", Prompt(host, dialog));
                // The panel sends the key bytes 0A..10 in order, and the grid shows them reversed
                // as 100F0E0D0C0B0A. The new key is the third row, index 2.
                panel.Send("key 0A0B0C0D0E0F10");
                // окно закрывается после ключа (_isHide)
                Assert.True(host.Wait(delegate { return !dialog.Visible; }, 10));
                Assert.Equal("100F0E0D0C0B0A", Cell(host, "DGVKey", 2, 1));
                Assert.Equal("Раздел 3", Cell(host, "DGVKey", 2, 3));

                // toolStripButton4_Click writes the configuration. The panel's log line for the
                // commit, with its image path, proves the write finished.
                host.Call("toolStripButton4_Click", null, EventArgs.Empty);
                Assert.True(host.Wait(delegate { return panel.Count("W 0: commit, image saved to " + panel.ImagePath + ", restarting") == 1; }, 60), "not written");
                // ключ 3: код, атрибут, маска зон раздела 3 (зоны 5 и 6), раздел
                Assert.Equal(new byte[] { 0x0A, 0x0B, 0x0C, 0x0D, 0x0E, 0x0F, 0x10, 1, 0x30, 0, 0, 0, 0, 0, 0, 3 }, ReadWriteTests.Slice(panel.Image, 1024 + 16 * 2, 16));
            }
        }

        [Fact]
        public void PinsTypedOnThePanelAreAddedWhileTheDialogStaysOpenAndAShortOneIsRefused()
        {
            File.Delete(Paths.ConfIni);
            using (PanelStandIn panel = new PanelStandIn())
            using (ProgramHost host = new ProgramHost())
            {
                host.WaitIdle(30);
                ReadWriteTests.Read(host);
                AddKey dialog = Open(host, "btAddKey_Click");
                // Unchecking cbClose keeps the dialog open after a key arrives, so a second pin
                // can be sent to the same dialog.
                host.Ui(delegate { Reflect.Get<CheckBox>(dialog, "cbClose").Checked = false; });
                panel.Send("pin 5678");
                Assert.True(host.Wait(delegate { return KeyRows(host) == 3; }, 10));
                Assert.Equal("5678", Cell(host, "DGVKey", 2, 1));
                // первый непустой раздел
                Assert.Equal("Раздел 1", Cell(host, "DGVKey", 2, 3));
                // A pin below 1000 is refused with a message, and no row is added. The dialog
                // stays open and is closed by hand because cbClose is off.
                panel.Send("pin 42");
                Assert.True(host.Wait(delegate { return host.Dialogs.Last != null; }, 10));
                Assert.Equal("Пароль не может быть меньше 1 000", host.Dialogs.Last);
                Assert.Equal(3, KeyRows(host));
                Assert.True(Shown(host, dialog));
                host.Ui(delegate { dialog.Close(); });
            }
        }

        [Fact]
        public void ARadioFobLearnedByThePanelIsAddedAndLearningEndsWithTheDialog()
        {
            File.Delete(Paths.ConfIni);
            using (PanelStandIn panel = new PanelStandIn())
            using (ProgramHost host = new ProgramHost())
            {
                host.WaitIdle(30);
                ReadWriteTests.Read(host);
                AddKey dialog = Open(host, "btAddKeyRR_Click");
                Assert.Equal("Нажмите одновременно все кнопки!!!", Prompt(host, dialog));
                // Opening this dialog must send learning on to the panel, and closing it after the
                // fob arrives must send learning off. The fob bytes are shown reversed, as with
                // touch keys.
                Assert.True(host.Wait(delegate { return panel.Count("W 54/6: learning on") == 1; }, 10));
                panel.Send("learn 10 A1A2A3A4A5A6A7");
                Assert.True(host.Wait(delegate { return !dialog.Visible; }, 10));
                Assert.Equal("A7A6A5A4A3A2A1", Cell(host, "DGVKey", 2, 1));
                Assert.True(host.Wait(delegate { return panel.Count("W 54/7: learning off") == 1; }, 10));
            }
        }

        [Fact]
        public void AKeyTouchedOnThePanelIsFound()
        {
            File.Delete(Paths.ConfIni);
            using (PanelStandIn panel = new PanelStandIn())
            using (ProgramHost host = new ProgramHost())
            {
                host.WaitIdle(30);
                ReadWriteTests.Read(host);
                AddKey dialog = Open(host, "btFindKey_Click");
                Assert.Equal("Прикоснитесь ключом к скважине!!!", Prompt(host, dialog));
                // The key 015E3A7C120000 is the first key from the read; the grid shows it as
                // 0000127C3A5E01. Finding it selects row 0 and adds no row, so the count stays 2.
                panel.Send("key 015E3A7C120000");
                Assert.True(host.Wait(delegate { return !dialog.Visible; }, 10));
                Assert.Equal("Ключ найден в системе.", host.Ui(delegate { return Reflect.Get<Control>(host.Form, "vLabelInfoKey").Text; }));
                Assert.True(host.Ui(delegate { return Grid(host, "DGVKey").RowsHierarchy.Items[0].Selected; }));
                Assert.Equal(2, KeyRows(host));
            }
        }

        [Fact]
        public void TheCheckedKeysAreDeleted()
        {
            File.Delete(Paths.ConfIni);
            using (PanelStandIn panel = new PanelStandIn())
            using (ProgramHost host = new ProgramHost())
            {
                host.WaitIdle(30);
                ReadWriteTests.Read(host);
                host.Ui(delegate
                {
                    vDataGridView keys = Grid(host, "DGVKey");
                    // Clicking column 0 of rows 0 and 1 checks both keys. The confirmation then
                    // counts them, and with Answer Yes both are removed.
                    ReadWriteTests.Click(keys, keys.RowsHierarchy.Items[0], keys.ColumnsHierarchy.Items[0]);
                    ReadWriteTests.Click(keys, keys.RowsHierarchy.Items[1], keys.ColumnsHierarchy.Items[0]);
                });
                host.Dialogs.Answer = DialogResult.Yes;
                host.Call("btDelKey_Click", null, EventArgs.Empty);
                Assert.Equal("Вы действительно хотите удалить ключ? (2шт.)", host.Dialogs.Last);
                Assert.Equal(0, KeyRows(host));
                // A deleted key is marked by -1 in _tma; index 1 is the second key.
                Assert.Equal(-1, host.Ui(delegate { return Reflect.Get<Granit>(host.Form, "pribor")._arrKey[1]._tma; }));

                // после удаления первого ключа строка 0 - ключ 2: правка и удаление выделенной
                // строки доходят до ключа по его номеру
                ReadWriteTests.Read(host);
                host.Ui(delegate
                {
                    vDataGridView keys = Grid(host, "DGVKey");
                    ReadWriteTests.Click(keys, keys.RowsHierarchy.Items[0], keys.ColumnsHierarchy.Items[0]);
                });
                host.Call("btDelKey_Click", null, EventArgs.Empty);
                Assert.Equal("Вы действительно хотите удалить ключ '0000127C3A5E01'?", host.Dialogs.Last);
                host.Ui(delegate
                {
                    vDataGridView keys = Grid(host, "DGVKey");
                    // Clicking column 4 of row 0 and typing into tb edits the description. _def of
                    // _arrKey[1] changes, so row 0 now maps to array index 1.
                    ReadWriteTests.Click(keys, keys.RowsHierarchy.Items[0], keys.ColumnsHierarchy.Items[4]);
                    Reflect.Get<TextBox>(host.Form, "tb").Text = "Директор";
                });
                Assert.Equal("Директор", host.Ui(delegate { return Reflect.Get<Granit>(host.Form, "pribor")._arrKey[1]._def; }));
                host.Ui(delegate { Grid(host, "DGVKey").RowsHierarchy.Items[0].Selected = true; });
                host.Call("btDelKey_Click", null, EventArgs.Empty);
                Assert.Equal("Вы действительно хотите удалить ключ '1234'?", host.Dialogs.Last);
                Assert.Equal(0, KeyRows(host));
                Assert.Equal(-1, host.Ui(delegate { return Reflect.Get<Granit>(host.Form, "pribor")._arrKey[1]._tma; }));
            }
        }

        [Fact]
        public void AZoneMovesBetweenPartitionsButIsNeverInTwo()
        {
            File.Delete(Paths.ConfIni);
            using (PanelStandIn panel = new PanelStandIn())
            using (ProgramHost host = new ProgramHost())
            {
                host.WaitIdle(30);
                ReadWriteTests.Read(host);
                // Both indexes are zero-based: zone(2, 4) is zone 5 of partition 3.
                Func<int, int, int> zone = delegate (int part, int z) { return host.Ui(delegate { return Reflect.Get<Granit>(host.Form, "pribor")._arrPartition[part]._arrZone[z]; }); };
                Action<int, int> click = delegate (int part, int z)
                {
                    host.Ui(delegate
                    {
                        vDataGridView grid = Grid(host, "DGVPartition");
                        ReadWriteTests.Click(grid, grid.RowsHierarchy.Items[part], grid.ColumnsHierarchy.Items[z]);
                    });
                };
                // зона 5 уходит из раздела 3 в раздел 4
                click(2, 4);
                click(3, 4);
                Assert.Equal(0, zone(2, 4));
                Assert.Equal(1, zone(3, 4));
                Assert.Equal("X", Cell(host, "DGVPartition", 3, 4));
                Assert.Equal("Раздел 4", Cell(host, "DGVSHParamm", 4, 1));
                // в раздел 3 ее уже не назначить: мигает предупреждение
                click(2, 4);
                Assert.Equal(0, zone(2, 4));
                Assert.True(host.Wait(delegate { return Reflect.Get<Control>(host.Form, "vLabelInfoKey").Text == "Нельзя назначить одну и ту же зону двум разным разделам! "; }, 5));
                Assert.True(host.Wait(delegate { return Reflect.Get<string>(host.Form, "warningKey") == ""; }, 10));
            }
        }
    }
}
