// Stands in for the VIBlend WinForms controls (VIBlend.WinForms.Controls: buttons, labels, combos,
// colour and font pickers, tabs). Written only from how this project's code uses them.
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using VIBlend.Utilities;

namespace VIBlend.WinForms.Controls
{
    /// <summary>
    /// Направления изменения размера выпадающего списка (только запоминается)
    /// </summary>
    [Flags]
    public enum SizingDirection
    {
        Up = 1,
        Down = 2,
        All = 3
    }

    /// <summary>
    /// Элемент списка
    /// </summary>
    public class ListItem
    {
        public ListItem()
        {
            Enabled = true;
            ImageIndex = -1;
        }

        public string Text { get; set; }
        public object Value { get; set; }
        public bool Enabled { get; set; }
        public string Description { get; set; }
        public int ImageIndex { get; set; }

        public override string ToString()
        {
            return Text;
        }
    }

    /// <summary>
    /// Типизированный список элементов поверх списка ComboBox
    /// </summary>
    public class ListItemCollection : IEnumerable
    {
        private ComboBox.ObjectCollection _items;

        internal ListItemCollection(ComboBox.ObjectCollection items)
        {
            _items = items;
        }

        public ListItem this[int index]
        {
            get { return (ListItem)_items[index]; }
        }

        public int Count
        {
            get { return _items.Count; }
        }

        public void Add(ListItem item)
        {
            _items.Add(item);
        }

        public void Clear()
        {
            _items.Clear();
        }

        /// <summary>
        /// Ищет тот же элемент или элемент с тем же текстом
        /// </summary>
        public int IndexOf(ListItem item)
        {
            for (int i = 0; i < _items.Count; i++)
            {
                if (this[i] == item || this[i].Text == item.Text)
                    return i;
            }
            return -1;
        }

        public IEnumerator GetEnumerator()
        {
            return _items.GetEnumerator();
        }
    }

    /// <summary>
    /// Выпадающий список из ListItem: картинка, текст и описание; недоступный элемент выбрать нельзя
    /// </summary>
    public class vComboBox : ComboBox
    {
        private ListItemCollection _items;
        private bool _byCode;
        private int _lastIndex = -1;

        public vComboBox()
        {
            _items = new ListItemCollection(base.Items);
            DrawMode = DrawMode.OwnerDrawFixed;
        }

        public new ListItemCollection Items
        {
            get { return _items; }
        }

        public new ListItem SelectedItem
        {
            get { return (ListItem)base.SelectedItem; }
        }

        public new int SelectedIndex
        {
            get { return base.SelectedIndex; }
            set
            {
                _byCode = true;
                base.SelectedIndex = value;
                _byCode = false;
            }
        }

        public bool DropDownList
        {
            get { return DropDownStyle == ComboBoxStyle.DropDownList; }
            set { DropDownStyle = value ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown; }
        }

        public ImageList ImageList { get; set; }

        /// <summary>
        /// Выпадающая часть берет картинки из того же ImageList
        /// </summary>
        public vComboBox ListBox
        {
            get { return this; }
        }

