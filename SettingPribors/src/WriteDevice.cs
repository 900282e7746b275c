using System;
using System.Data.OleDb;
using System.Drawing;
using System.Windows.Forms;

namespace SettingPribors
{
    /// <summary>
    /// Запись радиоустройств в прибор: выбор типа устройства и зоны, "Старт" включает режим записи
    /// устройств, "Выход" выключает его. Ответы прибора приходят строками журнала (_text).
    /// Создается один раз в конструкторе Form1 и показывается ShowDialog.
    /// </summary>
    public partial class WriteDevice : Form
    {
        private Form1 frm;
        private int deviceIndex = -1;     // тип устройства, с которым нажат "Старт"
        private bool isStart = false;     // режим записи устройств включен
        private int address = -1;
        private Color colortext = Color.Black;
        private string dateTime = "";

        /// <summary>
        /// Добавляет строку в журнал: время (_dateTime), адрес устройства (_address) и текст цветом
        /// _colortext. После строки время, адрес и цвет сбрасываются.
        /// </summary>
        public string _text
        {
            set
            {
                rtbLog.SelectionStart = rtbLog.TextLength;
                rtbLog.SelectionLength = 0;
                rtbLog.SelectionColor = colortext;
                rtbLog.AppendText(dateTime + (address != -1 ? "Адрес " + address + ". " : "") + value + "\n");
                rtbLog.ScrollToCaret();
                address = -1;
                colortext = Color.Black;
                dateTime = "";
            }
        }

        public int _address
        {
            set { address = value; }
        }

        public Color _colortext
        {
            set { colortext = value; }
        }

        public string _dateTime
        {
            set { dateTime = value; }
        }

        /// <summary>
        /// Код типа записываемого устройства (КОД_ТИПА_ДАТЧИКА), -1 - запись не начата
        /// </summary>
        public int _deviceIndex
        {
            get { return deviceIndex; }
        }

        /// <summary>
        /// conn - база NBase, окну она не нужна: типы устройств и число зон берутся у Form1
        /// </summary>
        public WriteDevice(Form1 f, OleDbConnection conn)
        {
            frm = f;
            InitializeComponent();
        }

        // при каждом показе окна: заново заполнить списки и очистить журнал
        private void WriteDevice_VisibleChanged(object sender, EventArgs e)
        {
            if (!Visible)
                return;
            isStart = false;
            deviceIndex = -1;
            rtbLog.Clear();
            cbTypeDevice.Items.Clear();
            foreach (TypeDevice td in frm._arrTypeDevice)
            {
                cbTypeDevice.Items.Add(td);
            }
            if (cbTypeDevice.Items.Count != 0)
                cbTypeDevice.SelectedIndex = 0;
            cbZone.Items.Clear();
            for (int i = 1; i <= frm._countZone; i++)
            {
                cbZone.Items.Add("Зона " + i);
            }
            if (cbZone.Items.Count != 0)
                cbZone.SelectedIndex = 0;
        }

        private void btStart_Click(object sender, EventArgs e)
        {
            deviceIndex = cbTypeDevice.SelectedIndex != -1 ? ((TypeDevice)cbTypeDevice.SelectedItem)._typeDevice : -1;
            isStart = true;
            frm.fillQueueWriteEntityDeviceStart(deviceIndex, cbZone.SelectedIndex + 1);
        }

        private void btExit_Click(object sender, EventArgs e)
        {
            Close();
        }

        // "Выход" и закрытие окна выключают режим записи устройств
        private void WriteDevice_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (isStart)
            {
                isStart = false;
                frm.fillQueueWriteEntityDeviceFinish();
            }
        }
    }
}
