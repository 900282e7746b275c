/*
 * Tests the GSM communicator tab on a live Form1 hosted by ProgramHost against a PanelStandIn
 * process. Cells are edited the way a user edits them: Choose and Type click a cell and then set
 * the form's cb ComboBox or tb TextBox within the same UI-thread call. Results are checked in the
 * grids, in Granit's _arrUsers, and, after a write, in the panel's image file once the commit line
 * appears in its log. Each test deletes conf.ini first. SeedImage lets a test start a panel from a
 * changed image.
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
    /// The GSM communicator tab after a read: its settings, SIM balances and temperature limits
    /// (DGVKomm, DGVBalans, DGVTemperature) written to the panel and read back, the users added,
    /// edited and deleted (btAddUsers_Click, btDelUsers_Click, clickCells), the SIM-count rule and
    /// a panel without a communicator.
    /// </summary>
    public class CommunicatorTests
    {
        /// <summary>The stand-in's seed image, changed, in a file for a new stand-in.</summary>
        internal static string SeedImage(Action<byte[]> change)
        {
            // A PanelStandIn is started only to obtain its seed image file. Disposing it quits or
            // kills the process before the file is read. The change is applied in place, and the
            // same path is returned for a new PanelStandIn.
            string path;
            using (PanelStandIn seed = new PanelStandIn())
                path = seed.ImagePath;
            byte[] image = File.ReadAllBytes(path);
            change(image);
            File.WriteAllBytes(path, image);
            return path;
        }

        /// <summary>
        /// A read once the program knows the communicator: block 214 is the last one read when the
        /// panel is found, and only with a communicator does the read take blocks 1-38.
        /// </summary>
        static void Read(ProgramHost host)
        {
            // WaitIdle comes first; then the test waits up to 30 seconds for isGSMKomm1 to read
            // "GT" before starting the read.
            host.WaitIdle(30);
            Assert.True(host.Wait(delegate { return Reflect.Get<string>(host.Form, "isGSMKomm1") == "GT"; }, 30), "no communicator");
            ReadWriteTests.Read(host);
        }

        static string Cell(ProgramHost host, string grid, int row, int column)
        {
            return ReadWriteTests.Cell(host, grid, row, column);
        }

        /// <summary>A click on the cell, then the item chosen in the drop-down it opens.</summary>
        static void Choose(ProgramHost host, string grid, int row, int column, int item)
        {
            // The click and the assignment run in one Ui call, so the value goes into the editor
            // that this click opened.
            host.Ui(delegate
            {
                vDataGridView g = ReadWriteTests.Grid(host, grid);
                ReadWriteTests.Click(g, g.RowsHierarchy.Items[row], g.ColumnsHierarchy.Items[column]);
                Reflect.Get<ComboBox>(host.Form, "cb").SelectedIndex = item;
            });
        }

        /// <summary>A click on the cell, then the text typed into the box it opens.</summary>
        static void Type(ProgramHost host, string grid, int row, int column, string text)
        {
            host.Ui(delegate
            {
                vDataGridView g = ReadWriteTests.Grid(host, grid);
                ReadWriteTests.Click(g, g.RowsHierarchy.Items[row], g.ColumnsHierarchy.Items[column]);
                Reflect.Get<TextBox>(host.Form, "tb").Text = text;
            });
        }

        /// <summary>
        /// Row captions are joined with single spaces; rows captioned 1, 3 and 2 give "1 3 2".
        /// </summary>
        static string Captions(ProgramHost host, string grid)
        {
            return host.Ui(delegate
            {
                vDataGridView g = ReadWriteTests.Grid(host, grid);
                string s = "";
                for (int i = 0; i < g.RowsHierarchy.Items.Count; i++)
                    s += (i == 0 ? "" : " ") + g.RowsHierarchy.Items[i].Caption;
                return s;
            });
        }

        [Fact]
        public void UsersAreAddedEditedAndDeletedThroughTheirButtons()
        {
            File.Delete(Paths.ConfIni);
            using (PanelStandIn panel = new PanelStandIn())
            using (ProgramHost host = new ProgramHost())
            {
                Read(host);
                host.Call("коммуникаторToolStripMenuItem_Click", null, EventArgs.Empty);
                // After a read there is a single user row, captioned "1".
                Assert.Equal("1", Captions(host, "DGVUsers"));
                host.Call("btAddUsers_Click", null, EventArgs.Empty);
                host.Call("btAddUsers_Click", null, EventArgs.Empty);
                Assert.Equal("1 2 3", Captions(host, "DGVUsers"));
                // The newest user's phone cell starts as "8".
                Assert.Equal("8", Cell(host, "DGVUsers", 2, 1));

                // The confirmation message box of the delete is answered Yes; its text is recorded
                // in Dialogs.Messages.
                host.Dialogs.Answer = DialogResult.Yes;
                host.Ui(delegate
                {
                    vDataGridView users = ReadWriteTests.Grid(host, "DGVUsers");
                    // Clicking column 0 of row 1 selects user 2, the row that btDelUsers_Click
                    // then deletes.
                    ReadWriteTests.Click(users, users.RowsHierarchy.Items[1], users.ColumnsHierarchy.Items[0]);
                });
                host.Call("btDelUsers_Click", null, EventArgs.Empty);
                Assert.Equal("Вы действительно хотите удалить пользователя '2'?", host.Dialogs.Last);
                Assert.Equal("1 3", Captions(host, "DGVUsers"));
                Granit pribor = host.Get<Granit>("pribor");
                // _arrUsers is indexed by caption minus one, so the deleted user 2's phone is
                // cleared at index 1.
                Assert.Equal("", pribor._arrUsers[1]._NumberPhone);

                // строка пользователя 3 стоит теперь второй: правки идут пользователю 3
                Type(host, "DGVUsers", 1, 1, "89161112233");
                Assert.Equal("89161112233", pribor._arrUsers[2]._NumberPhone);
                // A number with a non-digit is refused with a message, and _NumberPhone is left at
                // "8", not at the number typed before it.
                Type(host, "DGVUsers", 1, 1, "8916111223x");
                Assert.Equal("Неправильный формат номера телефона.", host.Dialogs.Last);
                Assert.Equal("8", pribor._arrUsers[2]._NumberPhone);
                // Item 1 of the channel drop-down shows as ГТС and stores 0. Users 1 and 2 are
                // unchanged, so the edit reached only user 3's entry.
                Choose(host, "DGVUsers", 1, 2, 1);
                Assert.Equal("ГТС", Cell(host, "DGVUsers", 1, 2));
                Assert.Equal(0, pribor._arrUsers[2]._Canal);
                Assert.Equal(0xFF, pribor._arrUsers[0]._Canal);
                Assert.Equal("", pribor._arrUsers[1]._NumberPhone);

                // свободный номер 2 достается следующему новому пользователю
                host.Call("btAddUsers_Click", null, EventArgs.Empty);
                // The freed number 2 is reused for the new user, whose row is appended last.
                Assert.Equal("1 3 2", Captions(host, "DGVUsers"));
            }
        }

        [Fact]
        public void CommunicatorSettingsAreWrittenToThePanelAndReadBack()
        {
            File.Delete(Paths.ConfIni);
            using (PanelStandIn panel = new PanelStandIn())
            using (ProgramHost host = new ProgramHost())
            {
                Read(host);
                // These are the values a read of the unchanged seed image shows.
                Assert.Equal("Тональный", Cell(host, "DGVKomm", 0, 0));
                Assert.Equal("1, 3", Cell(host, "DGVKomm", 7, 0));
                Assert.Equal("*100#", Cell(host, "DGVBalans", 0, 0));
                Assert.Equal("-10 °C", Cell(host, "DGVTemperature", 1, 0));
                Assert.Equal("Да", Cell(host, "DGVUsers", 0, 10));

                Choose(host, "DGVKomm", 1, 0, 9);           // ожидание ответа 9 с
                Choose(host, "DGVTemperature", 0, 0, 5);    // верхний порог 120 °C
                Type(host, "DGVBalans", 0, 0, "*102#");
                host.Call("btAddUsers_Click", null, EventArgs.Empty);
                Type(host, "DGVUsers", 1, 1, "89161112233");
                Choose(host, "DGVUsers", 1, 10, 0);         // не сообщать о пропадании GSM

                // The write is confirmed when the panel logs its commit line exactly once, within
                // 60 seconds; only then is the image file read.
                host.Call("toolStripButton4_Click", null, EventArgs.Empty);
                Assert.True(host.Wait(delegate { return panel.Count("W 0: commit, image saved to " + panel.ImagePath + ", restarting") == 1; }, 60), "not written");
                byte[] image = panel.Image;
                // Each edited setting is checked at its own offset in the saved image; the read
                // below shows the same values coming back through the panel.
                Assert.Equal(9, image[49]);
                Assert.Equal(120, image[103]);
                Assert.Equal(new byte[] { 0x2A, 0x31, 0x30, 0x32, 0x23 }, ReadWriteTests.Slice(image, 60, 5));
                Assert.Equal(new byte[] { 8, 9, 1, 6, 1, 1, 1, 2, 2, 3, 3, 0xFF }, ReadWriteTests.Slice(image, 120 + 32, 12));
                Assert.Equal(0x03, image[114]);

                Read(host);
                Assert.Equal("9 сек.", Cell(host, "DGVKomm", 1, 0));
                Assert.Equal("120 °C", Cell(host, "DGVTemperature", 0, 0));
                Assert.Equal("*102#", Cell(host, "DGVBalans", 0, 0));
                Assert.Equal("89161112233", Cell(host, "DGVUsers", 1, 1));
                Assert.Equal("Да", Cell(host, "DGVUsers", 1, 10));
            }
        }

        [Fact]
        public void TheSecondSimRowsFollowTheSimCount()
        {
            File.Delete(Paths.ConfIni);
            // With this changed seed, the read shows "1" in row 2 of DGVKomm, the SIM count that
            // the test then switches.
            string image = SeedImage(delegate (byte[] b) { b[50] = 1; });
            using (PanelStandIn panel = new PanelStandIn(image))
            using (ProgramHost host = new ProgramHost())
            {
                Read(host);
                // Rows 2 and 3 of DGVBalans count as hidden when their heights sum to zero.
                Func<int> simRows = delegate
                {
                    return host.Ui(delegate
                    {
                        vDataGridView balans = ReadWriteTests.Grid(host, "DGVBalans");
                        return balans.RowsHierarchy.Items[2].Height + balans.RowsHierarchy.Items[3].Height;
                    });
                };
                Assert.Equal("1", Cell(host, "DGVKomm", 2, 0));
                Assert.Equal(0, simRows());
                // Choosing item 1 shows the second SIM rows, and choosing item 0 hides them again.
                Choose(host, "DGVKomm", 2, 0, 1);
                Assert.NotEqual(0, simRows());
                Choose(host, "DGVKomm", 2, 0, 0);
                Assert.Equal(0, simRows());
            }
        }

        [Fact]
        public void WithoutACommunicatorItsTabIsOffAndItsBlocksAreNotRead()
        {
            File.Delete(Paths.ConfIni);
            using (PanelStandIn panel = new PanelStandIn())
            {
                // коммуникатор снят до того, как программа найдет прибор
                panel.Send("gsm none");
                // The program must not start until the panel has logged the change, or it could
                // find the panel with a communicator still fitted.
                Assert.True(System.Threading.SpinWait.SpinUntil(delegate { return panel.Count("communicator 00") == 1; }, 5000));
                using (ProgramHost host = new ProgramHost())
                {
                    // The local Read would wait for "GT", which never comes here, so only WaitIdle
                    // and the plain read are used.
                    host.WaitIdle(30);
                    ReadWriteTests.Read(host);
                    Assert.False(host.Ui(delegate { return Reflect.Get<Control>(host.Form, "vTabPage11").Enabled; }));
                    // The log shows no "R 1" line, so block 1 was never requested.
                    Assert.Equal(0, panel.Count("R 1"));
                    Assert.Equal(0, host.Ui(delegate { return ReadWriteTests.Grid(host, "DGVUsers").RowsHierarchy.Items.Count; }));
                }
            }
        }
    }
}