        public SizingDirection DropDownResizeDirection { get; set; }
        public Size DropDownMaximumSize { get; set; }
        public Size DropDownMinimumSize { get; set; }
        public bool DropDownArrowBackgroundEnabled { get; set; }
        public bool ShowGrip { get; set; }
        public bool UseDefaultDropDownWidth { get; set; }
        public bool UseDropDownDefaultSize { get; set; }
        public bool UseDropDownButtonThemeBackground { get; set; }
        public bool UseThemeBackColor { get; set; }
        public bool UseThemeBorderColor { get; set; }
        public bool UseThemeDropDownArrowColor { get; set; }
        public bool UseThemeFont { get; set; }
        public bool UseThemeForeColor { get; set; }
        public byte RoundedCornersMaskListItem { get; set; }
        /// <summary>
        /// The theme is only stored here, and items are drawn by OnDrawItem in system colours,
        /// unlike VIBlend, where this theme sets the control's look.
        /// </summary>
        public VIBLEND_THEME VIBlendTheme { get; set; }
        public VIBLEND_THEME VIBlendScrollBarsTheme { get; set; }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            // Недоступный элемент пользователю не отдаем: возвращаем прежний выбор
            if (!_byCode && SelectedItem != null && !SelectedItem.Enabled)
            {
                base.SelectedIndex = _lastIndex < _items.Count ? _lastIndex : -1;
                return;
            }
            _lastIndex = base.SelectedIndex;
            base.OnSelectedIndexChanged(e);
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index < 0)
                return;
            ListItem item = _items[e.Index];
            int x = e.Bounds.X + 2;
            if (ImageList != null && item.ImageIndex >= 0 && item.ImageIndex < ImageList.Images.Count)
            {
                ImageList.Draw(e.Graphics, x, e.Bounds.Y + (e.Bounds.Height - ImageList.ImageSize.Height) / 2, item.ImageIndex);
                x += ImageList.ImageSize.Width + 4;
            }
            Color color = item.Enabled ? e.ForeColor : SystemColors.GrayText;
            TextRenderer.DrawText(e.Graphics, item.Text + item.Description, Font,
                new Rectangle(x, e.Bounds.Y, e.Bounds.Right - x, e.Bounds.Height), color,
                TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);
        }
    }

    /// <summary>
    /// Список установленных шрифтов
    /// </summary>
    public class vFontComboBox : vComboBox
    {
        private Font _selectedFont;

        public vFontComboBox()
        {
            foreach (FontFamily family in FontFamily.Families)
            {
                ListItem item = new ListItem();
                item.Text = family.Name;
                Items.Add(item);
            }
        }

        public Font SelectedFont
        {
            get { return _selectedFont; }
            set
            {
                _selectedFont = value;
                ListItem item = new ListItem();
                item.Text = value.Name;
                SelectedIndex = Items.IndexOf(item);
            }
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            if (SelectedItem != null)
                _selectedFont = new Font(SelectedItem.Text, Font.Size);
            base.OnSelectedIndexChanged(e);
        }
    }

    /// <summary>
    /// Выбор цвета: образец цвета, по щелчку - диалог выбора цвета
    /// </summary>
    public class vColorPicker : Control
    {
        private Color _selectedColor = Color.Black;

        public vColorPicker()
        {
            BorderColor = Color.Black;
        }

        public event EventHandler SelectedColorChanged;

        public Color SelectedColor
        {
            get { return _selectedColor; }
            set
            {
                _selectedColor = value;
                Invalidate();
            }
        }

        public Color BorderColor { get; set; }
        public int DropDownHeight { get; set; }
        public int DropDownWidth { get; set; }
        public Size DropDownMaximumSize { get; set; }
        public Size DropDownMinimumSize { get; set; }
        public SizingDirection DropDownResizeDirection { get; set; }
        public bool ShowGrip { get; set; }
        public bool UseDropDownButtonThemeBackground { get; set; }
        public bool UseThemeBackColor { get; set; }
        public bool UseThemeBorderColor { get; set; }
        public bool UseThemeDropDownArrowColor { get; set; }
        public bool UseThemeFont { get; set; }
        public VIBLEND_THEME VIBlendTheme { get; set; }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(BackColor);
            using (SolidBrush brush = new SolidBrush(_selectedColor))
                e.Graphics.FillRectangle(brush, 3, 3, Width - 6, Height - 6);
            using (Pen pen = new Pen(BorderColor))
                e.Graphics.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            using (ColorDialog dialog = new ColorDialog())
            {
                dialog.Color = _selectedColor;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    SelectedColor = dialog.Color;
                    if (SelectedColorChanged != null)
                        SelectedColorChanged(this, EventArgs.Empty);
                }
            }
        }
    }

    public class vButton : Button
    {
        public bool AllowAnimations { get; set; }
        /// <summary>
        /// Only stored here, so the button keeps the square corners of a standard Button, unlike
        /// VIBlend, where the mask chooses which corners are rounded.
        /// </summary>
        public byte RoundedCornersMask { get; set; }
        public VIBLEND_THEME VIBlendTheme { get; set; }
    }

    public class vLabel : Label
    {
    }

    public class vGroupBox : GroupBox
    {
    }

    public class vPanel : Panel
    {
    }

    public class vTabPage : TabPage
    {
    }

    public class vTabControl : TabControl
    {
        /// <summary>
        /// Высота полосы закладок
        /// </summary>
        public int TitleHeight
        {
            get { return DisplayRectangle.Top; }
        }
    }

    public class vProgressBar : ProgressBar
    {
        /// <summary>
        /// Значение вне Minimum..Maximum прижимается к границе
        /// </summary>
        public new int Value
        {
            get { return base.Value; }
            set { base.Value = Math.Max(Minimum, Math.Min(Maximum, value)); }
        }
    }

    public class vStripsRenderer : ToolStripProfessionalRenderer
    {
    }
}
