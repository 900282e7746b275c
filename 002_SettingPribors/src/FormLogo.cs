using System.Windows.Forms;

namespace SettingPribors
{
    /// <summary>
    /// Заставка: показывается до главного окна на время загрузки, закрывается в Form1_Shown
    /// </summary>
    public partial class FormLogo : Form
    {
        public FormLogo()
        {
            InitializeComponent();
            lbName.Text = Application.ProductName;
            lbVersion.Text = "Версия " + Application.ProductVersion;
        }
    }
}
