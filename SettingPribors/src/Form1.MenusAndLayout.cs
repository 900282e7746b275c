/*
 * Handles the main window's layout, lifecycle events and menu commands. ResizeControls fits the
 * grids to their panels. Form1_Shown starts the findPort background thread, and
 * WriteSoftToolStripMenuItem_Click restarts that same thread after it frees the serial port for
 * the firmware dialog. tsmSelectDB_Click swaps the three OleDb connections and checks each
 * database before enabling the UI. UpdateSoftToolStripMenuItem_Click compares the running version
 * with a number fetched over HTTP. The tab menu items and vTabControl2_SelectedIndexChanged
 * together keep btUpdate visible only on tab 5.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Net;
using System.Net.Cache;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace SettingPribors
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Lays out the grids from the current sizes of their containers. The whole body sits in
        /// one try with an empty catch, so the first failing step stops the rest of the layout
        /// without any message. For example, a countZone of zero throws on the division, and the
        /// grids below it are not resized.
        /// </summary>
        private void ResizeControls()
        {
            try
            {
                this.splitContainer1.Height = this.vTabControl2.Height - this.vTabControl2.TitleHeight - this.vLabelInfoKey.Height;
                this.infoProgressBar.Location = new System.Drawing.Point(this.toolStrip2.Width - this.infoProgressBar.Width, this.infoProgressBar.Location.Y);
                // Column 4 of DGVSHParamm is given a width only when isRRKomm is set; otherwise
                // its width of zero keeps it out of view. When it shows, it takes whatever width
                // is left after a fixed 585.
                if (this.isRRKomm)
                {
                    this.DGVSHParamm.ColumnsHierarchy.Items[4].Width = this.DGVSHParamm.Width - 585;
                }
                else
                {
                    this.DGVSHParamm.ColumnsHierarchy.Items[4].Width = 0;
                }
                // Spreads the width, less 100, evenly over the first countZone columns. Integer
                // division drops the remainder: a width of 900 with 8 zones gives (900-100)/8 =
                // 100 per column.
                int widthZone = (this.DGVPartition.Width - 100) / this.countZone;
                for (int i = 0; i < this.countZone; i++)
                {
                    this.DGVPartition.ColumnsHierarchy.Items[i].Width = widthZone;
                }
                // Splits the parent's width into three equal slots, keeping 5 px gaps. With a
                // parent 915 wide, widthGrid is 300: DGVKomm sits at 0, DGVBalans at 305 and
                // DGVTemperature at 605, each 295 wide. Their first columns become 95, 95 and 75.
                int widthGrid = (this.DGVKomm.Parent.Width - 15) / 3;
                this.DGVKomm.Location = new System.Drawing.Point(0, 0);
                this.DGVBalans.Location = new System.Drawing.Point(widthGrid + 5, 0);
                this.DGVTemperature.Location = new System.Drawing.Point(widthGrid * 2 + 5, 0);
                this.DGVKomm.Height = this.panel1.Height;
                this.DGVBalans.Height = this.panel1.Height;
                this.DGVTemperature.Height = this.panel1.Height;
                this.DGVKomm.Width = widthGrid - 5;
                this.DGVBalans.Width = widthGrid - 5;
                this.DGVTemperature.Width = widthGrid - 5;
                this.DGVKomm.ColumnsHierarchy.Items[0].Width = this.DGVKomm.Width - 200;
                this.DGVBalans.ColumnsHierarchy.Items[0].Width = this.DGVBalans.Width - 200;
                this.DGVTemperature.ColumnsHierarchy.Items[0].Width = this.DGVTemperature.Width - 220;
                this.DGVKomm.Refresh();
                this.DGVBalans.Refresh();
                this.DGVTemperature.Refresh();
                // Fixed widths are set only when there are at least 11 columns. This guard stops
                // Items[10] from throwing before the grid's columns have been built.
                if (this.DGVUsers.ColumnsHierarchy.Items.Count >= 11)
                {
                    this.DGVUsers.ColumnsHierarchy.Items[0].Width = 60;
                    this.DGVUsers.ColumnsHierarchy.Items[1].Width = 120;
                    this.DGVUsers.ColumnsHierarchy.Items[2].Width = 50;
                    this.DGVUsers.ColumnsHierarchy.Items[3].Width = 110;
                    this.DGVUsers.ColumnsHierarchy.Items[4].Width = 120;
                    this.DGVUsers.ColumnsHierarchy.Items[5].Width = 120;
                    this.DGVUsers.ColumnsHierarchy.Items[6].Width = 170;
                    this.DGVUsers.ColumnsHierarchy.Items[7].Width = 120;
                    this.DGVUsers.ColumnsHierarchy.Items[8].Width = 115;
                    this.DGVUsers.ColumnsHierarchy.Items[9].Width = 120;
                    this.DGVUsers.ColumnsHierarchy.Items[10].Width = 125;
                }
                // These three grids are checked for null, unlike the grids above, so they may not
                // exist yet when a resize happens.
                if (this.DGVStateGenParamm != null)
                {
                    this.DGVStateGenParamm.Width = this.panel2.Width;
                }
                if (this.dgvStateKommGSM != null)
                {
                    this.dgvStateKommGSM.Width = this.panel4.Width;
                }
                if (this.DGVStateLine != null)
                {
                    this.DGVStateLine.Width = this.panel3.Width;
                }
            }
            catch
            {
            }
        }

        private void Form1_FormClosed(object sender, FormClosedEventArgs e)
        {
        }

        /// <summary>
        /// Closes fl before the port search starts. DoEvents lets pending window messages run, so
        /// the close is handled before the thread is created. The same tr field is later checked
        /// and replaced by WriteSoftToolStripMenuItem_Click.
        /// </summary>
        private void Form1_Shown(object sender, EventArgs e)
        {
            this.fl.Close();
            System.Windows.Forms.Application.DoEvents();
            this.tr = new Thread(new ThreadStart(this.findPort));
            this.tr.Name = "findPort";
            this.tr.Start();
            System.Console.Write("Поток запущен");
        }

        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            // exitForm's return value goes straight into Cancel, so a true result keeps the window
            // open.
            e.Cancel = this.exitForm();
        }

        private void DGVGenParamm_Resize(object sender, System.EventArgs e)
        {

        }

        private void DGVSHParamm_Resize(object sender, System.EventArgs e)
        {

        }

        private void DGVPartition_Resize(object sender, System.EventArgs e)
        {

        }

        private void DGVKey_Resize(object sender, System.EventArgs e)
        {

        }

        private void DGVDeviceZone_Resize(object sender, System.EventArgs e)
        {

        }

        private void DGVKomm_Resize(object sender, System.EventArgs e)
        {

        }

        private void DGVBalans_Resize(object sender, System.EventArgs e)
        {

        }

        private void DGVTemperature_Resize(object sender, System.EventArgs e)
        {

        }

        private void DGVUsers_Resize(object sender, System.EventArgs e)
        {

        }

        private void DGVStateGenParamm_Resize(object sender, System.EventArgs e)
        {

        }

        private void dgvStateKommGSM_Resize(object sender, System.EventArgs e)
        {

        }

        private void DGVStateLine_Resize(object sender, System.EventArgs e)
        {

        }

        private void DGVStateDeviceRR_Resize(object sender, System.EventArgs e)
        {

        }

        /// <summary>
        /// Lets the user choose a database folder and tries to switch all three connections to it.
        /// If the dialog is cancelled, only the title is refreshed from the current connection.
        /// Either way, the general-parameter rows are then updated for the current device.
        /// </summary>
        private void tsmSelectDB_Click(object sender, System.EventArgs e)
        {
            this.HideEditingControls();
            FormSelectDB formSelectDB = new FormSelectDB();
            if (formSelectDB.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                this.dirDB = formSelectDB._dir;
                try
                {
                    bool isDBIntegr = false;
                    bool isDBGraph = false;
                    bool isDBArchive = false;
                    // The old connections are closed before their fields are replaced, so the
                    // connections they held are not left open. If opening a new one fails, the
                    // fields already point at the new objects when the catch runs.
                    if (this.connIntegr.State != ConnectionState.Closed)
                    {
                        this.connIntegr.Close();
                    }
                    if (this.connGraph.State != ConnectionState.Closed)
                    {
                        this.connGraph.Close();
                    }
                    if (this.connArchiv.State != ConnectionState.Closed)
                    {
                        this.connArchiv.Close();
                    }
                    this.connIntegr = new OleDbConnection(Func.GetConnectionString(this.dirDB + "\\Integrity.sar"));
                    this.connGraph = new OleDbConnection(Func.GetConnectionString(this.dirDB + "\\Graphical.sar"));
                    this.connArchiv = new OleDbConnection(Func.GetConnectionString(this.dirDB + "\\Archive.sar"));
                    this.connIntegr.Open();
                    this.connGraph.Open();
                    this.connArchiv.Open();
                    // Each database must report a dbVer of at least 630 and a Main of 0 in PCNdb,
                    // read from its first row. An empty result makes the [0] index throw, which
                    // ends in the catch below.
                    DataView dvVerIntegr = Func.getSelectDb(this.connIntegr, "select dbVer, Main from PCNdb");
                    if (Convert.ToInt32(dvVerIntegr[0]["dbVer"]) >= 630 && Convert.ToInt32(dvVerIntegr[0]["Main"]) == 0)
                    {
                        isDBIntegr = true;
                    }
                    DataView dvVerGraph = Func.getSelectDb(this.connGraph, "select dbVer, Main from PCNdb");
                    if (Convert.ToInt32(dvVerGraph[0]["dbVer"]) >= 630 && Convert.ToInt32(dvVerGraph[0]["Main"]) == 0)
                    {
                        isDBGraph = true;
                    }
                    DataView dvVerArchive = Func.getSelectDb(this.connArchiv, "select dbVer, Main from PCNdb");
                    if (Convert.ToInt32(dvVerArchive[0]["dbVer"]) >= 630 && Convert.ToInt32(dvVerArchive[0]["Main"]) == 0)
                    {
                        isDBArchive = true;
                    }
                    // All three checks must pass. On success, verDB is taken from Integrity, and
                    // the three connection strings are written to conf.ini beside the executable.
                    if (isDBIntegr && isDBGraph && isDBArchive)
                    {
                        this.verDB = Convert.ToInt32(dvVerIntegr[0]["dbVer"]);
                        this.isDbL();
                        Ini.WriteValue("connectionStrings", "connIntegr", this.connIntegr.ConnectionString, System.Windows.Forms.Application.StartupPath + "\\conf.ini");
                        Ini.WriteValue("connectionStrings", "connGraph", this.connGraph.ConnectionString, System.Windows.Forms.Application.StartupPath + "\\conf.ini");
                        Ini.WriteValue("connectionStrings", "connArchiv", this.connArchiv.ConnectionString, System.Windows.Forms.Application.StartupPath + "\\conf.ini");
                        this.Text = this.nameProgramms + "    " + Func.getDirDB(this.connIntegr.DataSource);
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show("Необходимо подключиться к базе АРМ Инженера не ниже версии 6.3.0", this.nameProgramms);
                        this.verDB = 0;
                        this.isDbL();
                        this.Text = this.nameProgramms + "    База отсутствует.";
                        if (this.vTabControl2.Visible)
                        {
                            this.vTabControl2.Visible = false;
                        }
                        if (this.toolStrip2.Enabled)
                        {
                            this.toolStrip2.Enabled = false;
                            this.записатьВПриборToolStripMenuItem.Enabled = false;
                            this.записатьВПриборToolStripMenuItem1.Enabled = false;
                            this.загрузитьИзАрхиваToolStripMenuItem.Enabled = false;
                            this.сохранитьВАрхивToolStripMenuItem.Enabled = false;
                            this.печатьКарточкиToolStripMenuItem.Enabled = false;
                        }
                    }
                }
                catch
                {
                    System.Windows.Forms.MessageBox.Show("Не удалось подключиться к базе данных. Проверьте наличие баз по указанному пути.", this.nameProgramms, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    // After any exception, connectDBDefault is called to fall back to a
                    // connection. The title and locked state are then chosen by whether connIntegr
                    // is set and verDB is nonzero.
                    this.connectDBDefault();
                    this.isDbL();
                    if (this.connIntegr == null || this.verDB == 0)
                    {
                        this.Text = this.nameProgramms + "    База отсутствует.";
                        if (this.vTabControl2.Visible)
                        {
                            this.vTabControl2.Visible = false;
                        }
                        if (this.toolStrip2.Enabled)
                        {
                            this.toolStrip2.Enabled = false;
                            this.записатьВПриборToolStripMenuItem.Enabled = false;
                            this.записатьВПриборToolStripMenuItem1.Enabled = false;
                            this.загрузитьИзАрхиваToolStripMenuItem.Enabled = false;
                            this.сохранитьВАрхивToolStripMenuItem.Enabled = false;
                            this.печатьКарточкиToolStripMenuItem.Enabled = false;
                        }
                    }
                    else
                    {
                        this.Text = this.nameProgramms + "    " + Func.getDirDB(this.connIntegr.DataSource);
                    }
                }
            }
            else if (this.connIntegr != null)
            {
                this.Text = this.nameProgramms + "    " + Func.getDirDB(this.connIntegr.DataSource);
            }
            // The rows below are touched only when a device object exists and the grid has at
            // least 13 rows, since rows 9 to 12 are indexed directly.
            if (this.pribor == null || this.DGVGenParamm == null || this.DGVGenParamm.RowsHierarchy.Items.Count < 13)
            {
                return;
            }
            // Row 9 shows whether _isDBLavina is 1 or 0. Rows 10 to 12 are shown or hidden to
            // match; any other value of _isDBLavina leaves the rows as they are.
            if (this.pribor._isDBLavina == 1)
            {
                this.DGVGenParamm.CellsArea.SetCellValue(this.DGVGenParamm.RowsHierarchy.Items[9], this.DGVGenParamm.ColumnsHierarchy.Items[0], "Да");
                // Below 632, row 12 stays hidden whatever the modem reports.
                if (this.verDB < 632)
                {
                    this.DGVGenParamm.RowsHierarchy.Items[10].Hidden = false;
                    this.DGVGenParamm.RowsHierarchy.Items[11].Hidden = false;
                    this.DGVGenParamm.RowsHierarchy.Items[12].Hidden = true;
                    return;
                }
                if (this.verDB >= 632)
                {
                    this.DGVGenParamm.RowsHierarchy.Items[10].Hidden = false;
                    this.DGVGenParamm.RowsHierarchy.Items[11].Hidden = false;
                    // From 632 on, the SIM count of the first entry of _arrModem, cast to
                    // ModemGSM, picks the rows. 2 shows row 12, 1 hides it, and 0 also hides row
                    // 11. Any other count leaves row 12 as it was.
                    if (((ModemGSM)this.pribor._arrModem[0])._CountSIM == 2)
                    {
                        this.DGVGenParamm.RowsHierarchy.Items[12].Hidden = false;
                        return;
                    }
                    if (((ModemGSM)this.pribor._arrModem[0])._CountSIM == 1)
                    {
                        this.DGVGenParamm.RowsHierarchy.Items[12].Hidden = true;
                        return;
                    }
                    if (((ModemGSM)this.pribor._arrModem[0])._CountSIM == 0)
                    {
                        this.DGVGenParamm.RowsHierarchy.Items[11].Hidden = true;
                        this.DGVGenParamm.RowsHierarchy.Items[12].Hidden = true;
                        return;
                    }
                }
                return;
            }
            if (this.pribor._isDBLavina == 0)
            {
                this.DGVGenParamm.CellsArea.SetCellValue(this.DGVGenParamm.RowsHierarchy.Items[9], this.DGVGenParamm.ColumnsHierarchy.Items[0], "Нет");
                this.DGVGenParamm.RowsHierarchy.Items[10].Hidden = true;
                this.DGVGenParamm.RowsHierarchy.Items[11].Hidden = true;
                this.DGVGenParamm.RowsHierarchy.Items[12].Hidden = true;
            }
        }

        private void onClickMenuItemTheme(object sender, System.EventArgs e)
        {

        }

        /// <summary>
        /// Runs the firmware-writing dialog on the port the device was found on. Both fupdate.exe
        /// next to the executable and a non-empty port are required; otherwise only a message is
        /// shown.
        /// </summary>
        private void WriteSoftToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            this.HideEditingControls();
            if (File.Exists(System.Windows.Forms.Application.StartupPath + "\\fupdate.exe"))
            {
                if (this.port != "")
                {
                    // The timer is stopped, and the serial port is closed and cleared, so the port
                    // is free while the WriteSoft dialog uses it. The port name is copied first
                    // because it is handed to the dialog.
                    this.timer1.Enabled = false;
                    string port = this.port;
                    this.isConnect = false;
                    this.isFindPort = false;
                    if (this.sPort != null)
                    {
                        this.closePort();
                        this.sPort = null;
                    }
                    // Any earlier WriteSoft instance is disposed before a new one is made, so only
                    // one is held in ws.
                    if (this.ws != null)
                    {
                        this.ws.Dispose();
                        this.ws = null;
                    }
                    this.ws = new WriteSoft();
                    this.ws._port = port;
                    // ShowDialog is modal, so the code below runs only after the dialog closes.
                    this.ws.ShowDialog();
                    // A new findPort thread is started only if the previous one has ended, which
                    // avoids two searches running at once. The timer is turned back on after that.
                    if (!this.tr.IsAlive)
                    {
                        this.tr = new Thread(new ThreadStart(this.findPort));
                        this.tr.Name = "findPort";
                        this.tr.Start();
                    }
                    this.timer1.Enabled = true;
                    return;
                }
                MessageBox.Show("Порт, на котором находится прибор, еще не определен. Убедитесь, что прибор подключен к компьютеру и дождитесь когда программа определит его наличие!", this.nameProgramms);
                return;
            }
            else
            {
                MessageBox.Show("Файл fupdate.exe не найден в папке " + System.Windows.Forms.Application.StartupPath, this.nameProgramms);
            }
        }

        /// <summary>
        /// Fetches a short text file and compares its version number with versProgr. A 5-second
        /// timeout and the no-cache policy make each check go to the server.
        /// </summary>
        private void UpdateSoftToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            this.HideEditingControls();
            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create("http://www.vendor-site.example/support/software/download/soft_granit_version.txt");
            httpWebRequest.KeepAlive = false;
            httpWebRequest.CookieContainer = new CookieContainer();
            RequestCachePolicy cachePolicy = new RequestCachePolicy(RequestCacheLevel.NoCacheNoStore);
            httpWebRequest.CachePolicy = cachePolicy;
            httpWebRequest.Timeout = 5000;
            HttpWebResponse httpWebResponse = null;
            try
            {
                httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                using (Stream responseStream = httpWebResponse.GetResponseStream())
                {
                    // The reply is read as ASCII text. Everything before the first CRLF is the
                    // version number, and the rest is a file name. For "215\r\nsetup.exe",
                    // lastVersion is "215" and fileName is "setup.exe". A versProgr of 210 is
                    // lower, so the new-version box appears with a download reference that ends in
                    // setup.exe.
                    string answer = new StreamReader(responseStream, Encoding.ASCII).ReadToEnd();
                    int lineEnd = answer.IndexOf("\r\n");
                    // With no CRLF, IndexOf returns -1 and Substring throws. A version that is not
                    // a number makes int.Parse throw. Both cases, like network errors, end in the
                    // generic failure message.
                    string lastVersion = answer.Substring(0, lineEnd);
                    string fileName = answer.Substring(lineEnd + 2, answer.Length - lineEnd - 2);
                    MsBox msBox = new MsBox();
                    if (this.versProgr < int.Parse(lastVersion))
                    {
                        msBox._text = "Доступна новая версия программы. \r\nНовую версию программы можно скачать по ссылке.";
                        msBox._reff = "http://downloads.vendor.example/support/software/download/" + fileName;
                        msBox.Show();
                    }
                    else
                    {
                        if (this.versProgr >= int.Parse(lastVersion))
                        {
                            msBox._text = "На вашем компьютере установлена последняя версия программы.";
                            msBox._reff = "";
                            msBox.Show();
                        }
                    }
                }
            }
            catch
            {
                System.Windows.Forms.MessageBox.Show("Не удалось проверить наличие обновлений.", this.nameProgramms);
            }
            // This cleanup runs after the try/catch whether or not the request succeeded. It
            // closes any response and aborts the request.
            if (httpWebResponse != null)
            {
                httpWebResponse.Close();
                httpWebResponse = null;
            }
            if (httpWebRequest != null)
            {
                httpWebRequest.Abort();
                httpWebRequest = null;
            }
        }

        private void AboutToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            this.HideEditingControls();
            About about = new About();
            about.Show();
        }

        private void ExitToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            this.HideEditingControls();
            base.Close();
        }

        /// <summary>
        /// Each of these menu items hides the editing controls and jumps to one page of
        /// vTabControl2, from index 0 to 5. Only index 5, the states page, shows and enables
        /// btUpdate and brings it to the front; the others hide it.
        /// </summary>
        private void основныеНастройкиToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            this.HideEditingControls();
            this.vTabControl2.SelectedIndex = 0;
            this.btUpdate.Visible = false;
            this.btUpdate.SendToBack();
        }

        private void шлейфыToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            this.HideEditingControls();
            this.vTabControl2.SelectedIndex = 1;
            this.btUpdate.Visible = false;
            this.btUpdate.SendToBack();
        }

        private void ключиToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            this.HideEditingControls();
            this.vTabControl2.SelectedIndex = 2;
            this.btUpdate.Visible = false;
            this.btUpdate.SendToBack();
        }

        private void радиоустройстваToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            this.HideEditingControls();
            this.vTabControl2.SelectedIndex = 3;
            this.btUpdate.Visible = false;
            this.btUpdate.SendToBack();
        }

        private void коммуникаторToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            this.HideEditingControls();
            this.vTabControl2.SelectedIndex = 4;
            this.btUpdate.Visible = false;
            this.btUpdate.SendToBack();
        }

        private void состоянияToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            this.HideEditingControls();
            this.vTabControl2.SelectedIndex = 5;
            this.btUpdate.Visible = true;
            this.btUpdate.Enabled = true;
            this.btUpdate.BringToFront();
        }

        /// <summary>
        /// EnabledP runs first on every tab change. btUpdate then follows the same rule as the menu
        /// items, so the button is right whether the tab was picked from a menu or directly.
        /// </summary>
        private void vTabControl2_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            this.EnabledP();
            if (this.vTabControl2.SelectedIndex == 5)
            {
                this.btUpdate.Visible = true;
                this.btUpdate.Enabled = true;
                this.btUpdate.BringToFront();
            }
            else
            {
                this.btUpdate.Visible = false;
                this.btUpdate.Enabled = false;
            }
            // On tab 3, vGroupBox2 is stretched down and vGroupBox3 across and down to fill
            // vTabPage1, less a 10 px margin. For a page 600 high with vGroupBox2 at Y=40, its
            // height becomes 550.
            if (this.vTabControl2.SelectedIndex == 3)
            {
                this.vGroupBox2.Height = this.vTabPage1.Height - this.vGroupBox2.Location.Y - 10;
                this.vGroupBox3.Width = this.vTabPage1.Width - this.vGroupBox3.Location.X - 10;
                this.vGroupBox3.Height = this.vTabPage1.Height - this.vGroupBox3.Location.Y - 10;
            }
            // The users grid is refilled each time tab 4 is selected, so it shows current data
            // rather than what was loaded earlier.
            if (this.vTabControl2.SelectedIndex == 4)
            {
                this.fillGridUsers();
            }
        }

        /// <summary>
        /// The print menu item and toolStripButton6 are enabled exactly while vTabControl2 is
        /// visible, so hiding the tabs after a failed database check also disables them.
        /// </summary>
        private void vTabControl2_VisibleChanged(object sender, System.EventArgs e)
        {
            this.печатьКарточкиToolStripMenuItem.Enabled = this.vTabControl2.Visible;
            this.toolStripButton6.Enabled = this.vTabControl2.Visible;
        }
    }
}
