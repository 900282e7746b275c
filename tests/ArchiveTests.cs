/*
 * Drives the archive through the program's own handlers and checks the outcome directly in copied
 * .sar databases over OleDb. Each test works on a fresh copy of the bundled DB folder and deletes
 * conf.ini when it ends. The first and third tests also delete it before they start, and the
 * second rewrites it through UseDb. Saving and loading open modal dialogs, so a handler for the
 * dialog type is registered before the toolbar click. The Dialogs timer then fills in the dialog
 * and presses its button from inside the modal loop, which lets the click return.
 */
extern alias prog;

using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Xunit;
using prog::SettingPribors;
using Func = prog::SettingPribors.Func;
using OleDbConnection = prog::System.Data.OleDb.OleDbConnection;

namespace Tests
{
    /// <summary>
    /// The archive: saving and loading configurations (createPriborDB, FormArchiv, fillFieldInDB,
    /// LoadArchiv) and choosing the database folder (tsmSelectDB_Click).
    /// </summary>
    public class ArchiveTests
    {
        /// <summary>
        /// Points the program at the given folder by writing the connArchiv, connGraph and
        /// connIntegr entries to conf.ini; every test that uses it does so before creating its
        /// form.
        /// </summary>
        static void UseDb(string dir)
        {
            // Deleting first means no entry written by an earlier test survives alongside the
            // three written here.
            File.Delete(Paths.ConfIni);
            Ini.WriteValue("connectionStrings", "connIntegr", Func.GetConnectionString(dir + @"\Integrity.sar"), Paths.ConfIni);
            Ini.WriteValue("connectionStrings", "connGraph", Func.GetConnectionString(dir + @"\Graphical.sar"), Paths.ConfIni);
            Ini.WriteValue("connectionStrings", "connArchiv", Func.GetConnectionString(dir + @"\Archive.sar"), Paths.ConfIni);
        }

        /// <summary>
        /// Opens a separate connection to the test's own copy, built with the same connection
        /// string format the program uses; the caller must close it.
        /// </summary>
        static OleDbConnection Open(string file)
        {
            OleDbConnection conn = new OleDbConnection(Func.GetConnectionString(file));
            conn.Open();
            return conn;
        }

        /// <summary>
        /// Waits for an idle panel, clicks the read button, then polls on the UI thread for up to
        /// 60 seconds until actionRead is empty and the command queue is drained.
        /// </summary>
        internal static void Read(ProgramHost host)
        {
            host.WaitIdle(30);
            host.Call("toolStripButton1_Click", null, EventArgs.Empty);
            Assert.True(host.Wait(delegate { return Reflect.Get<string>(host.Form, "actionRead") == "" && Reflect.Get<System.Collections.Queue>(host.Form, "queue").Count == 0; }, 60), "read not finished");
        }

        /// <summary>
        /// host.Call blocks until toolStripButton7_Click returns, so the InputText answer must
        /// already be registered. Handlers are keyed by dialog type, so each call replaces the
        /// previous one and the name typed is always the one passed last.
        /// </summary>
        static void Save(ProgramHost host, string name)
        {
            host.Dialogs.On<InputText>(delegate (InputText f)
            {
                Reflect.Get<TextBox>(f, "tbText").Text = name;
                Reflect.Get<Button>(f, "btOK").PerformClick();
            });
            host.Call("toolStripButton7_Click", null, EventArgs.Empty);
        }

        /// <summary>
        /// index is the row's position in LBArchive as the dialog lists it; every item is set
        /// explicitly, so exactly one row is selected when OK is pressed.
        /// </summary>
        static void Load(ProgramHost host, int index)
        {
            host.Dialogs.On<FormArchiv>(delegate (FormArchiv f)
            {
                // как щелчок мышью: выбрана только эта строка
                foreach (ListViewItem item in Reflect.Get<ListView>(f, "LBArchive").Items)
                    item.Selected = item.Index == index;
                Reflect.Get<Button>(f, "btOK").PerformClick();
            });
            host.Call("toolStripButton2_Click", null, EventArgs.Empty);
        }

