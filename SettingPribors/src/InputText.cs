using System.Windows.Forms;

namespace SettingPribors
{
    /// <summary>
    /// Ввод строки (имя конфигурации при сохранении в архив)
    /// </summary>
    public partial class InputText : Form
    {
        /// <summary>
        /// Заголовок окна
        /// </summary>
        public string _HeaderText
        {
            set { Text = value; }
        }

        /// <summary>
        /// Введенный текст
        /// </summary>
        public string _text
        {
            get { return tbText.Text; }
        }

        public InputText()
        {
            InitializeComponent();
        }
    }
}
