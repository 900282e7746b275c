/*
 * Checks how the main form starts: the databases it opens, the title it builds, the connection
 * strings it writes to conf.ini and reads back on the next start, and how it refuses a database
 * below the required version. Each test removes conf.ini, so the form either falls back to the DB
 * folder under Paths.Bin or uses connection strings the test wrote itself. Dialogs captures any
 * message box. The Ini helper is also checked on its own temporary file.
 */
extern alias prog;

using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using Xunit;
using prog::SettingPribors;
using Func = prog::SettingPribors.Func;
using OleDbConnection = prog::System.Data.OleDb.OleDbConnection;

namespace Tests
{
    /// <summary>
    /// The start of the program: databases, title, conf.ini, and the version rule.
    /// </summary>
    public class StartTests
    {
        [Fact]
        public void StartOpensTheBundledDatabasesAndWritesConfIni()
        {
            File.Delete(Paths.ConfIni);
            using (Dialogs dialogs = new Dialogs())
            {
                // With no conf.ini, the form opens Integrity.sar from the DB folder under
                // Paths.Bin.
                Form1 form = new Form1();
                OleDbConnection conn = Reflect.Get<OleDbConnection>(form, "connIntegr");
                Assert.Equal(ConnectionState.Open, conn.State);
                Assert.Equal(Paths.Bin + @"\DB\Integrity.sar", conn.DataSource);
                // The title is nameProgramms, four spaces, then what getDirDB returns for the
                // integrity database path.
                Assert.Equal(Reflect.Get<string>(form, "nameProgramms") + "    " + Func.getDirDB(conn.DataSource), form.Text);
                // The form saves its connection strings, which lets a second start reuse them.
                Assert.Equal(conn.ConnectionString, Ini.ReadValue("connectionStrings", "connIntegr", Paths.ConfIni));
                Assert.Equal(Func.GetConnectionString(Paths.Bin + @"\DB\Archive.sar"), Ini.ReadValue("connectionStrings", "connArchiv", Paths.ConfIni));
                form.Dispose();

                // второй запуск читает conf.ini и открывает те же базы
                Form1 second = new Form1();
                Assert.Equal(ConnectionState.Open, Reflect.Get<OleDbConnection>(second, "connGraph").State);
                Assert.Equal(conn.DataSource, Reflect.Get<OleDbConnection>(second, "connIntegr").DataSource);
                second.Dispose();
                // An empty list shows that neither start showed a message.
                Assert.Empty(dialogs.Messages);
            }
        }

        [Fact]
        public void AnOldDatabaseIsRefusedAndTheProgramStillOpens()
        {
            // The databases are copied to a fresh folder so that lowering the version leaves the
            // bundled files untouched.
            string dir = Paths.CopyDb();
            OleDbConnection old = new OleDbConnection(Func.GetConnectionString(dir + @"\Integrity.sar"));
            old.Open();
            // dbVer 629 in PCNdb is what the form rejects with the 6.3.0 message.
            Func.getUpdateDb(old, "update PCNdb set dbVer = 629");
            old.Close();
            File.Delete(Paths.ConfIni);
            // All three connection strings are written so the form opens the copies instead of the
            // bundled databases.
            Ini.WriteValue("connectionStrings", "connIntegr", Func.GetConnectionString(dir + @"\Integrity.sar"), Paths.ConfIni);
            Ini.WriteValue("connectionStrings", "connGraph", Func.GetConnectionString(dir + @"\Graphical.sar"), Paths.ConfIni);
            Ini.WriteValue("connectionStrings", "connArchiv", Func.GetConnectionString(dir + @"\Archive.sar"), Paths.ConfIni);
            using (Dialogs dialogs = new Dialogs())
            {
                Form1 form = new Form1();
                Assert.Equal("Необходимо подключиться к базе АРМ Инженера не ниже версии 6.3.0", dialogs.Last);
                Assert.False(Reflect.Get<ToolStripMenuItem>(form, "конфигурацияToolStripMenuItem").Enabled);
                Assert.False(Reflect.Get<ToolStripMenuItem>(form, "записатьВПриборToolStripMenuItem1").Enabled);
                // без годной базы архив и прибор недоступны и после подключения прибора
                Assert.False(Reflect.Get<ToolStrip>(form, "toolStrip2").Enabled);
                // The button and archive item stay disabled even after isConnE(true) and percentE
                // run.
                Reflect.Call(form, "isConnE", true);
                Reflect.Call(form, "percentE");
                Assert.False(Reflect.Get<ToolStripButton>(form, "toolStripButton1").Enabled);
                Assert.False(Reflect.Get<ToolStripMenuItem>(form, "загрузитьИзАрхиваToolStripMenuItem").Enabled);
                form.Dispose();
            }
            // The conf.ini pointing at the temporary copies is deleted so later tests start from
            // the bundled databases.
            File.Delete(Paths.ConfIni);
        }

        [Fact]
        public void IniValuesRoundTripThroughTheProfileFile()
        {
            string file = Paths.NewTemp() + @"\settings.ini";
            Ini.WriteValue("connectionStrings", "connIntegr", "Data source=C:\\База\\Integrity.sar", file);
            // Writing the same key again replaces the value, so the read returns the second one.
            Ini.WriteValue("connectionStrings", "connIntegr", "второе значение", file);
            Ini.WriteValue("другая", "ключ", "1", file);
            Assert.Equal("второе значение", Ini.ReadValue("connectionStrings", "connIntegr", file));
            Assert.Equal("1", Ini.ReadValue("другая", "ключ", file));
            // A key that is absent reads back as an empty string, not null.
            Assert.Equal("", Ini.ReadValue("connectionStrings", "нет", file));
            // длинный путь: в файле больше 500 знаков Base64
            string longValue = Func.GetConnectionString(@"C:\Базы конфигураций приборов охранно-пожарной сигнализации\Объект 12, корпус 3\Integrity.sar");
            Ini.WriteValue("connectionStrings", "connIntegr", longValue, file);
            // ReadValue returns the long value whole, with nothing cut off.
            Assert.Equal(longValue, Ini.ReadValue("connectionStrings", "connIntegr", file));
        }
    }
}
