/*
 * Holds helpers shared with the other test classes, plus three tests. Read and WaitRead run a full
 * read and wait for it to end. Grid, Cell and Click reach the VIBlend grids of the form and press
 * inside a cell as the mouse would, which opens the cell editors, and Slice cuts a range out of an
 * image. The first two tests run the whole program against PanelStandIn, while the last builds
 * Form1 alone and checks that Granit turns image bytes into fields and back without loss.
 */
extern alias prog;

using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using VIBlend.WinForms.DataGridView;
using Xunit;
using prog::SettingPribors;
using OleDbConnection = prog::System.Data.OleDb.OleDbConnection;

namespace Tests
{
    /// <summary>
    /// Reading the settings from the panel, editing them in the grids and writing them back
    /// (toolStripButton1_Click, toolStripButton4_Click, clickCells), and the bit layout of the
    /// general settings and zone records (Granit.convertArrInField / convertFieldInByte).
    /// </summary>
    public class ReadWriteTests
    {
        /// <summary>Starts a read and waits until the radio devices are read too.</summary>
        internal static void Read(ProgramHost host)
        {
            // The read button's click handler starts the read, and WaitRead then waits until its
            // last stage is done.
            host.Call("toolStripButton1_Click", null, EventArgs.Empty);
            WaitRead(host);
        }

        static void WaitRead(ProgramHost host)
        {
            // The read counts as finished when waitNumberDevice reaches 32, matching the radio
            // addresses 0 to 31 used in RadioTests. WaitIdle then lets the program settle. The
            // limit of 90 is longer than elsewhere because a full read is the slowest step.
            Assert.True(host.Wait(delegate { return Reflect.Get<int>(host.Form, "waitNumberDevice") == 32; }, 90), "read not finished");
            host.WaitIdle(30);
        }

        internal static vDataGridView Grid(ProgramHost host, string name)
        {
            return Reflect.Get<vDataGridView>(host.Form, name);
        }

        /// <summary>
        /// Reads a cell's value through host.Ui. Trailing NULs from the 14-byte names are cut, and
        /// an empty cell stays null.
        /// </summary>
        internal static string Cell(ProgramHost host, string grid, int row, int column)
        {
            return host.Ui(delegate
            {
                vDataGridView g = Grid(host, grid);
                object value = g.CellsArea.GetCellValue(g.RowsHierarchy.Items[row], g.ColumnsHierarchy.Items[column]);
                return value == null ? null : value.ToString().TrimEnd('\0');
            });
        }