        /// <summary>Значение ячейки первой строки грида.</summary>
        static string Cell(ProgramHost host, string name, int column)
        {
            // Reads row 0 of the named grid on the UI thread; column is an index into
            // ColumnsHierarchy.
            return host.Ui(delegate
            {
                VIBlend.WinForms.DataGridView.vDataGridView grid = Reflect.Get<VIBlend.WinForms.DataGridView.vDataGridView>(host.Form, name);
                return grid.CellsArea.GetCellValue(grid.RowsHierarchy.Items[0], grid.ColumnsHierarchy.Items[column]).ToString();
            });
        }

        /// <summary>
        /// labNummPribor is where the form reports whether the connected panel already has a record
        /// in the archive.
        /// </summary>
        static string Label(ProgramHost host)
        {
            return host.Ui(delegate { return Reflect.Get<Control>(host.Form, "labNummPribor").Text; });
        }

        [Fact]
        public void ConfigurationsAreSavedPerPanelAndTheChosenOneIsLoaded()
        {
            string dir = Paths.CopyDb();
            UseDb(dir);
            string imageB = Path.Combine(Paths.NewTemp(), "image.bin");
            // радиоустройство типа 2 по адресу 1 в зоне 3
            PanelStandIn panel = new PanelStandIn(CommunicatorTests.SeedImage(delegate (byte[] image) { image[3477] = 2; image[3478] = 3; }));
            // The panel is created outside the using so it can be stopped early below while the
            // host keeps running. Its second Dispose at the end returns at once because the
            // process has already exited.
            using (panel)
            using (ProgramHost host = new ProgramHost())
            {
                Read(host);
                // Before any save, the label reports that the panel is absent from the archive.
                Assert.Equal("В архиве отсутствует подключенный прибор!", Label(host));
                Save(host, "Первая");
                Assert.Equal("В архиве имеется подключенный прибор!", Label(host));
                // тот же прибор сохраняется в ту же запись; пропавшая запись коммуникатора
                // создается заново, как при первом сохранении
                OleDbConnection conn = Open(dir + @"\Integrity.sar");
                Func.getInsertDb(conn, "delete from МОДЕМ");
                Save(host, "Первая снова");
                // After the modem row was deleted, the second save has to rebuild it with both
                // data columns filled at these lengths.
                Assert.Equal(323, ((byte[])Func.getSelectDb(conn, "select ДАННЫЕ from МОДЕМ")[0][0]).Length);
                Assert.Equal(1025, ((byte[])Func.getSelectDb(conn, "select ДАННЫЕ2 from МОДЕМ")[0][0]).Length);
                // A single ПРИБОР row carrying the newer name shows that the second save of the
                // same panel updated the record instead of adding one.
                Assert.Equal(1, Func.getSelectDb(conn, "select * from ПРИБОР").Count);
                Assert.Equal("Первая снова", Func.getSelectDb(conn, "select ХАРАКТЕРИСТИКА from ПРИБОР")[0][0]);
                Assert.Equal(8, Func.getSelectDb(conn, "select * from ЗОНА").Count);
                Assert.Equal(2, Func.getSelectDb(conn, "select * from КЛЮЧИ").Count);
                OleDbConnection archive = Open(dir + @"\Archive.sar");
                // Two saves of one panel leave a single Journal row whose G is 'Прибор'.
                Assert.Equal(1, Func.getSelectDb(archive, "select * from Journal where G = 'Прибор'").Count);
                archive.Close();

                // другой прибор: свой заводской номер, первая зона в разделе 3, радиоустройство
                // типа 3 по адресу 1 в зоне 2
                byte[] image = panel.Image;
                // The changed image goes to a separate file, imageB, so the first panel's file
                // keeps its original contents.
                Array.Copy(BitConverter.GetBytes(7654321), 0, image, 3340, 4);
                image[3073] = 3;
                image[3477] = 3;
                image[3478] = 2;
                File.WriteAllBytes(imageB, image);
                // The first panel process is stopped before the second one starts, because both
                // would serve the same port.
                panel.Dispose();
                using (PanelStandIn other = new PanelStandIn(imageB))
                {
                    // Waiting for identifPribor to reach the new factory number shows that the
                    // program noticed the swap, which must happen before the read.
                    Assert.True(host.Wait(delegate { return Reflect.Get<int>(host.Form, "identifPribor") == 7654321; }, 60), "second panel not found");
                    Read(host);
                    Save(host, "Вторая");
                    // The new factory number produces a second ПРИБОР row instead of overwriting
                    // the first.
                    Assert.Equal(2, Func.getSelectDb(conn, "select * from ПРИБОР").Count);
                    // у каждого прибора свое устройство по адресу 1
                    Save(host, "Вторая снова");
                    Assert.Equal(2, Func.getSelectDb(conn, "select * from ДАТЧИК").Count);

                    // раздел первой зоны, мастер-ключ и радиоустройство (адрес, тип, зона)
                    // выбранной конфигурации; без полного блока коммуникатора конфигурация
                    // тоже загружается
                    Func.getUpdateDb(conn, "update МОДЕМ set ДАННЫЕ2 = NULL where КОД_ПРИБОРА = (select КОД_ПРИБОРА from ПРИБОР where ХАРАКТЕРИСТИКА = 'Первая снова')");
                    // The assertions show that index 0 lists the first panel's configuration. It
                    // loads even though its ДАННЫЕ2 was just cleared.
                    Load(host, 0);
                    Assert.Equal("Раздел 1", Cell(host, "DGVSHParamm", 1));
                    // ReadWriteTests.Cell takes a row as well; DGVKey is read at row 1, column 2.
                    Assert.Equal("Мастер ключ", ReadWriteTests.Cell(host, "DGVKey", 1, 2));
                    Assert.Equal("Тип 2", Cell(host, "DGVDeviceZone", 2));
                    Load(host, 1);
                    Assert.Equal("Раздел 3", Cell(host, "DGVSHParamm", 1));
                    Assert.Equal("1", Cell(host, "DGVDeviceZone", 1));
                    Assert.Equal("Тип 3", Cell(host, "DGVDeviceZone", 2));
                    Assert.Equal("2", Cell(host, "DGVDeviceZone", 3));
                }
                conn.Close();
            }
            File.Delete(Paths.ConfIni);
        }

