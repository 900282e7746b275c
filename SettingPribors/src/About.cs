/*
 * Shows the running assembly's name and version in a fixed dialog, and the OK button closes it.
 */
using System.Reflection;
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
            AssemblyName name = Assembly.GetExecutingAssembly().GetName();
            lbName.Text = name.Name;
            lbVersion.Text = "Версия " + name.Version;
        }

        private void btOK_Click(object sender, System.EventArgs e)
        {
            Close();
        }
    }
}