        /// <summary>A mouse press in the middle of a cell, as the grid gets it from the user.</summary>
        internal static void Click(vDataGridView grid, HierarchyItem row, HierarchyItem column)
        {
            // Only two levels of column headers are handled. A top column without children is a
            // leaf itself; otherwise its children are the leaves.
            List<HierarchyItem> leaves = new List<HierarchyItem>();
            for (int i = 0; i < grid.ColumnsHierarchy.Items.Count; i++)
            {
                HierarchyItem item = grid.ColumnsHierarchy.Items[i];
                if (item.Items.Count == 0)
                    leaves.Add(item);
                for (int j = 0; j < item.Items.Count; j++)
                    leaves.Add(item.Items[j]);
            }
            // x starts in the middle of the target column, after the row headers, and adds the
            // widths of all leaves to its left. With row headers 100 wide and leaves 80 and 120
            // wide, the second leaf is clicked at 100 + 60 + 80 = 240.
            int x = grid.RowsHierarchy.Width + column.Width / 2;
            for (int i = 0; leaves[i] != column; i++)
                x += leaves[i].Width;
            // y is built the same way, from the header height and the heights of the rows above.
            int y = grid.ColumnsHierarchy.Height + row.Height / 2;
            for (int i = 0; i < row.ItemIndex; i++)
                y += grid.RowsHierarchy.Items[i].Height;
            // OnMouseDown is called directly, so the grid treats it as a user press and opens its
            // editor or toggles its check box.
            Reflect.Call(grid, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
        }

        [Fact]
        public void AReadFillsTheGridsFromThePanel()
        {
            File.Delete(Paths.ConfIni);
            using (PanelStandIn panel = new PanelStandIn())
            using (ProgramHost host = new ProgramHost())
            {
                host.WaitIdle(30);
                host.Call("toolStripButton1_Click", null, EventArgs.Empty);
                // The first stage of the read must be announced in labelInfo within the limit of
                // 10.
                Assert.True(host.Wait(delegate { return Reflect.Get<Control>(host.Form, "labelInfo").Text.StartsWith("Чтение основных настроек"); }, 10));
                WaitRead(host);
                // The settings tabs must be visible after the read.
                Assert.True(host.Ui(delegate { return Reflect.Get<Control>(host.Form, "vTabControl2").Visible; }));
                // имена, тип и раздел зон, настройка ПЦН1 и ключи из образа прибора
                Assert.Equal("Коридор", Cell(host, "DGVSHParamm", 1, 2));
                Assert.Equal("Касса", Cell(host, "DGVSHParamm", 7, 2));
                Assert.Equal("Раздел 2", Cell(host, "DGVSHParamm", 3, 1));
                Assert.Equal("Пожарная", Cell(host, "DGVSHParamm", 3, 0));
                Assert.Equal("Охранная", Cell(host, "DGVSHParamm", 4, 0));
                Assert.Equal("Разомкнут если тревога", Cell(host, "DGVGenParamm", 0, 0));
                Assert.Equal("Удаленное управление", Cell(host, "DGVGenParamm", 1, 0));
                Assert.Equal("0000127C3A5E01", Cell(host, "DGVKey", 0, 1));
                Assert.Equal("1234", Cell(host, "DGVKey", 1, 1));
                Assert.Equal("Мастер ключ", Cell(host, "DGVKey", 1, 2));
            }
        }

        [Fact]
        public void EditsInTwoGridsAreWrittenToThePanelAndReadBack()
        {
            File.Delete(Paths.ConfIni);
            using (PanelStandIn panel = new PanelStandIn())
            using (ProgramHost host = new ProgramHost())
            {
                host.WaitIdle(30);
                Read(host);
                host.Ui(delegate
                {
                    // Opens the zone tab, then clicks the name cell of row 1, which opens the tb
                    // text box holding the current name.
                    Reflect.Call(host.Form, "шлейфыToolStripMenuItem_Click", null, EventArgs.Empty);
                    vDataGridView zones = Grid(host, "DGVSHParamm");
                    Click(zones, zones.RowsHierarchy.Items[1], zones.ColumnsHierarchy.Items[2]);
                    TextBox tb = Reflect.Get<TextBox>(host.Form, "tb");
                    Assert.True(tb.Visible);
                    Assert.Equal("Коридор", tb.Text.TrimEnd('\0'));
                    // 19 знаков, в приборе под имя 14 байт
                    tb.Text = "Подсобное помещение";
                    // Switching to the general tab ends the name edit. The grid keeps all 19
                    // characters until the write.
                    Reflect.Call(host.Form, "основныеНастройкиToolStripMenuItem_Click", null, EventArgs.Empty);
                    vDataGridView gen = Grid(host, "DGVGenParamm");
                    // The first general cell opens the cb combo box, and index 2 gives the text
                    // checked below.
                    Click(gen, gen.RowsHierarchy.Items[0], gen.ColumnsHierarchy.Items[0]);
                    ComboBox cb = Reflect.Get<ComboBox>(host.Form, "cb");
                    Assert.True(cb.Visible);
                    cb.SelectedIndex = 2;
                });
                Assert.Equal("Подсобное помещение", Cell(host, "DGVSHParamm", 1, 2));
                Assert.Equal("Удаленное управление", Cell(host, "DGVGenParamm", 0, 0));

                // The write handler must make the panel log one commit, after which the panel
                // restarts.
                host.Call("toolStripButton4_Click", null, EventArgs.Empty);
                Assert.True(host.Wait(delegate { return panel.Count("W 0: commit, image saved to " + panel.ImagePath + ", restarting") == 1; }, 60), "not written");
                Assert.Equal(0x0F, panel.Image[3200]);
                byte[] name = new byte[14];
                string cut = "Подсобное поме";
                // Builds the expected 14 bytes from the name cut to 14 characters. Each Cyrillic
                // letter from 'А' upward is lowered by 848, so 'П' (1055) becomes 207, while the
                // space keeps its code 32.
                for (int i = 0; i < 14; i++)
                    name[i] = (byte)(cut[i] >= 'А' ? cut[i] - 848 : cut[i]);
                // Zone names are 14 bytes each starting at 632, so zone index 1 starts at 646.
                Assert.Equal(name, Slice(panel.Image, 632 + 14, 14));
                // после записи прибор перезапускается, программа находит его снова
                host.WaitIdle(30);
                // After the restart, the new read returns the cut name, which is what the panel
                // kept.
                Read(host);
                Assert.Equal(cut, Cell(host, "DGVSHParamm", 1, 2));
                Assert.Equal("Удаленное управление", Cell(host, "DGVGenParamm", 0, 0));
            }
        }

        [Fact]
        public void GeneralSettingsAndAZoneRecordKeepTheirBitsThroughTheImage()
        {
            File.Delete(Paths.ConfIni);
            using (Dialogs dialogs = new Dialogs())
            {
                // Form1 is created alone, without ProgramHost. fillObjects, run with countZone set
                // to 8, builds the Granit that the conversions work on.
                Form1 form = new Form1();
                Reflect.Set(form, "countZone", 8);
                Reflect.Call(form, "fillObjects");
                Granit pribor = Reflect.Get<Granit>(form, "pribor");
                // A blank image of 3632 bytes, the size given to both conversion calls here.
                byte[] image = new byte[3632];
                image[3200] = 0x0D;    // ПЦН1 режим 1, ПЦН2 режим 3
                image[3201] = 0x35;    // неиспр. ПЦН1, сирена, пожар, автовозврат; бит 6 = 0
                image[3202] = 0x02;    // ПЦН3 режим 2
                // зона 3: задержка 2, задержка сирены, тихая, режим 2, ПЦН; раздел 3, круглосуточная;
                // оповещение о задержке сирены; тип 4
                byte[] zone = new byte[] { 0x6E, 0x83, 0x01, 0x01 };
                // Zone records are 4 bytes each starting at 3072, so zone index 2 starts at 3080.
                Array.Copy(zone, 0, image, 3072 + 2 * 4, 4);

                pribor.convertArrInField(image);
                Assert.Equal(new int[] { 1, 3, 2 }, new int[] { pribor._pcn1mode, pribor._pcn2mode, pribor._pcn3 });
                Assert.Equal(new int[] { 1, 0, 1, 0, 1, 1, 1 }, new int[] { pribor._numFaultPcn, pribor._fault220, pribor._faultSir, pribor._zv, pribor._fireZv, pribor._autoSet, pribor._fireNoGet });
                LinesIN line = pribor._arrLineIN[2];
                Assert.Equal(new int[] { 2, 1, 1, 2, 1 }, new int[] { line._delSet, line._delSir, line._silent, line._mode, line._numPcnFault });
                Assert.Equal(new int[] { 3, 1, 1, 4 }, new int[] { line._partition, line._notm, line._delSiriZv, line._typeLine });

                // Converts the fields back into a new blank image, passing the connection from the
                // form's connIntegr field.
                byte[] written = pribor.convertFieldInByte(new byte[3632], Reflect.Get<OleDbConnection>(form, "connIntegr"));
                // The three general bytes come back unchanged, and the byte after them is 0.
                Assert.Equal(new byte[] { 0x0D, 0x35, 0x02, 0x00 }, Slice(written, 3200, 4));
                Assert.Equal(zone, Slice(written, 3072 + 2 * 4, 4));
                // зона без записи попадает в раздел 1
                Assert.Equal(new byte[] { 0x00, 0x01, 0x00, 0x00 }, Slice(written, 3072, 4));
                form.Dispose();
                // The Dialogs scope must have caught no message box during the whole conversion.
                Assert.Empty(dialogs.Messages);
            }
        }

        /// <summary>
        /// Copies length bytes starting at start into a new array. A range past the end makes
        /// Array.Copy throw.
        /// </summary>
        internal static byte[] Slice(byte[] data, int start, int length)
        {
            byte[] part = new byte[length];
            Array.Copy(data, start, part, 0, length);
            return part;
        }
    }
}