        [Fact]
        public void TheListShowsOnlyConfigurationsThatFitThePanelAndCancelChangesNothing()
        {
            string dir = Paths.CopyDb();
            OleDbConnection conn = Open(dir + @"\Integrity.sar");
            // Each of the last three rows differs from '8 радио' in exactly one column, КОД_ТП,
            // РЕЖИМ or УДАЛЕН. This way each row tests a single filter of the list.
            Func.getInsertDb(conn, "insert into ПРИБОР(КОД_ТП, ХАРАКТЕРИСТИКА, РЕЖИМ, УДАЛЕН) values (26, '8 радио', 1, 0)");
            Func.getInsertDb(conn, "insert into ПРИБОР(КОД_ТП, ХАРАКТЕРИСТИКА, РЕЖИМ, УДАЛЕН) values (26, '8 без радио', 0, 0)");
            Func.getInsertDb(conn, "insert into ПРИБОР(КОД_ТП, ХАРАКТЕРИСТИКА, РЕЖИМ, УДАЛЕН) values (27, '12 радио', 1, 0)");
            Func.getInsertDb(conn, "insert into ПРИБОР(КОД_ТП, ХАРАКТЕРИСТИКА, РЕЖИМ, УДАЛЕН) values (26, '8 радио удален', 1, 1)");
            conn.Close();
            UseDb(dir);
            // No ProgramHost here: the bare Form1 lives on the test thread, and the Dialogs timer
            // created on that thread ticks inside FormArchiv's modal loop.
            using (Dialogs dialogs = new Dialogs())
            {
                Form1 form = new Form1();
                // так DrawMetaData описывает подключенный прибор: 8 зон, радиоканал
                Reflect.Set(form, "countZonePribor", 8);
                Reflect.Set(form, "typeRRPribor", true);
                // The reference is kept so the test can check afterwards that Cancel did not
                // replace the Granit object.
                Granit before = Reflect.Get<Granit>(form, "pribor");
                List<string> names = new List<string>();
                bool okEnabled = false;
                dialogs.On<FormArchiv>(delegate (FormArchiv f)
                {
                    foreach (ListViewItem item in Reflect.Get<ListView>(f, "LBArchive").Items)
                        names.Add(item.Text);
                    // The list and the OK state are recorded before Cancel is pressed, while the
                    // dialog is still filled.
                    okEnabled = Reflect.Get<Button>(f, "btOK").Enabled;
                    Reflect.Get<Button>(f, "btCancel").PerformClick();
                });
                // Reflect.Call runs the handler synchronously and returns only after the dialog
                // has closed.
                Reflect.Call(form, "toolStripButton2_Click", null, EventArgs.Empty);
                Assert.Equal(new string[] { "8 радио" }, names.ToArray());
                Assert.True(okEnabled);
                // отмена оставляет и объект прибора, и его запись архива (-1: прибора нет в архиве)
                Assert.Same(before, Reflect.Get<Granit>(form, "pribor"));
                Assert.Equal(-1, before._idPribor);

                // прибору на 3 зоны подходящих конфигураций нет: загружать нечего
                Reflect.Set(form, "countZonePribor", 3);
                names.Clear();
                // The same handler answers the new dialog. okEnabled still holds true from the
                // first run, so Assert.False below passes only if the dialog really opened again
                // with OK disabled.
                Reflect.Call(form, "toolStripButton2_Click", null, EventArgs.Empty);
                Assert.Empty(names);
                Assert.False(okEnabled);
                // The form never went through Application.Run, so it is disposed explicitly.
                form.Dispose();
            }
            File.Delete(Paths.ConfIni);
        }

