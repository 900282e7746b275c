using System.Windows.Forms;

namespace SettingPribors
{
    /// <summary>
    /// О программе: название и версия сборки
    /// </summary>
    public partial class About : Form
    {
        public About()
        {
            InitializeComponent();
            lbName.Text = Application.ProductName;
            lbVersion.Text = "Версия " + Application.ProductVersion;
        }

        private void btOK_Click(object sender, System.EventArgs e)
        {
            Close();
        }
    }
}
