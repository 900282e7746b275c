/*
 * Main form of the program: the constructor finds a database folder, opens the Integrity,
 * Graphical and Archive databases, and accepts them only when each reports a PCNdb dbVer of at
 * least 630 and Main equal to 0. Accepted connection strings are written to conf.ini, so later
 * starts reuse them. Any failure or cancelled choice falls back to connectDBDefault, which tries
 * the DB folder beside the executable. isDbL then sets local or external mode from the Integrity
 * path and shows or hides the matching labels and grid rows. The constructor also allocates
 * buffers, wires the floating editors, and disables the write, archive and print commands when no
 * valid database was found. timerInterface blinks a warning when a zone is given to two
 * partitions.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.IO.Ports;
using System.IO;
using System.Text;
using ServerPort;
using System.Threading;
using System.Data.OleDb;
using VIBlend.WinForms.Controls;
using VIBlend.WinForms.DataGridView;

namespace SettingPribors
{
    public partial class Form1 : Form
    {
        #region //------------------------------ определение переменных -----------------------------

        /// <summary>
        /// Created at the end of the constructor from the bundled NBase.sar and handed to
        /// WriteDevice; it is not opened anywhere in this file.
        /// </summary>
        OleDbConnection conn = null; //подключение к NBase
        OleDbConnection connLocal = null; //подключение к Local
        /// <summary>
        /// Together with connGraph and connArchiv it must pass the PCNdb version check before its
        /// connection string is saved to conf.ini; its DataSource decides the mode in isDbL, and
        /// its folder is shown in the window title.
        /// </summary>
        OleDbConnection connIntegr = null; //подключение к Integrity
        OleDbConnection connGraph = null; //подключение к Graphical
        OleDbConnection connArchiv = null; //подключение к Archive

        /// <summary>
        /// Folder holding the three .sar databases; set to the chosen or bundled folder and cleared
        /// to empty whenever the version check fails.
        /// </summary>
        String dirDB = "";
        /// <summary>
        /// Assigned only when all three databases pass the check, and reset to 0 by
        /// connectDBDefault on failure; the constructor's final test treats 0 as no usable
        /// database.
        /// </summary>
        int verDB; //версия базы данных

        /// <summary>
        /// May be null; isDbL copies the mode and verDB into it only when it already exists.
        /// </summary>
        Granit pribor = null; //данные прибора из Configurator
        bool typeRRPribor = false; //подключен ли прибор к радиоканалу

        bool ac;
        int queueOld;
        bool isConnectOld;
        FormLogo fl;
        bool isKomm;
        /// <summary>
        /// 0 when connIntegr points at DB\Integrity.sar beside the executable, 1 for any other
        /// path; set only by isDbL.
        /// </summary>
        int isDBLavina;
        /// <summary>
        /// ASCII bytes of a fixed marker string, filled once in the constructor.
        /// </summary>
        byte[] arrSign;
        AddKey msBoxAddKey;
        /// <summary>
        /// Created empty in the constructor; no code in this file adds to it.
        /// </summary>
        Queue queue;
        /// <summary>
        /// Allocated with two bytes in the constructor.
        /// </summary>
        byte[] metaData;
        /// <summary>
        /// Allocated with 3632 bytes in the constructor, before any device exchange can start.
        /// </summary>
        byte[] dataSettings;
        int countZone;
        int countZonePribor;
        WriteSoft ws;
        cSerialPort sPort;
        int idKeyParamm;
        DataView dvNameField;
        int dopInfoDip;
        int counterIsConnect;
        int columnHS;
        int rowHS;
        int deviceIndex;
        bool isClickHSIcon;
        WriteDevice wd;
        int indexPocketDelDevice;
        int waitNumberDevice;
        bool isGSMKomm;
        bool isRRKomm;
        StreamWriter sw;
        int rowGrid;
        int columnGrid;
        int counterPrinting;
        int rTemp;
        int cTemp;
        Thread tr;
        bool isConnect;
        bool isFindPort;
        ArrayList arrObj;
        byte[] data;
        byte[] dataPriborState;
        byte[] metaDataPribor;
        byte[] verifData;
        byte[] testData;
        byte[] findPrData;
        byte[] stateZoneData;
        byte[] keyDataPribor;
        DateTime dtMeta;
        byte[] bData;
        bool f;
        Thread trData;
        int ttt;
        int percentLoadForLabel;
        byte[] tempPock;
        int indAnalizPock;
        int countByte;
        int poinOneByte;
        int waitExecCMD;
        bool resetArrByte;
        int poinByteNextArr;
        int countEmptyReads;
        int countCMDforPercent;
        string actionRW;
        bool refreshControls;
        /// <summary>
        /// Tick count of the partition warning blink; its parity picks red or black and whether the
        /// label shows the message, and it returns to 0 on the twelfth tick.
        /// </summary>
        int counterWarningKey;
        bool okPocketsRR;
        bool errorPocketsRR;
        bool IsQueueFill;
        bool pocketAddDevice;
        bool isErrorSettingsRR;
        DateTime dtLastReply;

        int identifPribor = -1; //для того, чтобы определить заливалась ли прошивка

        string operationLavina = ""; //определяет работает ли конфигуратор отаправки записи в Лавину через контекстное меню


        //licens key
        string licenseKey = "YOUR_VIBLEND_LICENSE_KEY";
        /// <summary>
        /// Characters outside the ASCII range are encoded as '?' by this encoding.
        /// </summary>
        ASCIIEncoding asciiEncoding = new ASCIIEncoding(); //конвертации string в byte - кодировка ASCII
        /// <summary>
        /// Floating editors that the constructor adds straight to the form's Controls with their
        /// change and key handlers; the combo is a drop-down list showing at most five items.
        /// </summary>
        TextBox tb = new TextBox();
        ComboBox cb = new ComboBox();


        string nameProgramms = "Конфигуратор Гранит 3.0.2B Автономный (НПО \"Полярный Рубеж\")";

        string isGSMKomm1 = ""; //чтение номера GSM модуля чтение

        string isGSMKomm2 = ""; //запись номера GSM модуля чтение

        string port = ""; //публилчная переменная порта

        bool isExecuteCMD = true; //число для разрешения перехода к принятию данных в таймере или нет

        string isSourceData = "default"; //переменная для определения источика команд

        private int idPriborDB = -1; //переменная для определения кода файла прибора из БД

        private int nummZone = -1; //переменная номера зоны нарушения для выбора из комбобокса

        string buttonRW = ""; //выбираем нажатие и запись или только запись

        //coordinats positions button
        int p = 25; int z = 225; //coordinats positions button
        int versProgr = 301; //версия загружаемой прошивки

        int stateDevice = -1; //информация в состоянии или исправности или неисправности

        string message = ""; //ошибки в периферийных устройств

        byte[] arrDelDevice = new byte[39]; //массив байт для удаления пожарных устройств из прибора

        string actionKey = ""; //Действие с данными
        /// <summary>
        /// X and Y are passed to fillCellPartitionWarning on every blink tick, so they must be set
        /// before timerInterface starts.
        /// </summary>
        System.Drawing.Point partitionKey = new System.Drawing.Point(); //координаты ошибки для разделов
        /// <summary>
        /// Only the value twoPartition makes timerInterface_Tick act; the tick clears it when the
        /// blink ends.
        /// </summary>
        string warningKey = ""; //маркер предупреждения для ключей и разделов

        string actionRead = ""; //производим чтение только после удачного чтения

        string namePrint = ""; //переменная печати

        string nameGrid = ""; //текущий грид

        int mask = 127; //переменная для маски звонков на автодозвон (от 2-х до 128)

        string action = "";

        bool isNextCommand = true; //выбор следующей команды - запрос общих настроек и состояний

        //для обновлений
        string versPribor = "Нет";
        string versHard = "Нет";
        string versWeaving = "Нет";


        //перменная для определения записи или чтения состояний
        string stateSett = "setting"; //текущий режим Работы

        bool nextPocket = true;
        int indexPock = 1;
        string morda = "navig";

        #endregion

        #region //------------------------------ элементы формы -----------------------------

        private MenuStrip menuStrip1;
        private ToolStripMenuItem файлToolStripMenuItem;
        private ToolStripMenuItem ExitToolStripMenuItem;
        private ToolStripMenuItem WriteSoftToolStripMenuItem;
        private ToolStripMenuItem помощToolStripMenuItem;
        private ToolStripMenuItem AboutToolStripMenuItem;
        private ImageList imageList1;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Timer timerInterface;
        private System.Windows.Forms.Timer timerFindKomm;
        private ImageList imgListIconHS;
        private SaveFileDialog saveFileDialog1;
        private OpenFileDialog openFileDialog1;
        private ImageList ilTemp;
        private vTabPage vTabPage8;
        private vDataGridView DGVGenParamm;
        private vTabPage vTabPage9;
        private vDataGridView DGVSHParamm;
        private vTabPage vTabPage10;
        private SplitContainer splitContainer1;
        private vDataGridView DGVPartition;
        private SplitContainer sCKey;
        private vButton btFindKey;
        private vButton btDelKey;
        private vButton btAddKeyRR;
        private vButton btAddKey;
        private vLabel vLabelInfoKey;
        private vDataGridView DGVKey;
        private vTabPage vTabPage11;
        private vDataGridView DGVTemperature;
        private vDataGridView DGVBalans;
        private vDataGridView DGVKomm;
        private vTabPage vTabPage12;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel infoCom;
        private ToolStripStatusLabel infoFW;
        private ToolStripStatusLabel infoHW;
        private ToolStripStatusLabel infoRR;
        private ToolStripStatusLabel infoKomm1;
        private ToolStripStatusLabel infoKomm2;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripSeparator toolStripMenuItem2;
        private ToolStripSeparator toolStripMenuItem3;
        private vComboBox cbZ;
        private vComboBox cbP;
        private vLabel vLabel2;
        private vLabel vLabel1;
        private vGroupBox vGroupBox1;
        private vButton vButton1;
        private vGroupBox vGroupBox3;
        private vGroupBox vGroupBox2;
        private vDataGridView DGVDeviceZone;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStrip toolStrip1;
        private ToolStripButton toolStripButton8;
        private ToolStripMenuItem основныеНастройкиToolStripMenuItem;
        private ToolStripMenuItem шлейфыToolStripMenuItem;
        private ToolStripMenuItem ключиToolStripMenuItem;
        private ToolStripMenuItem радиоустройстваToolStripMenuItem;
        private ToolStripMenuItem коммуникаторToolStripMenuItem;
        private ToolStripMenuItem состоянияToolStripMenuItem;
        private vDataGridView DGVUsers;
        private vPanel vPanel2;
        private vButton btAddUsers;
        private vButton btDelUsers;
        private vDataGridView dgvStateKommGSM;
        private vDataGridView DGVStateGenParamm;
        private vDataGridView DGVStateLine;
        private vDataGridView DGVStateDeviceRR;
        private vButton btUpdate;
        private ToolStripButton toolStripButton9;
        private vLabel vLabel3;
        private vLabel vLabel4;
        private vLabel vLabel5;
        private vLabel vLabel6;
        private ToolTip vToolTip1;
        private SplitContainer splitContainer2;
        private Label label1;
        private Label label2;
        private vTabPage vTabPage1;
        private ToolStripMenuItem проверкаОбновленийToolStripMenuItem;
        private ToolStripStatusLabel infoIdentif;
        private vStripsRenderer vStripsRenderer1;
        private Panel panel1;
        private ToolStripSeparator toolStripSeparator3;
        private vLabel labNummPribor;
        private vLabel labl2;
        private vLabel labl1;
        private SplitContainer splitContainer3;
        private Panel panel4;
        private Panel panel3;
        private Panel panel2;
        private SplitContainer splitContainer4;
        private SplitContainer splitContainer5;
        private Panel panel5;
        private Panel panel6;
        private Panel panel7;
        private Panel panel8;
        private SplitContainer splitContainer6;
        private Panel panel9;
        private vDataGridView dgvVersSoftDevice;
        private Label label3;

        #endregion

        //конструктор
        ///<summary>
        ///конструктор
        ///</summary>
        public Form1()
        {
            // The logo window is shown before InitializeComponent, so it stays up while controls
            // are built and databases are opened.
            fl = new FormLogo();
            fl.Show();

            InitializeComponent();            

            // Size and MinimumSize both take the primary screen's working area, so the window
            // cannot be made smaller than that area.
            this.Size = Screen.PrimaryScreen.WorkingArea.Size; //активное рабочее пространство
            this.MinimumSize = Screen.PrimaryScreen.WorkingArea.Size;

            toolStrip1.Visible = true; //закладка для навигации

            isConnE(false);

            // The stored Integrity string is read before the file check; an existing conf.ini with
            // an empty value means no database was accepted yet, so the user is asked for a
            // folder.
            string s = Ini.ReadValue("connectionStrings", "connIntegr", Application.StartupPath + @"\conf.ini");
            if (System.IO.File.Exists(Application.StartupPath + @"\conf.ini"))
            {
                if (s == "")
                {
                    FormSelectDB fs = new FormSelectDB();
                    if (fs.ShowDialog() == DialogResult.OK)
                    {
                        dirDB = fs._dir;
                        try
                        {

                            bool isDBIntegr = false;
                            bool isDBGraph = false;
                            bool isDBArchive = false;

                            // All three databases are expected in the same chosen folder under
                            // fixed file names.
                            connIntegr = new OleDbConnection(Func.GetConnectionString(fs._dir + @"\Integrity.sar"));
                            connGraph = new OleDbConnection(Func.GetConnectionString(fs._dir + @"\Graphical.sar"));
                            connArchiv = new OleDbConnection(Func.GetConnectionString(fs._dir + @"\Archive.sar"));

                            connIntegr.Open();
                            connGraph.Open();
                            connArchiv.Open();


                            // Row 0 of PCNdb must report dbVer of at least 630 and Main equal to
                            // 0; an empty PCNdb or a null column makes the conversion throw, which
                            // lands in the catch below and falls back to the bundled folder.
                            DataView dvVerIntegr = Func.getSelectDb(connIntegr, @"select dbVer, Main from PCNdb");
                            if ((Convert.ToInt32(dvVerIntegr[0]["dbVer"]) >= 630) && (Convert.ToInt32(dvVerIntegr[0]["Main"]) == 0))
                            {
                                isDBIntegr = true;
                            }

                            DataView dvVerGraph = Func.getSelectDb(connGraph, @"select dbVer, Main from PCNdb");
                            if ((Convert.ToInt32(dvVerGraph[0]["dbVer"]) >= 630) && (Convert.ToInt32(dvVerGraph[0]["Main"]) == 0))
                            {
                                isDBGraph = true;
                            }

                            DataView dvVerArchive = Func.getSelectDb(connArchiv, @"select dbVer, Main from PCNdb");
                            if ((Convert.ToInt32(dvVerArchive[0]["dbVer"]) >= 630) && (Convert.ToInt32(dvVerArchive[0]["Main"]) == 0))
                            {
                                isDBArchive = true;
                            }

                            // verDB comes from Integrity alone; for example Integrity 640,
                            // Graphical 630 and Archive 635 all pass, and verDB becomes 640.
                            if (isDBIntegr == true && isDBGraph != false && isDBArchive != false)
                            {
                                verDB = Convert.ToInt32(dvVerIntegr[0]["dbVer"]);
                                // isDbL runs after verDB is set, so an existing device object
                                // receives the accepted version.
                                isDbL();

                                // Saving the accepted strings sends the next start through the
                                // stored-string branch and skips the folder dialog.
                                Ini.WriteValue("connectionStrings", "connIntegr", connIntegr.ConnectionString, Application.StartupPath + @"\conf.ini");
                                Ini.WriteValue("connectionStrings", "connGraph", connGraph.ConnectionString, Application.StartupPath + @"\conf.ini");
                                Ini.WriteValue("connectionStrings", "connArchiv", connArchiv.ConnectionString, Application.StartupPath + @"\conf.ini");

                                fillObjects();
                            }
                            else
                            {
                                // On a failed check verDB is not assigned and stays 0 from
                                // construction, so the final check below disables the device
                                // commands.
                                MessageBox.Show("Необходимо подключиться к базе АРМ Инженера не ниже версии 6.3.0", this.nameProgramms);
                                dirDB = "";
                                isDbL();
                            }


                        }
                        catch
                        {
                            // Any exception while opening or checking, a missing file included,
                            // falls back to the bundled DB folder, then fills the objects and sets
                            // the mode again.
                            MessageBox.Show("Не удалось подключиться к базе данных. Проверьте наличие баз по указанному пути.",
                                    nameProgramms, MessageBoxButtons.OK, MessageBoxIcon.Error);

                            connectDBDefault();
                            fillObjects();
                            isDbL();
                        }

                    }
                    else
                    {
                        // Cancelling the dialog uses the bundled folder, and the title then shows
                        // the folder of whichever Integrity connection resulted.
                        connectDBDefault();
                        fillObjects();
                        isDbL();
                        if (connIntegr != null)
                        {
                            this.Text = nameProgramms + "    " + Func.getDirDB(connIntegr.DataSource);
                        }
                    }
                }
                else
                {
                    // A non-empty stored string is reused unchanged for each of the three
                    // databases; the same version check applies, and a failure here also ends in
                    // the bundled folder.
                    try
                    {
                        bool isDBIntegr = false;
                        bool isDBGraph = false;
                        bool isDBArchive = false;

                        connIntegr = new OleDbConnection(Ini.ReadValue("connectionStrings", "connIntegr", Application.StartupPath + @"\conf.ini"));
                        connGraph = new OleDbConnection(Ini.ReadValue("connectionStrings", "connGraph", Application.StartupPath + @"\conf.ini"));
                        connArchiv = new OleDbConnection(Ini.ReadValue("connectionStrings", "connArchiv", Application.StartupPath + @"\conf.ini"));

                        connIntegr.Open();
                        connGraph.Open();
                        connArchiv.Open();

                        DataView dvVerIntegr = Func.getSelectDb(connIntegr, @"select dbVer, Main from PCNdb");
                        if ((Convert.ToInt32(dvVerIntegr[0]["dbVer"]) >= 630) && (Convert.ToInt32(dvVerIntegr[0]["Main"]) == 0))
                        {
                            isDBIntegr = true;
                        }

                        DataView dvVerGraph = Func.getSelectDb(connGraph, @"select dbVer, Main from PCNdb");
                        if ((Convert.ToInt32(dvVerGraph[0]["dbVer"]) >= 630) && (Convert.ToInt32(dvVerGraph[0]["Main"]) == 0))
                        {
                            isDBGraph = true;
                        }

                        DataView dvVerArchive = Func.getSelectDb(connArchiv, @"select dbVer, Main from PCNdb");
                        if ((Convert.ToInt32(dvVerArchive[0]["dbVer"]) >= 630) && (Convert.ToInt32(dvVerArchive[0]["Main"]) == 0))
                        {
                            isDBArchive = true;
                        }

                        if (isDBIntegr == true && isDBGraph != false && isDBArchive != false)
                        {
                            verDB = Convert.ToInt32(dvVerIntegr[0]["dbVer"]);
                            isDbL();
                            
                            Ini.WriteValue("connectionStrings", "connIntegr", connIntegr.ConnectionString, Application.StartupPath + @"\conf.ini");
                            Ini.WriteValue("connectionStrings", "connGraph", connGraph.ConnectionString, Application.StartupPath + @"\conf.ini");
                            Ini.WriteValue("connectionStrings", "connArchiv", connArchiv.ConnectionString, Application.StartupPath + @"\conf.ini");

                            fillObjects();
                        }
                        else
                        {
                            MessageBox.Show("Необходимо подключиться к базе АРМ Инженера не ниже версии 6.3.0", this.nameProgramms);
                            dirDB = "";
                            isDbL();
                        }
                    }
                    catch
                    {
                        MessageBox.Show("Не удалось подключиться к базе данных. Проверьте наличие баз по указанному пути.",
                                    nameProgramms, MessageBoxButtons.OK, MessageBoxIcon.Error);

                        connectDBDefault();
                        fillObjects();
                        isDbL();
                    }
                    // Func.getDirDB turns the Integrity DataSource into the folder text shown
                    // after the program name.
                    this.Text = nameProgramms + "    " + Func.getDirDB(connIntegr.DataSource);
                }

            }
            else
            {
                // Without conf.ini the bundled folder is used directly; a passing check there
                // writes the three strings to conf.ini for later starts.
                connectDBDefault();
                fillObjects();
                isDbL();
                if (connIntegr != null)
                {
                    this.Text = nameProgramms + "    " + Func.getDirDB(connIntegr.DataSource);
                }
            }

            // The second tab control and the configuration menu start hidden or disabled whatever
            // the database state.
            vTabControl2.Visible = false;
            конфигурацияToolStripMenuItem.Enabled = false;

            metaData = new byte[2];

            vLabelInfoKey.Text = "";

            queue = new Queue();

            dataSettings = new byte[3632];

            // The marker bytes are built from a fixed string once, so later code can compare
            // against them without encoding again.
            arrSign = asciiEncoding.GetBytes("GP35812");

            // DropDownList limits cb to its items; both editors join the form's own Controls
            // collection, not a grid's.
            cb.DropDownStyle = ComboBoxStyle.DropDownList;
            cb.MaxDropDownItems = 5;
            cb.SelectedValueChanged += new EventHandler(cb_SelectedValueChanged);
            cb.TextChanged += new EventHandler(cb_TextChanged);
            tb.TextChanged += new EventHandler(tb_TextChanged);
            tb.KeyDown += new KeyEventHandler(tb_KeyDown);
            tb.VisibleChanged += new EventHandler(tb_VisibleChanged);
            this.Controls.Add(cb);
            this.Controls.Add(tb);

            //инициализация
            if (connIntegr == null || verDB == 0)
            {
                if (vTabControl2.Visible == true)
                {
                    vTabControl2.Visible = false;
                }

                if (toolStrip2.Enabled == true)
                {
                    toolStrip2.Enabled = false;

                    this.записатьВПриборToolStripMenuItem.Enabled = false;
                    this.записатьВПриборToolStripMenuItem1.Enabled = false;
                    this.загрузитьИзАрхиваToolStripMenuItem.Enabled = false;
                    this.сохранитьВАрхивToolStripMenuItem.Enabled = false;
                    this.печатьКарточкиToolStripMenuItem.Enabled = false;
                }
            }
            // Must exist before WriteDevice is built on the next lines, because WriteDevice
            // receives it in its constructor.
            conn = new OleDbConnection(Func.GetConnectionString(Application.StartupPath + @"\DB\NBase.sar"));
            LoadImageList();
            createRegistryKey();
            // WriteDevice receives this form and the NBase connection.
            wd = new WriteDevice(this, conn); // конструктор класса - запись в прибор
            this.ResizeControls();
            // timer1 starts only after the buffers, editors and WriteDevice exist.
            timer1.Start();
        }

        //подключение к базам данных по умолчанию (папка DB рядом с программой)
        private void connectDBDefault()
        {
            try
            {
                // isDbL recognises local mode by comparing against this same folder plus
                // Integrity.sar, so both paths must stay in step.
                dirDB = Application.StartupPath + @"\DB";
                // Connections left by a failed choice are closed before the bundled set replaces
                // them.
                if (connIntegr != null) connIntegr.Close();
                if (connGraph != null) connGraph.Close();
                if (connArchiv != null) connArchiv.Close();

                bool isDBIntegr = false;
                bool isDBGraph = false;
                bool isDBArchive = false;

                connIntegr = new OleDbConnection(Func.GetConnectionString(dirDB + @"\Integrity.sar"));
                connGraph = new OleDbConnection(Func.GetConnectionString(dirDB + @"\Graphical.sar"));
                connArchiv = new OleDbConnection(Func.GetConnectionString(dirDB + @"\Archive.sar"));

                connIntegr.Open();
                connGraph.Open();
                connArchiv.Open();

                DataView dvVerIntegr = Func.getSelectDb(connIntegr, @"select dbVer, Main from PCNdb");
                if ((Convert.ToInt32(dvVerIntegr[0]["dbVer"]) >= 630) && (Convert.ToInt32(dvVerIntegr[0]["Main"]) == 0))
                {
                    isDBIntegr = true;
                }

                DataView dvVerGraph = Func.getSelectDb(connGraph, @"select dbVer, Main from PCNdb");
                if ((Convert.ToInt32(dvVerGraph[0]["dbVer"]) >= 630) && (Convert.ToInt32(dvVerGraph[0]["Main"]) == 0))
                {
                    isDBGraph = true;
                }

                DataView dvVerArchive = Func.getSelectDb(connArchiv, @"select dbVer, Main from PCNdb");
                if ((Convert.ToInt32(dvVerArchive[0]["dbVer"]) >= 630) && (Convert.ToInt32(dvVerArchive[0]["Main"]) == 0))
                {
                    isDBArchive = true;
                }

                // Unlike the constructor paths, a failed check here resets verDB to 0 and clears
                // dirDB, so verDB 0 reliably means no usable database after this call.
                if (isDBIntegr == true && isDBGraph != false && isDBArchive != false)
                {
                    verDB = Convert.ToInt32(dvVerIntegr[0]["dbVer"]);
                    isDbL();

                    Ini.WriteValue("connectionStrings", "connIntegr", connIntegr.ConnectionString, Application.StartupPath + @"\conf.ini");
                    Ini.WriteValue("connectionStrings", "connGraph", connGraph.ConnectionString, Application.StartupPath + @"\conf.ini");
                    Ini.WriteValue("connectionStrings", "connArchiv", connArchiv.ConnectionString, Application.StartupPath + @"\conf.ini");
                }
                else
                {
                    MessageBox.Show("Не удалось подключиться к базе данных. Проверьте наличие баз по указанному пути.",
                                nameProgramms, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    dirDB = "";
                    verDB = 0;
                    isDbL();
                }
            }
            catch
            {
                // Any exception, such as a missing .sar file or an empty PCNdb, takes the same
                // reset path; connIntegr keeps the connection created above or the earlier closed
                // one, and isDbL still reads its DataSource.
                MessageBox.Show("Не удалось подключиться к базе данных. Проверьте наличие баз по указанному пути.",
                            nameProgramms, MessageBoxButtons.OK, MessageBoxIcon.Error);
                dirDB = "";
                verDB = 0;
                isDbL();
            }
        }

        //определяем, подключена ли программа к базе Лавины или к локальной базе
        private void isDbL()
        {
            // Exact string match of the DataSource against StartupPath\DB\Integrity.sar, so a
            // differently written path to the same file counts as an external database.
            if (connIntegr.DataSource == Application.StartupPath + @"\DB\Integrity.sar")
            {
                isDBLavina = 0;
                // The device object gets the mode and version only if it already exists when isDbL
                // runs.
                if (pribor != null)
                {
                    pribor._isDBLavina = 0;
                    pribor._verDB = verDB;
                }

                labl1.Visible = false;
                labl2.Visible = false;

                // In local mode row 9 of the general parameters grid is hidden; in external mode
                // rows 9 and 10 are shown, each behind a count check.
                if (DGVGenParamm.RowsHierarchy.Items.Count >= 9)
                {
                    DGVGenParamm.RowsHierarchy.Items[9].Hidden = true;
                }
            }
            else
            {
                isDBLavina = 1;
                if (pribor != null)
                {
                    pribor._isDBLavina = 1;
                    pribor._verDB = verDB;
                }

                // The two labels are shown only in external mode and hidden in local mode.
                labl1.Visible = true;
                labl2.Visible = true;

                if (DGVGenParamm.RowsHierarchy.Items.Count >= 9)
                {
                    DGVGenParamm.RowsHierarchy.Items[9].Hidden = false;
                }
                if (DGVGenParamm.RowsHierarchy.Items.Count >= 10)
                {
                    DGVGenParamm.RowsHierarchy.Items[10].Hidden = false;
                }
            }
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            // The VIBlend license content is assigned at load, after the constructor's
            // InitializeComponent has already created the VIBlend controls.
            VIBlend.Utilities.Licensing.LicenseContent = licenseKey;

        }
        private void Form1_Resize(object sender, EventArgs e)
        {
            // Resizing goes through the same ResizeControls call that ends the constructor.
            this.ResizeControls();
        }

        private void timerInterface_Tick(object sender, EventArgs e)
        {
            // Only twoPartition starts the blink; any other warningKey leaves the tick idle while
            // the timer keeps running.
            if (warningKey == "twoPartition")
            {
                string mess = "Нельзя назначить одну и ту же зону двум разным разделам! ";
                Color cWarn;
                // The colour is picked from the count before it is incremented: 0 gives red, 1
                // black, 2 red, and so on.
                if (counterWarningKey % 2 == 0)
                {
                    cWarn = Color.Red;
                }
                else
                {
                    cWarn = Color.Black;
                }
                counterWarningKey++;

                // Trace: ticks 1 to 11 alternate red and black, with the message shown on odd
                // counts; on tick 12 the count is 11, so black is picked, then replaced by white,
                // the state is reset and the timer stops.
                if (counterWarningKey == 12)
                {
                    cWarn = Color.White;
                    warningKey = "";
                    counterWarningKey = 0;
                    vLabelInfoKey.Text = mess;

                    // Each time the blink ends the grid's CellMouseDown handler is attached again,
                    // and every attachment adds one more subscription.
                    DGVPartition.CellMouseDown += new vDataGridView.CellMouseEventHandler(DGVPartition_CellMouseDown);

                    timerInterface.Stop();
                }
                // Runs after the reset, so on the last tick the cell at partitionKey is painted
                // white.
                fillCellPartitionWarning(partitionKey.X, partitionKey.Y, cWarn);

                // After the reset the count is 0, so the final tick leaves the label empty even
                // though it was just set to the message.
                if (counterWarningKey % 2 == 0)
                {
                    vLabelInfoKey.Text = "";
                }
                else
                {
                    vLabelInfoKey.Text = mess;
                }


            }
        }

        private void timerFindKomm_Tick(object sender, EventArgs e)
        {
        }
    }
}