        [Fact]
        public void SelectDatabaseTakesAValidFolderAndRefusesAnOldOrMissingOne()
        {
            string good = Paths.CopyDb();
            string old = Paths.CopyDb();
            OleDbConnection conn = Open(old + @"\Archive.sar");
            // Lowering dbVer in PCNdb makes this copy fail the version check that the program runs
            // when the folder is chosen.
            Func.getUpdateDb(conn, "update PCNdb set dbVer = 629");
            conn.Close();
            // Leaves no conf.ini from an earlier test, so the only connection strings checked
            // below are the ones the program writes itself.
            File.Delete(Paths.ConfIni);
            using (Dialogs dialogs = new Dialogs())
            {
                Form1 form = new Form1();
                string chosen = good;
                dialogs.On<FormSelectDB>(delegate (FormSelectDB f)
                {
                    Reflect.Get<TextBox>(f, "tbDir").Text = chosen;
                    Reflect.Get<Button>(f, "btOK").PerformClick();
                    // A refused folder leaves the dialog open; setting DialogResult on a modal
                    // form closes it. Without this, the test would hang, because the form is
                    // already in seen and is never answered again.
                    if (f.DialogResult != DialogResult.OK)
                        f.DialogResult = DialogResult.Cancel;
                });
                Reflect.Call(form, "tsmSelectDB_Click", null, EventArgs.Empty);
                Assert.Empty(dialogs.Messages);
                Assert.Equal(Func.GetConnectionString(good + @"\Integrity.sar"), Ini.ReadValue("connectionStrings", "connIntegr", Paths.ConfIni));
                Assert.Equal(Func.GetConnectionString(good + @"\Archive.sar"), Ini.ReadValue("connectionStrings", "connArchiv", Paths.ConfIni));
                // On success the window title ends with four spaces followed by the getDirDB value
                // for the chosen folder.
                Assert.EndsWith("    " + Func.getDirDB(good + @"\Integrity.sar"), form.Text);

                // база старше 6.3.0 не принимается, conf.ini остается прежним
                chosen = old;
                Reflect.Call(form, "tsmSelectDB_Click", null, EventArgs.Empty);
                Assert.Equal("Необходимо подключиться к базе АРМ Инженера не ниже версии 6.3.0", dialogs.Last);
                Assert.Equal(Func.GetConnectionString(good + @"\Integrity.sar"), Ini.ReadValue("connectionStrings", "connIntegr", Paths.ConfIni));
                // conf.ini keeps the good folder while the title reports no database.
                Assert.EndsWith("База отсутствует.", form.Text);

                // в папке нет баз: программа возвращается к своим базам
                chosen = Paths.NewTemp();
                Reflect.Call(form, "tsmSelectDB_Click", null, EventArgs.Empty);
                Assert.Equal("Не удалось подключиться к базе данных. Проверьте наличие баз по указанному пути.", dialogs.Last);
                // After the failed connection, connIntegr is reopened on Integrity.sar in the
                // program's own DB folder.
                Assert.Equal(Paths.Bin + @"\DB\Integrity.sar", Reflect.Get<OleDbConnection>(form, "connIntegr").DataSource);
                form.Dispose();
            }
            File.Delete(Paths.ConfIni);
        }
    }
}
