/*
 * Lets the user pick a stored instrument configuration from the ПРИБОР table and passes the choice
 * back through the shared Granit object. The owner sets _countZone, _typeRRPribor and _pribor
 * first, because assigning _connIntegr or _isRead runs LoadArchiv at once, and LoadArchiv queries
 * with whatever filter values are current at that moment. Each list item keeps its row's
 * КОД_ПРИБОРА in Tag. Every selection change copies that key into pribor._idPribor, so once the
 * dialog closes the caller reads the id from the Granit object and the name from _nameConf.
 */
using System;
using System.Data.OleDb;
using System.Drawing.Drawing2D;
using System.IO.Ports;
using System.Windows.Forms;
using ServerPort;
using System.Data;
using SettingPribors.Objects;
using VIBlend.Utilities;
using VIBlend.WinForms.Controls;
using VIBlend.WinForms.DataGridView;

namespace SettingPribors
{
    public partial class FormArchiv : Form
    {
        private Granit pribor;
        private OleDbConnection connIntegr;
        private OleDbConnection connGraph;
        private DataView dv;
        private int countZone = 0;
        private int idPriborDB = -1;
        private int idPriborDBPribor = -1;
        private int identif;
        private Form1 frm;
        private byte[] dataSettings;
        private bool isRead = true;
        private bool typeRRPribor;
        public DataView _dv
        {
            get { return dv; }
            set { dv = value; }
        }
        public byte[] _dataSettings
        {
            get { return dataSettings; }
            set { dataSettings = value; }
        }
        public OleDbConnection _connIntegr
        {
            set
            {
                // Assigning the connection reloads the list immediately, so countZone and
                // typeRRPribor must already hold their final values.
                connIntegr = value;
                LoadArchiv(); // заполняем список конфигураций
            }
        }
        public OleDbConnection _connGraph
        {
            set
            {
                connGraph = value;
            }
        }
        public Granit _pribor
        {
            get { return pribor; }
            set { pribor = value; }
        }
        public int _countZone
        {
            set { countZone = value; }
        }
        public bool _typeRRPribor
        {
            set { typeRRPribor = value;
            }
        }
        public bool _isRead
        {
            set
            {
                isRead = value;
                // With false the form becomes a view-only list with both buttons hidden. The list
                // is reloaded in both branches.
                if (!isRead)
                {
                    btCancel.Visible = false;
                    btOK.Visible = false;
                    LoadArchiv(); // заполняем список конфигураций
                }
                else
                {
                    LoadArchiv(); // заполняем список конфигураций
                    btCancel.Visible = true;
                    btOK.Visible = true;
                }
            }
        }
        public int _idPriborDB
        {
            get { return idPriborDB; }
            set { idPriborDB = value;
            idPriborDBPribor = idPriborDB;
            }
        }
        public string _nameConf
        {
            // Throws when nothing is selected, so read it only while the list has a selection, for
            // example after OK.
            get { return LBArchive.SelectedItems[0].Text; }
        }
        public FormArchiv(Form1 frm)
        {
            this.frm = frm;
            InitializeComponent();
            enabledControls();
        }
        private void LoadArchiv()
        {
            LBArchive.Items.Clear();
            string zones = "";
            // Turns the zone count into a КОД_ТП condition ending in "and". For example, countZone
            // 8 gives "where КОД_ТП = 26 and РЕЖИМ = …". Only 3, 5, 8 and 12 add the condition;
            // any other count leaves the query filtered by mode and the УДАЛЕН flag alone.
            switch (countZone)
            {
                case 3:
                    zones = " КОД_ТП = 24 and";
                    break;
                case 5:
                    zones = " КОД_ТП = 25 and";
                    break;
                case 8:
                    zones = " КОД_ТП = 26 and";
                    break;
                case 12:
                    zones = " КОД_ТП = 27 and";
                    break;
            }
            // getSelectDb returns an empty view on an OleDbException, so a failed query shows an
            // empty list rather than an error.
            dv = Func.getSelectDb(connIntegr, "select КОД_ПРИБОРА, ХАРАКТЕРИСТИКА from ПРИБОР where "+zones+" РЕЖИМ = "+(typeRRPribor==true?"1":"0")+" and УДАЛЕН = false");
            ListViewItem lvi;
            foreach (DataRowView drv in dv)
            {
                lvi = new ListViewItem();
                lvi.Text = drv["ХАРАКТЕРИСТИКА"].ToString();
                lvi.Tag = Convert.ToInt32(drv["КОД_ПРИБОРА"]);
                LBArchive.Items.Add(lvi);
                // Selects the first row as soon as one exists, and later rows leave that selection
                // alone. The selection handler writes to pribor, so _pribor should be assigned
                // before any load.
                if ((LBArchive.SelectedItems.Count == 0) && (LBArchive.Items.Count != 0))
                {
                    LBArchive.Items[0].Selected = true;
                }
            }
            enabledControls();
            // With no rows OK is disabled, so the dialog can only be cancelled.
            if (LBArchive.Items.Count == 0)
            {
                btOK.Enabled = false;
            }
        }
        private void saveConfig()
        {
            InputText frm = new InputText();
            frm._HeaderText = "Имя конфигурации";
            LoadArchiv(); // заполняем список конфигураций
        }

        private void btDeleteKonf_Click(object sender, EventArgs e)
        {
        }
        private void enabledControls()
        {
            int countKonfIntegrInList = LBArchive.Items.Count;
        }

        private void LBArchive_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (LBArchive.SelectedItems.Count > 0)
            {
                // Maps the selected item back into Items to read the key stored in its Tag. The
                // else branch stores -1 to mean that nothing is chosen.
                pribor._idPribor = Convert.ToInt32(LBArchive.Items[LBArchive.SelectedItems[0].Index].Tag);
            }
            else { pribor._idPribor = -1; }
        }

        private void btCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void btOK_Click(object sender, EventArgs e)
        {
            // The button's DialogResult (OK here, Cancel on btCancel) is what ShowDialog returns;
            // Close only ends the dialog.
            Close();
        }        
    }
}
