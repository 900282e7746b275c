using System;
using System.Windows.Forms;

namespace SettingPribors
{
    /// <summary>
    /// Выбор папки с базами данных: в ней должны лежать Integrity.sar, Graphical.sar и Archive.sar
    /// </summary>
    public partial class FormSelectDB : Form
    {
        /// <summary>
        /// Выбранная папка (без разделителя в конце)
        /// </summary>
        public string _dir
        {
            get { return tbDir.Text; }
        }

        public FormSelectDB()
        {
            InitializeComponent();
            tbDir.Text = Application.StartupPath + "\\DB";
        }

        private void btBrowse_Click(object sender, EventArgs e)
        {
            folderBrowserDialog1.SelectedPath = tbDir.Text;
            if (folderBrowserDialog1.ShowDialog(this) == DialogResult.OK)
            {
                tbDir.Text = folderBrowserDialog1.SelectedPath;
            }
        }
    }
}
