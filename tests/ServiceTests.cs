/*
 * Drives the main form's private service-menu handlers by name and checks what the user is told.
 * The update test starts an external update server process on a free loopback port, routes the
 * program's web requests to it by replacing the default web proxy, and reads the MsBox form left
 * open after the click. The firmware and exit tests capture message text through Dialogs or
 * ProgramHost. Each test deletes conf.ini first, and its finally block restores the proxy, kills
 * the server, deletes copied files or disposes the form.
 */
extern alias prog;

using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using Xunit;
using prog::SettingPribors;

namespace Tests
{
    /// <summary>
    /// The service and help menus: the update check and the firmware handler's refusals.
    /// </summary>
    public class ServiceTests
    {
        /// <summary>
        /// Binding to port 0 lets the OS choose an unused port, which is read from LocalEndpoint
        /// before the listener is stopped so the server process can bind it.
        /// </summary>
        static int FreePort()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        /// <summary>The update server stand-in offering this version, listening when returned.</summary>
        static Process StartUpdateServer(int port, string version)
        {
            // The server runs under mono and takes the port, the version it offers and the setup
            // file name as arguments.
            ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + Path.Combine(Paths.Root, "stubs/update/bin/Debug/update.exe") + "\" " + port + " " + version + " setup.exe");
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            Process p = Process.Start(psi);
            // Reading one line waits for the server's first output, so the click is not sent
            // before the server has started.
            p.StandardOutput.ReadLine();
            return p;
        }

        /// <summary>Presses "Проверка обновлений" with the program's requests going to this port; the notice shown, or null.</summary>
        static MsBox CheckForUpdates(Form1 form, int port)
        {
            // так программа в run.sh доходит до сервера через http_proxy
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port);
            // After the click, the first MsBox among Application.OpenForms is taken as the notice;
            // null means none was open.
            Reflect.Call(form, "UpdateSoftToolStripMenuItem_Click", null, EventArgs.Empty);
            foreach (Form f in Application.OpenForms)
                if (f is MsBox) return (MsBox)f;
            return null;
        }

        [Fact]
        public void UpdateCheckOffersTheNewVersionOrSaysItIsTheLatest()
        {
            File.Delete(Paths.ConfIni);
            // The process-wide default proxy is saved because CheckForUpdates overwrites it, and
            // it is restored in finally so later requests are not redirected.
            IWebProxy proxy = WebRequest.DefaultWebProxy;
            Form1 form = new Form1();
            int port = FreePort();
            Process server = StartUpdateServer(port, "302");
            try
            {
                MsBox box = CheckForUpdates(form, port);
                Assert.Equal("Доступна новая версия программы. \r\nНовую версию программы можно скачать по ссылке.", Reflect.Get<Label>(box, "lbText").Text);
                Assert.Equal("http://downloads.vendor.example/support/software/download/setup.exe", Reflect.Get<LinkLabel>(box, "llReff").Text);
                Assert.True(Reflect.Get<LinkLabel>(box, "llReff").Visible);
                box.Close();
                // The server is killed so the next check gets a fresh server offering the other
                // version.
                server.Kill();

                // The new port is kept in port, so the third check reuses it after this server is
                // killed too.
                server = StartUpdateServer(port = FreePort(), "301");
                box = CheckForUpdates(form, port);
                Assert.Equal("На вашем компьютере установлена последняя версия программы.", Reflect.Get<Label>(box, "lbText").Text);
                Assert.False(Reflect.Get<LinkLabel>(box, "llReff").Visible);
                box.Close();
                server.Kill();

                // сервер недоступен: программа сообщает, что проверить не удалось
                using (Dialogs dialogs = new Dialogs())
                {
                    // Nothing listens on the reused port and both earlier boxes were closed, so no
                    // MsBox is found and the failure text arrives through Dialogs.
                    Assert.Null(CheckForUpdates(form, port));
                    Assert.Equal("Не удалось проверить наличие обновлений.", dialogs.Last);
                }
            }
            finally
            {
                // The server may already have been killed inside try, and HasExited avoids killing
                // it again.
                if (!server.HasExited) server.Kill();
                WebRequest.DefaultWebProxy = proxy;
                form.Dispose();
            }
        }

        [Fact]
        public void FirmwareUpdateNeedsFupdateExeAndAFoundPanel()
        {
            File.Delete(Paths.ConfIni);
            string fupdate = Path.Combine(Paths.Bin, "fupdate.exe");
            // Removing fupdate.exe makes the first click fail on the missing file.
            File.Delete(fupdate);
            using (Dialogs dialogs = new Dialogs())
            {
                Form1 form = new Form1();
                Reflect.Call(form, "WriteSoftToolStripMenuItem_Click", null, EventArgs.Empty);
                Assert.Equal("Файл fupdate.exe не найден в папке " + Paths.Bin, dialogs.Last);

                // With the file in place, the click gets past that check and is refused because no
                // panel port has been found.
                File.Copy(Path.Combine(Paths.Root, "stubs/fupdate/bin/Debug/fupdate.exe"), fupdate);
                try
                {
                    Reflect.Call(form, "WriteSoftToolStripMenuItem_Click", null, EventArgs.Empty);
                    Assert.Equal("Порт, на котором находится прибор, еще не определен. Убедитесь, что прибор подключен к компьютеру и дождитесь когда программа определит его наличие!", dialogs.Last);
                    // A count of 2 shows that each click produced exactly one message.
                    Assert.Equal(2, dialogs.Messages.Count);
                }
                finally
                {
                    // The copy is removed so other tests start without fupdate.exe.
                    File.Delete(fupdate);
                    form.Dispose();
                }
            }
        }

        [Fact]
        public void ExitAsksAndClosesOnlyOnOk()
        {
            File.Delete(Paths.ConfIni);
            ProgramHost host = new ProgramHost();
            try
            {
                // Answer is the result the confirmation dialog returns, and Cancel must leave the
                // form open.
                host.Dialogs.Answer = DialogResult.Cancel;
                host.Call("ExitToolStripMenuItem_Click", null, EventArgs.Empty);
                Assert.Equal("Вы действительно хотите закрыть программу?", host.Dialogs.Last);
                Assert.True(host.Ui(delegate { return host.Form.Visible; }));

                host.Dialogs.Answer = DialogResult.OK;
                host.Call("ExitToolStripMenuItem_Click", null, EventArgs.Empty);
                Assert.Equal(2, host.Dialogs.Messages.Count);
                // With OK, the same handler closes the form, which leaves it disposed.
                Assert.True(host.Form.IsDisposed);
            }
            finally
            {
                // The host is disposed only if the form survived. On the normal path, exiting has
                // already closed it.
                if (!host.Form.IsDisposed) host.Dispose();
            }
        }
    }
}
