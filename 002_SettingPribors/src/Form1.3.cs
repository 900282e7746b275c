namespace SettingPribors
{
    using System.Collections;
    using System.Windows.Forms;
    using VIBlend.WinForms.DataGridView;
    using VIBlend.WinForms.Controls;

    public partial class Form1 : Form
    {
        private Granit pribor;
        private AddKey msBoxAddKey;
        private Queue queue;
        private byte[] dataSettings;
        private int countZone;
        private int deviceIndex;
        private bool isRRKomm;
        /// <summary>
        /// The index of the next page to print (0 to 3). It is reset to 0 after the last page.
        /// </summary>
        private int counterPrinting;
        private System.Threading.Thread tr;
        private bool f;
        private int percentLoadForLabel;
        private int countCMDforPercent;
        private VIBlend.WinForms.DataGridView.vDataGridView DGVGenParamm;
        private VIBlend.WinForms.DataGridView.vDataGridView DGVSHParamm;
        private VIBlend.WinForms.Controls.vLabel vLabelInfoKey;
        private VIBlend.WinForms.DataGridView.vDataGridView DGVKey;
        private vDataGridView DGVTemperature;
        private vDataGridView DGVBalans;
        private vDataGridView DGVKomm;
        private vDataGridView DGVUsers;
        private vDataGridView DGVStateGenParamm;
        private vDataGridView DGVStateLine;
        private vLabel labelInfo;
        /// <summary>
        /// When this is 0, the serial number is printed as absent.
        /// </summary>
        private int identifPribor;
        /// <summary>
        /// An empty string means there is no communicator. Otherwise it holds the text printed
        /// after "Коммуникатор - ".
        /// </summary>
        private string isGSMKomm1;
        private string actionKey;
        private string actionRead;
        private string action;
    }
}
