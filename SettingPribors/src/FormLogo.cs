using System.Reflection;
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
            AssemblyName name = Assembly.GetExecutingAssembly().GetName();
            lbName.Text = name.Name;
            lbVersion.Text = "Версия " + name.Version;
        }

        /// <summary>
        /// Показать заставку и сразу нарисовать: Form1 после показа долго загружается
        /// без обработки сообщений
        /// </summary>
        public new void Show()
        {
            base.Show();
            Application.DoEvents();
        }
    }
}
