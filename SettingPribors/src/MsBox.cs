using System.Diagnostics;
using System.Windows.Forms;

namespace SettingPribors
{
    /// <summary>
    /// Сообщение о проверке обновлений: текст и ссылка для скачивания (если есть)
    /// </summary>
    public partial class MsBox : Form
    {
        public string _text
        {
            set { lbText.Text = value; }
        }

        /// <summary>
        /// Ссылка на новую версию, "" - без ссылки
        /// </summary>
        public string _reff
        {
            set
            {
                llReff.Text = value;
                llReff.Visible = value != "";
            }
        }

        public MsBox()
        {
            InitializeComponent();
        }

        private void llReff_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start(llReff.Text);
        }

        private void btOK_Click(object sender, System.EventArgs e)
        {
            Close();
        }
    }
}
