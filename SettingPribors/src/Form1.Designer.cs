namespace SettingPribors
{
    partial class Form1
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.файлToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.записатьВПриборToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.загрузитьИзАрхиваToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.записатьВПриборToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.сохранитьВАрхивToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.печатьКарточкиToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ExportToFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmSelectDB = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.ExitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.сервисToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.WriteSoftToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.конфигурацияToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.основныеНастройкиToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.шлейфыToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ключиToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.радиоустройстваToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.коммуникаторToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.состоянияToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.помощToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.проверкаОбновленийToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.AboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip2 = new System.Windows.Forms.ToolStrip();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButton4 = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButton6 = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButton2 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton7 = new System.Windows.Forms.ToolStripButton();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripButton8 = new System.Windows.Forms.ToolStripButton();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.infoCom = new System.Windows.Forms.ToolStripStatusLabel();
            this.infoHW = new System.Windows.Forms.ToolStripStatusLabel();
            this.infoFW = new System.Windows.Forms.ToolStripStatusLabel();
            this.infoIdentif = new System.Windows.Forms.ToolStripStatusLabel();
            this.infoRR = new System.Windows.Forms.ToolStripStatusLabel();
            this.infoKomm1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.infoKomm2 = new System.Windows.Forms.ToolStripStatusLabel();
            this.infoProgressBar = new VIBlend.WinForms.Controls.vProgressBar();
            this.labelInfo = new VIBlend.WinForms.Controls.vLabel();
            this.labNummPribor = new VIBlend.WinForms.Controls.vLabel();
            this.labl1 = new VIBlend.WinForms.Controls.vLabel();
            this.labl2 = new VIBlend.WinForms.Controls.vLabel();
            this.btUpdate = new VIBlend.WinForms.Controls.vButton();
            this.vTabControl2 = new VIBlend.WinForms.Controls.vTabControl();
            this.vTabPage8 = new VIBlend.WinForms.Controls.vTabPage();
            this.DGVGenParamm = new VIBlend.WinForms.DataGridView.vDataGridView();
            this.vTabPage9 = new VIBlend.WinForms.Controls.vTabPage();
            this.DGVSHParamm = new VIBlend.WinForms.DataGridView.vDataGridView();
            this.vTabPage10 = new VIBlend.WinForms.Controls.vTabPage();
            this.vLabelInfoKey = new VIBlend.WinForms.Controls.vLabel();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.DGVPartition = new VIBlend.WinForms.DataGridView.vDataGridView();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.sCKey = new System.Windows.Forms.SplitContainer();
            this.btAddKey = new VIBlend.WinForms.Controls.vButton();
            this.btAddKeyRR = new VIBlend.WinForms.Controls.vButton();
            this.btFindKey = new VIBlend.WinForms.Controls.vButton();
            this.btDelKey = new VIBlend.WinForms.Controls.vButton();
            this.DGVKey = new VIBlend.WinForms.DataGridView.vDataGridView();
            this.vTabPage1 = new VIBlend.WinForms.Controls.vTabPage();
            this.vGroupBox1 = new VIBlend.WinForms.Controls.vGroupBox();
            this.vLabel1 = new VIBlend.WinForms.Controls.vLabel();
            this.cbP = new VIBlend.WinForms.Controls.vComboBox();
            this.vLabel2 = new VIBlend.WinForms.Controls.vLabel();
            this.cbZ = new VIBlend.WinForms.Controls.vComboBox();
            this.vButton1 = new VIBlend.WinForms.Controls.vButton();
            this.vGroupBox2 = new VIBlend.WinForms.Controls.vGroupBox();
            this.vBtAddDeviceZone1 = new VIBlend.WinForms.Controls.vButton();
            this.vBtDelDeviceZone1 = new VIBlend.WinForms.Controls.vButton();
            this.vGroupBox3 = new VIBlend.WinForms.Controls.vGroupBox();
            this.DGVDeviceZone = new VIBlend.WinForms.DataGridView.vDataGridView();
            this.vTabPage11 = new VIBlend.WinForms.Controls.vTabPage();
            this.panel1 = new System.Windows.Forms.Panel();
            this.DGVKomm = new VIBlend.WinForms.DataGridView.vDataGridView();
            this.DGVBalans = new VIBlend.WinForms.DataGridView.vDataGridView();
            this.DGVTemperature = new VIBlend.WinForms.DataGridView.vDataGridView();
            this.vPanel2 = new VIBlend.WinForms.Controls.vPanel();
            this.btAddUsers = new VIBlend.WinForms.Controls.vButton();
            this.btDelUsers = new VIBlend.WinForms.Controls.vButton();
            this.DGVUsers = new VIBlend.WinForms.DataGridView.vDataGridView();
            this.vTabPage12 = new VIBlend.WinForms.Controls.vTabPage();
            this.splitContainer3 = new System.Windows.Forms.SplitContainer();
            this.splitContainer4 = new System.Windows.Forms.SplitContainer();
            this.panel5 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.DGVStateGenParamm = new VIBlend.WinForms.DataGridView.vDataGridView();
            this.vLabel3 = new VIBlend.WinForms.Controls.vLabel();
            this.panel6 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.DGVStateLine = new VIBlend.WinForms.DataGridView.vDataGridView();
            this.vLabel4 = new VIBlend.WinForms.Controls.vLabel();
            this.splitContainer5 = new System.Windows.Forms.SplitContainer();
            this.panel7 = new System.Windows.Forms.Panel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.dgvStateKommGSM = new VIBlend.WinForms.DataGridView.vDataGridView();
            this.vLabel5 = new VIBlend.WinForms.Controls.vLabel();
            this.splitContainer6 = new System.Windows.Forms.SplitContainer();
            this.panel8 = new System.Windows.Forms.Panel();
            this.DGVStateDeviceRR = new VIBlend.WinForms.DataGridView.vDataGridView();
            this.vLabel6 = new VIBlend.WinForms.Controls.vLabel();
            this.panel9 = new System.Windows.Forms.Panel();
            this.dgvVersSoftDevice = new VIBlend.WinForms.DataGridView.vDataGridView();
            this.label3 = new System.Windows.Forms.Label();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.timerInterface = new System.Windows.Forms.Timer(this.components);
            this.timerFindKomm = new System.Windows.Forms.Timer(this.components);
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.imgListIconHS = new System.Windows.Forms.ImageList(this.components);
            this.ilTemp = new System.Windows.Forms.ImageList(this.components);
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.vToolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.vStripsRenderer1 = new VIBlend.WinForms.Controls.vStripsRenderer();
            this.SuspendLayout();
            this.ClientSize = new System.Drawing.Size(1024, 700);
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.файлToolStripMenuItem,
            this.сервисToolStripMenuItem,
            this.конфигурацияToolStripMenuItem,
            this.помощToolStripMenuItem});
            this.menuStrip1.Name = "menuStrip1";
            // 
            // файлToolStripMenuItem
            // 
            this.файлToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.записатьВПриборToolStripMenuItem,
            this.загрузитьИзАрхиваToolStripMenuItem,
            this.toolStripMenuItem1,
            this.записатьВПриборToolStripMenuItem1,
            this.сохранитьВАрхивToolStripMenuItem,
            this.toolStripMenuItem2,
            this.печатьКарточкиToolStripMenuItem,
            this.ExportToFileToolStripMenuItem,
            this.tsmSelectDB,
            this.toolStripMenuItem3,
            this.ExitToolStripMenuItem});
            this.файлToolStripMenuItem.Text = "Файл";
            this.записатьВПриборToolStripMenuItem.Text = "Считать из прибора";
            this.записатьВПриборToolStripMenuItem.Click += new System.EventHandler(this.toolStripButton1_Click);
            this.загрузитьИзАрхиваToolStripMenuItem.Text = "Загрузить из архива";
            this.загрузитьИзАрхиваToolStripMenuItem.Click += new System.EventHandler(this.toolStripButton2_Click);
            this.записатьВПриборToolStripMenuItem1.Text = "Записать в прибор";
            this.записатьВПриборToolStripMenuItem1.Click += new System.EventHandler(this.toolStripButton4_Click);
            this.сохранитьВАрхивToolStripMenuItem.Text = "Сохранить в архив";
            this.сохранитьВАрхивToolStripMenuItem.Click += new System.EventHandler(this.toolStripButton7_Click);
            this.печатьКарточкиToolStripMenuItem.Text = "Печать карточки";
            this.печатьКарточкиToolStripMenuItem.Click += new System.EventHandler(this.vBtPrint_Click);
            this.ExportToFileToolStripMenuItem.Text = "Экспорт в файл";
            this.ExportToFileToolStripMenuItem.Click += new System.EventHandler(this.ExportToFileToolStripMenuItem_Click);
            this.tsmSelectDB.Text = "Выбрать базу данных";
            this.tsmSelectDB.Click += new System.EventHandler(this.tsmSelectDB_Click);
            this.ExitToolStripMenuItem.Text = "Выход";
            this.ExitToolStripMenuItem.Click += new System.EventHandler(this.ExitToolStripMenuItem_Click);
            // 
            // сервисToolStripMenuItem
            // 
            this.сервисToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.WriteSoftToolStripMenuItem});
            this.сервисToolStripMenuItem.Text = "Сервис";
            this.WriteSoftToolStripMenuItem.Text = "Обновление прошивки прибора";
            this.WriteSoftToolStripMenuItem.Click += new System.EventHandler(this.WriteSoftToolStripMenuItem_Click);
            // 
            // конфигурацияToolStripMenuItem
            // 
            this.конфигурацияToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.основныеНастройкиToolStripMenuItem,
            this.шлейфыToolStripMenuItem,
            this.ключиToolStripMenuItem,
            this.радиоустройстваToolStripMenuItem,
            this.коммуникаторToolStripMenuItem,
            this.состоянияToolStripMenuItem});
            this.конфигурацияToolStripMenuItem.Text = "Конфигурация";
            this.основныеНастройкиToolStripMenuItem.Text = "Основные настройки";
            this.основныеНастройкиToolStripMenuItem.Click += new System.EventHandler(this.основныеНастройкиToolStripMenuItem_Click);
            this.шлейфыToolStripMenuItem.Text = "Шлейфы";
            this.шлейфыToolStripMenuItem.Click += new System.EventHandler(this.шлейфыToolStripMenuItem_Click);
            this.ключиToolStripMenuItem.Text = "Ключи";
            this.ключиToolStripMenuItem.Click += new System.EventHandler(this.ключиToolStripMenuItem_Click);
            this.радиоустройстваToolStripMenuItem.Text = "Радиоустройства";
            this.радиоустройстваToolStripMenuItem.Click += new System.EventHandler(this.радиоустройстваToolStripMenuItem_Click);
            this.коммуникаторToolStripMenuItem.Text = "Коммуникатор";
            this.коммуникаторToolStripMenuItem.Click += new System.EventHandler(this.коммуникаторToolStripMenuItem_Click);
            this.состоянияToolStripMenuItem.Text = "Состояния";
            this.состоянияToolStripMenuItem.Click += new System.EventHandler(this.состоянияToolStripMenuItem_Click);
            // 
            // помощToolStripMenuItem
            // 
            this.помощToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.проверкаОбновленийToolStripMenuItem,
            this.AboutToolStripMenuItem});
            this.помощToolStripMenuItem.Text = "Помощь";
            this.проверкаОбновленийToolStripMenuItem.Text = "Проверка обновлений";
            this.проверкаОбновленийToolStripMenuItem.Click += new System.EventHandler(this.UpdateSoftToolStripMenuItem_Click);
            this.AboutToolStripMenuItem.Text = "О программе";
            this.AboutToolStripMenuItem.Click += new System.EventHandler(this.AboutToolStripMenuItem_Click);
            // 
            // toolStrip2
            // 
            this.toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButton1,
            this.toolStripSeparator1,
            this.toolStripButton4,
            this.toolStripSeparator2,
            this.toolStripButton6,
            this.toolStripSeparator3,
            this.toolStripButton2,
            this.toolStripButton7});
            this.toolStrip2.Name = "toolStrip2";
            this.toolStrip2.Renderer = this.vStripsRenderer1;
            this.toolStripButton1.Text = "Считать";
            this.toolStripButton1.ToolTipText = "Считать настройки из прибора";
            this.toolStripButton1.Click += new System.EventHandler(this.toolStripButton1_Click);
            this.toolStripButton4.Text = "Записать";
            this.toolStripButton4.ToolTipText = "Записать настройки в прибор";
            this.toolStripButton4.Click += new System.EventHandler(this.toolStripButton4_Click);
            this.toolStripButton6.Text = "Печать";
            this.toolStripButton6.ToolTipText = "Печать карточки";
            this.toolStripButton6.Click += new System.EventHandler(this.vBtPrint_Click);
            this.toolStripButton2.Text = "Загрузить из архива";
            this.toolStripButton2.Click += new System.EventHandler(this.toolStripButton2_Click);
            this.toolStripButton7.Text = "Сохранить в архив";
            this.toolStripButton7.Click += new System.EventHandler(this.toolStripButton7_Click);
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButton8});
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Renderer = this.vStripsRenderer1;
            this.toolStripButton8.Text = "Навигация";
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.infoCom,
            this.infoHW,
            this.infoFW,
            this.infoIdentif,
            this.infoRR,
            this.infoKomm1,
            this.infoKomm2});
            this.statusStrip1.Name = "statusStrip1";
            this.infoCom.Text = "Поиск прибора...";
            this.infoHW.Text = "Версия прибора - ---";
            this.infoFW.Text = "Версия прошивки - ---";
            this.infoIdentif.Text = "Заводской номер - ---";
            this.infoRR.Text = "Радиорасширитель - ---";
            this.infoKomm1.Text = "GSM коммуникатор - ---";
            // 
            // infoProgressBar, labelInfo, labNummPribor, labl1, labl2, btUpdate
            // 
            this.infoProgressBar.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.infoProgressBar.Location = new System.Drawing.Point(820, 27);
            this.infoProgressBar.Size = new System.Drawing.Size(200, 20);
            this.infoProgressBar.Visible = false;
            this.labelInfo.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.labelInfo.Location = new System.Drawing.Point(580, 30);
            this.labelInfo.Size = new System.Drawing.Size(230, 16);
            this.labelInfo.Text = "";
            this.labNummPribor.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.labNummPribor.Location = new System.Drawing.Point(480, 54);
            this.labNummPribor.Size = new System.Drawing.Size(330, 16);
            this.labNummPribor.Text = "";
            this.labl1.Location = new System.Drawing.Point(150, 54);
            this.labl1.Size = new System.Drawing.Size(45, 16);
            this.labl1.Text = "База:";
            this.labl2.Location = new System.Drawing.Point(195, 54);
            this.labl2.Size = new System.Drawing.Size(120, 16);
            this.labl2.Text = "АРМ Инженера";
            this.btUpdate.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btUpdate.Location = new System.Drawing.Point(850, 51);
            this.btUpdate.Size = new System.Drawing.Size(150, 22);
            this.btUpdate.Text = "Обновить состояния";
            this.btUpdate.Visible = false;
            this.btUpdate.Click += new System.EventHandler(this.btUpdateStateGen_Click);
            // 
            // vTabControl2
            // 
            this.vTabControl2.Size = new System.Drawing.Size(1024, 600);
            this.vTabControl2.Controls.Add(this.vTabPage8);
            this.vTabControl2.Controls.Add(this.vTabPage9);
            this.vTabControl2.Controls.Add(this.vTabPage10);
            this.vTabControl2.Controls.Add(this.vTabPage1);
            this.vTabControl2.Controls.Add(this.vTabPage11);
            this.vTabControl2.Controls.Add(this.vTabPage12);
            this.vTabControl2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vTabControl2.Name = "vTabControl2";
            this.vTabControl2.SelectedIndexChanged += new System.EventHandler(this.vTabControl2_SelectedIndexChanged);
            this.vTabControl2.VisibleChanged += new System.EventHandler(this.vTabControl2_VisibleChanged);
            // 
            // vTabPage8 - основные настройки
            // 
            this.vTabPage8.Controls.Add(this.DGVGenParamm);
            this.vTabPage8.Text = "Основные настройки";
            this.vTabPage8.Size = new System.Drawing.Size(1016, 574);
            this.DGVGenParamm.Dock = System.Windows.Forms.DockStyle.Fill;
            this.DGVGenParamm.Name = "DGVGenParamm";
            this.DGVGenParamm.CellMouseDown += new VIBlend.WinForms.DataGridView.vDataGridView.CellMouseEventHandler(this.DGVGenParamm_CellMouseDown);
            this.DGVGenParamm.Resize += new System.EventHandler(this.DGVGenParamm_Resize);
            // 
            // vTabPage9 - шлейфы
            // 
            this.vTabPage9.Controls.Add(this.DGVSHParamm);
            this.vTabPage9.Text = "Шлейфы";
            this.vTabPage9.Size = new System.Drawing.Size(1016, 574);
            this.DGVSHParamm.Dock = System.Windows.Forms.DockStyle.Fill;
            this.DGVSHParamm.ImageList = this.imgListIconHS;
            this.DGVSHParamm.Name = "DGVSHParamm";
            this.DGVSHParamm.CellMouseDown += new VIBlend.WinForms.DataGridView.vDataGridView.CellMouseEventHandler(this.DGVSHParamm_CellMouseDown);
            this.DGVSHParamm.Resize += new System.EventHandler(this.DGVSHParamm_Resize);
            // 
            // vTabPage10 - ключи и разделы
            // 
            this.vTabPage10.Controls.Add(this.splitContainer1);
            this.vTabPage10.Controls.Add(this.vLabelInfoKey);
            this.vTabPage10.Text = "Ключи";
            this.vTabPage10.Size = new System.Drawing.Size(1016, 574);
            this.vLabelInfoKey.Dock = System.Windows.Forms.DockStyle.Top;
            this.vLabelInfoKey.Height = 20;
            this.vLabelInfoKey.ForeColor = System.Drawing.Color.Red;
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainer1.Panel1.Controls.Add(this.splitContainer2);
            this.splitContainer1.Panel2.Controls.Add(this.sCKey);
            this.splitContainer1.SplitterDistance = 220;
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.Panel1.Controls.Add(this.DGVPartition);
            this.splitContainer2.Panel2.Controls.Add(this.label2);
            this.splitContainer2.Panel2.Controls.Add(this.label1);
            this.DGVPartition.Dock = System.Windows.Forms.DockStyle.Fill;
            this.DGVPartition.Name = "DGVPartition";
            this.DGVPartition.CellMouseDown += new VIBlend.WinForms.DataGridView.vDataGridView.CellMouseEventHandler(this.DGVPartition_CellMouseDown);
            this.DGVPartition.Resize += new System.EventHandler(this.DGVPartition_Resize);
            this.label1.Dock = System.Windows.Forms.DockStyle.Top;
            this.label1.Height = 40;
            this.label1.Text = "Щелчок по ячейке назначает зону разделу или снимает ее с раздела.";
            this.label2.Dock = System.Windows.Forms.DockStyle.Top;
            this.label2.Height = 40;
            this.label2.Text = "Новый ключ получает выбранный раздел.";
            this.sCKey.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sCKey.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.sCKey.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.sCKey.SplitterDistance = 34;
            this.sCKey.Panel1.Controls.Add(this.btAddKey);
            this.sCKey.Panel1.Controls.Add(this.btAddKeyRR);
            this.sCKey.Panel1.Controls.Add(this.btFindKey);
            this.sCKey.Panel1.Controls.Add(this.btDelKey);
            this.sCKey.Panel2.Controls.Add(this.DGVKey);
            this.btAddKey.Location = new System.Drawing.Point(5, 5);
            this.btAddKey.Size = new System.Drawing.Size(150, 24);
            this.btAddKey.Text = "Добавить ключ";
            this.btAddKey.Click += new System.EventHandler(this.btAddKey_Click);
            this.btAddKeyRR.Location = new System.Drawing.Point(160, 5);
            this.btAddKeyRR.Size = new System.Drawing.Size(150, 24);
            this.btAddKeyRR.Text = "Добавить брелок";
            this.btAddKeyRR.Click += new System.EventHandler(this.btAddKeyRR_Click);
            this.btFindKey.Location = new System.Drawing.Point(315, 5);
            this.btFindKey.Size = new System.Drawing.Size(150, 24);
            this.btFindKey.Text = "Найти ключ";
            this.btFindKey.Click += new System.EventHandler(this.btFindKey_Click);
            this.btDelKey.Location = new System.Drawing.Point(470, 5);
            this.btDelKey.Size = new System.Drawing.Size(150, 24);
            this.btDelKey.Text = "Удалить ключ";
            this.btDelKey.Click += new System.EventHandler(this.btDelKey_Click);
            this.DGVKey.Dock = System.Windows.Forms.DockStyle.Fill;
            this.DGVKey.Name = "DGVKey";
            this.DGVKey.CellMouseDown += new VIBlend.WinForms.DataGridView.vDataGridView.CellMouseEventHandler(this.DGVKey_CellMouseDown);
            this.DGVKey.Resize += new System.EventHandler(this.DGVKey_Resize);
            // 
            // vTabPage1 - радиоустройства
            // 
            this.vTabPage1.Controls.Add(this.vGroupBox3);
            this.vTabPage1.Controls.Add(this.vGroupBox2);
            this.vTabPage1.Controls.Add(this.vGroupBox1);
            this.vTabPage1.Text = "Радиоустройства";
            this.vTabPage1.Size = new System.Drawing.Size(1016, 574);
            this.vGroupBox1.Controls.Add(this.vLabel1);
            this.vGroupBox1.Controls.Add(this.cbP);
            this.vGroupBox1.Controls.Add(this.vLabel2);
            this.vGroupBox1.Controls.Add(this.cbZ);
            this.vGroupBox1.Controls.Add(this.vButton1);
            this.vGroupBox1.Location = new System.Drawing.Point(10, 10);
            this.vGroupBox1.Size = new System.Drawing.Size(260, 170);
            this.vGroupBox1.Text = "Настройки радиорасширителя";
            this.vLabel1.Location = new System.Drawing.Point(10, 25);
            this.vLabel1.Size = new System.Drawing.Size(240, 16);
            this.vLabel1.Text = "Период опроса устройств (P)";
            this.cbP.Location = new System.Drawing.Point(10, 45);
            this.cbP.Size = new System.Drawing.Size(240, 21);
            this.cbP.SelectedIndexChanged += new System.EventHandler(this.cbP_SelectedIndexChanged);
            this.vLabel2.Location = new System.Drawing.Point(10, 75);
            this.vLabel2.Size = new System.Drawing.Size(240, 16);
            this.vLabel2.Text = "Время контроля связи (Z)";
            this.cbZ.Location = new System.Drawing.Point(10, 95);
            this.cbZ.Size = new System.Drawing.Size(240, 21);
            this.vButton1.Location = new System.Drawing.Point(10, 130);
            this.vButton1.Size = new System.Drawing.Size(240, 26);
            this.vButton1.Text = "Записать настройки";
            this.vButton1.Click += new System.EventHandler(this.vButton1_Click);
            this.vGroupBox2.Controls.Add(this.vBtAddDeviceZone1);
            this.vGroupBox2.Controls.Add(this.vBtDelDeviceZone1);
            this.vGroupBox2.Location = new System.Drawing.Point(10, 190);
            this.vGroupBox2.Size = new System.Drawing.Size(260, 100);
            this.vGroupBox2.Text = "Устройства";
            this.vBtAddDeviceZone1.Location = new System.Drawing.Point(10, 25);
            this.vBtAddDeviceZone1.Size = new System.Drawing.Size(240, 26);
            this.vBtAddDeviceZone1.Text = "Добавить устройство";
            this.vBtAddDeviceZone1.Click += new System.EventHandler(this.vBtAddDeviceZone1_Click);
            this.vBtDelDeviceZone1.Location = new System.Drawing.Point(10, 60);
            this.vBtDelDeviceZone1.Size = new System.Drawing.Size(240, 26);
            this.vBtDelDeviceZone1.Text = "Удалить отмеченные";
            this.vBtDelDeviceZone1.Click += new System.EventHandler(this.vBtDelDeviceZone1_Click);
            this.vGroupBox3.Controls.Add(this.DGVDeviceZone);
            this.vGroupBox3.Location = new System.Drawing.Point(280, 10);
            this.vGroupBox3.Size = new System.Drawing.Size(700, 400);
            this.vGroupBox3.Text = "Зарегистрированные устройства";
            this.DGVDeviceZone.Dock = System.Windows.Forms.DockStyle.Fill;
            this.DGVDeviceZone.Name = "DGVDeviceZone";
            this.DGVDeviceZone.Resize += new System.EventHandler(this.DGVDeviceZone_Resize);
            // 
            // vTabPage11 - коммуникатор
            // 
            this.vTabPage11.Controls.Add(this.DGVUsers);
            this.vTabPage11.Controls.Add(this.vPanel2);
            this.vTabPage11.Controls.Add(this.panel1);
            this.vTabPage11.Text = "Коммуникатор";
            this.vTabPage11.Size = new System.Drawing.Size(1016, 574);
            this.panel1.Controls.Add(this.DGVKomm);
            this.panel1.Controls.Add(this.DGVBalans);
            this.panel1.Controls.Add(this.DGVTemperature);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Height = 250;
            this.DGVKomm.Name = "DGVKomm";
            this.DGVKomm.Size = new System.Drawing.Size(330, 250);
            this.DGVKomm.CellMouseDown += new VIBlend.WinForms.DataGridView.vDataGridView.CellMouseEventHandler(this.DGVKomm_CellMouseDown);
            this.DGVKomm.Resize += new System.EventHandler(this.DGVKomm_Resize);
            this.DGVBalans.Name = "DGVBalans";
            this.DGVBalans.Location = new System.Drawing.Point(335, 0);
            this.DGVBalans.Size = new System.Drawing.Size(330, 250);
            this.DGVBalans.CellMouseDown += new VIBlend.WinForms.DataGridView.vDataGridView.CellMouseEventHandler(this.DGVBalans_CellMouseDown);
            this.DGVBalans.Resize += new System.EventHandler(this.DGVBalans_Resize);
            this.DGVTemperature.Name = "DGVTemperature";
            this.DGVTemperature.Location = new System.Drawing.Point(670, 0);
            this.DGVTemperature.Size = new System.Drawing.Size(330, 250);
            this.DGVTemperature.CellMouseDown += new VIBlend.WinForms.DataGridView.vDataGridView.CellMouseEventHandler(this.DGVTemperature_CellMouseDown);
            this.DGVTemperature.Resize += new System.EventHandler(this.DGVTemperature_Resize);
            this.vPanel2.Controls.Add(this.btAddUsers);
            this.vPanel2.Controls.Add(this.btDelUsers);
            this.vPanel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.vPanel2.Height = 34;
            this.btAddUsers.Location = new System.Drawing.Point(5, 5);
            this.btAddUsers.Size = new System.Drawing.Size(170, 24);
            this.btAddUsers.Text = "Добавить пользователя";
            this.btAddUsers.Click += new System.EventHandler(this.btAddUsers_Click);
            this.btDelUsers.Location = new System.Drawing.Point(180, 5);
            this.btDelUsers.Size = new System.Drawing.Size(170, 24);
            this.btDelUsers.Text = "Удалить пользователя";
            this.btDelUsers.Click += new System.EventHandler(this.btDelUsers_Click);
            this.DGVUsers.Dock = System.Windows.Forms.DockStyle.Fill;
            this.DGVUsers.Name = "DGVUsers";
            this.DGVUsers.CellMouseDown += new VIBlend.WinForms.DataGridView.vDataGridView.CellMouseEventHandler(this.DGVUsers_CellMouseDown);
            this.DGVUsers.Resize += new System.EventHandler(this.DGVUsers_Resize);
            // 
            // vTabPage12 - состояния
            // 
            this.vTabPage12.Controls.Add(this.splitContainer3);
            this.vTabPage12.Text = "Состояния";
            this.vTabPage12.Size = new System.Drawing.Size(1016, 574);
            this.splitContainer3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer3.Panel1.Controls.Add(this.splitContainer4);
            this.splitContainer3.Panel2.Controls.Add(this.splitContainer5);
            this.splitContainer3.SplitterDistance = 500;
            this.splitContainer4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer4.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainer4.Panel1.Controls.Add(this.panel5);
            this.splitContainer4.Panel2.Controls.Add(this.panel6);
            this.splitContainer4.SplitterDistance = 300;
            this.panel5.Controls.Add(this.panel2);
            this.panel5.Controls.Add(this.vLabel3);
            this.panel5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vLabel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.vLabel3.Text = "Выходы, питание, корпус";
            this.panel2.Controls.Add(this.DGVStateGenParamm);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.DGVStateGenParamm.Dock = System.Windows.Forms.DockStyle.Fill;
            this.DGVStateGenParamm.Name = "DGVStateGenParamm";
            this.DGVStateGenParamm.Resize += new System.EventHandler(this.DGVStateGenParamm_Resize);
            this.panel6.Controls.Add(this.panel3);
            this.panel6.Controls.Add(this.vLabel4);
            this.panel6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vLabel4.Dock = System.Windows.Forms.DockStyle.Top;
            this.vLabel4.Text = "Состояние зон";
            this.panel3.Controls.Add(this.DGVStateLine);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.DGVStateLine.Dock = System.Windows.Forms.DockStyle.Fill;
            this.DGVStateLine.Name = "DGVStateLine";
            this.DGVStateLine.Resize += new System.EventHandler(this.DGVStateLine_Resize);
            this.splitContainer5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer5.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainer5.Panel1.Controls.Add(this.panel7);
            this.splitContainer5.Panel2.Controls.Add(this.splitContainer6);
            this.splitContainer5.SplitterDistance = 250;
            this.panel7.Controls.Add(this.panel4);
            this.panel7.Controls.Add(this.vLabel5);
            this.panel7.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vLabel5.Dock = System.Windows.Forms.DockStyle.Top;
            this.vLabel5.Text = "Коммуникатор";
            this.panel4.Controls.Add(this.dgvStateKommGSM);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvStateKommGSM.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvStateKommGSM.Name = "dgvStateKommGSM";
            this.dgvStateKommGSM.Resize += new System.EventHandler(this.dgvStateKommGSM_Resize);
            this.splitContainer6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer6.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainer6.Panel1.Controls.Add(this.panel8);
            this.splitContainer6.Panel2.Controls.Add(this.panel9);
            this.splitContainer6.SplitterDistance = 170;
            this.panel8.Controls.Add(this.DGVStateDeviceRR);
            this.panel8.Controls.Add(this.vLabel6);
            this.panel8.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vLabel6.Dock = System.Windows.Forms.DockStyle.Top;
            this.vLabel6.Text = "Радиоустройства";
            this.DGVStateDeviceRR.Dock = System.Windows.Forms.DockStyle.Fill;
            this.DGVStateDeviceRR.Name = "DGVStateDeviceRR";
            this.DGVStateDeviceRR.Resize += new System.EventHandler(this.DGVStateDeviceRR_Resize);
            this.panel9.Controls.Add(this.dgvVersSoftDevice);
            this.panel9.Controls.Add(this.label3);
            this.panel9.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label3.Dock = System.Windows.Forms.DockStyle.Top;
            this.label3.Text = "Версии прошивок радиоустройств";
            this.dgvVersSoftDevice.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvVersSoftDevice.Name = "dgvVersSoftDevice";
            // 
            // timers
            // 
            this.timer1.Interval = 500;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            this.timerInterface.Interval = 300;
            this.timerInterface.Tick += new System.EventHandler(this.timerInterface_Tick);
            this.timerFindKomm.Tick += new System.EventHandler(this.timerFindKomm_Tick);
            this.imgListIconHS.ImageSize = new System.Drawing.Size(32, 32);
            this.imgListIconHS.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.saveFileDialog1.Filter = "XML (*.xml)|*.xml";
            this.openFileDialog1.Filter = "XML (*.xml)|*.xml";
            // 
            // Form1
            // 
            this.Controls.Add(this.btUpdate);
            this.Controls.Add(this.labNummPribor);
            this.Controls.Add(this.labl2);
            this.Controls.Add(this.labl1);
            this.Controls.Add(this.labelInfo);
            this.Controls.Add(this.infoProgressBar);
            this.Controls.Add(this.vTabControl2);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.toolStrip2);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "Form1";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Load += new System.EventHandler(this.Form1_Load);
            this.Shown += new System.EventHandler(this.Form1_Shown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Form1_FormClosed);
            this.Resize += new System.EventHandler(this.Form1_Resize);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private VIBlend.WinForms.Controls.vButton vBtAddDeviceZone1;
        private VIBlend.WinForms.Controls.vButton vBtDelDeviceZone1;

        private System.Windows.Forms.ToolStripMenuItem сервисToolStripMenuItem;
        private VIBlend.WinForms.Controls.vTabControl vTabControl2;
        private System.Windows.Forms.ToolStrip toolStrip2;
        private System.Windows.Forms.ToolStripButton toolStripButton1;
        private System.Windows.Forms.ToolStripButton toolStripButton4;
        private System.Windows.Forms.ToolStripButton toolStripButton6;
        private System.Windows.Forms.ToolStripButton toolStripButton2;
        private System.Windows.Forms.ToolStripButton toolStripButton7;
        private System.Windows.Forms.ToolStripMenuItem записатьВПриборToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem загрузитьИзАрхиваToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem записатьВПриборToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem сохранитьВАрхивToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem печатьКарточкиToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem конфигурацияToolStripMenuItem;
        private VIBlend.WinForms.Controls.vProgressBar infoProgressBar;
        private VIBlend.WinForms.Controls.vLabel labelInfo;
        private System.Windows.Forms.ToolStripMenuItem tsmSelectDB;
        private System.Windows.Forms.ToolStripMenuItem ExportToFileToolStripMenuItem;
    }
}
