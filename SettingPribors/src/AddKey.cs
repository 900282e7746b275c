using System.Windows.Forms;

namespace SettingPribors
{
    /// <summary>
    /// Окно ожидания ключа: "прикоснитесь ключом" / "нажмите кнопки брелока". Закрывается кнопкой
    /// или из Form1 после считывания ключа, если _isHide
    /// </summary>
    public partial class AddKey : Form
    {
        private bool brelok;

        /// <summary>
        /// Режим радиобрелока: брелок записывается один, окно закрывается после него
        /// </summary>
        public bool _brelok
        {
            set
            {
                brelok = value;
                cbClose.Visible = !brelok;
                Text = brelok ? "Добавление радиобрелока" : "Считывание ключа";
            }
        }

        /// <summary>
        /// Текст подсказки
        /// </summary>
        public string _text
        {
            set { lbText.Text = value; }
        }

        /// <summary>
        /// Закрыть окно после считывания ключа
        /// </summary>
        public bool _isHide
        {
            get { return brelok || cbClose.Checked; }
        }

        public AddKey(Form1 owner)
        {
            InitializeComponent();
            Owner = owner;
        }
    }
}
