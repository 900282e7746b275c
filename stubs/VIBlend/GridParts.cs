// Stands in for the VIBlend WinForms controls (the parts of the grid vDataGridView: hierarchies,
// items, cells, styles, editors, event arguments). Written only from how this project's code uses them.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using VIBlend.Utilities;
using VIBlend.WinForms.Controls;

namespace VIBlend.WinForms.DataGridView
{
    /// <summary>
    /// Что показывать в ячейке
    /// </summary>
    public enum DisplaySettings
    {
        TextAndImage,
        TextOnly,
        ImageOnly
    }

    /// <summary>
    /// Редактор ячейки
    /// </summary>
    public interface IEditor
    {
        Control Control { get; }
    }

    /// <summary>
    /// Флажок в ячейке: щелчок по ячейке переключает его, EditorValue - значение этой ячейки
    /// </summary>
    public class CheckBoxEditor : CheckBox, IEditor
    {
        public object EditorValue
        {
            get { return Checked; }
        }

        public Control Control
        {
            get { return this; }
        }
    }

    /// <summary>
    /// Выпадающий список ячейки
    /// </summary>
    public class ComboBoxEditor : vComboBox, IEditor
    {
        public Control Control
        {
            get { return this; }
        }
    }

    /// <summary>
    /// Строка или столбец (столбец может иметь дочерние столбцы)
    /// </summary>
    public class HierarchyItem
    {
        internal HierarchyItemsCollection _owner;
        // Ячейки строки по столбцу: удаляются вместе со строкой
        internal Dictionary<HierarchyItem, CellData> _cells = new Dictionary<HierarchyItem, CellData>();
        internal GridCellStyle _rowStyle;
        private int _width = 80;
        private int _height = 22;
        private bool _hidden;
        private bool _selected;

        internal HierarchyItem(string caption, HierarchyItemsCollection owner)
        {
            Caption = caption;
            _owner = owner;
            Items = new HierarchyItemsCollection(owner._hierarchy);
        }

        public string Caption { get; private set; }
        public HierarchyItemsCollection Items { get; private set; }
        public bool Resizable { get; set; }
        public bool ExpandCollapseEnabled { get; set; }
        public IEditor CellsEditor { get; set; }

        /// <summary>
        /// Индекс в своем списке (дочерний столбец - в списке родителя)
        /// </summary>
        public int ItemIndex
        {
            get { return _owner._list.IndexOf(this); }
        }

        public int Width
        {
            get { return _width; }
            set
            {
                _width = Math.Max(0, value);
                Changed();
            }
        }

        /// <summary>
        /// Скрытая строка имеет высоту 0
        /// </summary>
        public int Height
        {
            get { return _hidden ? 0 : _height; }
            set
            {
                _height = Math.Max(0, value);
                Changed();
            }
        }

        public bool Hidden
        {
            get { return _hidden; }
            set
            {
                _hidden = value;
                Changed();
            }
        }

        public bool Selected
        {
            get { return _selected; }
            set
            {
                _selected = value;
                Changed();
            }
        }

        /// <summary>
        /// Дочерние столбцы всегда раскрыты
        /// </summary>
        public void Expand()
        {
        }

        private void Changed()
        {
            _owner._hierarchy._grid.Invalidate();
        }
    }

    /// <summary>
    /// Список строк или столбцов
    /// </summary>
    public class HierarchyItemsCollection
    {
        internal Hierarchy _hierarchy;
        internal List<HierarchyItem> _list = new List<HierarchyItem>();

        internal HierarchyItemsCollection(Hierarchy hierarchy)
        {
            _hierarchy = hierarchy;
        }

        public HierarchyItem this[int index]
        {
            get { return _list[index]; }
        }

        public int Count
        {
            get { return _list.Count; }
        }

        public HierarchyItem Add(string caption)
        {
            HierarchyItem item = new HierarchyItem(caption, this);
            _list.Add(item);
            _hierarchy._grid.Invalidate();
            return item;
        }

        public void RemoveAt(int index)
        {
            if (_hierarchy._grid._selRow == _list[index])
                _hierarchy._grid._selRow = null;
            _list.RemoveAt(index);
            _hierarchy._grid.Invalidate();
        }
    }

    /// <summary>
    /// Строки (заголовки строк) или столбцы (заголовок столбцов) таблицы
    /// </summary>
    public class Hierarchy
    {
        internal const int LevelHeight = 24;
        internal vDataGridView _grid;
        private bool _isRows;

        internal Hierarchy(vDataGridView grid, bool isRows)
        {
            _grid = grid;
            _isRows = isRows;
            Items = new HierarchyItemsCollection(this);
        }

        public HierarchyItemsCollection Items { get; private set; }
        public bool Fixed { get; set; }

        /// <summary>
        /// Строки: ширина заголовков строк; столбцы: сумма ширин столбцов
        /// </summary>
        public int Width
        {
            get
            {
                int width = 0;
                foreach (HierarchyItem item in _isRows ? Items._list : Leaves())
                    width = _isRows ? Math.Max(width, item.Width) : width + item.Width;
                return width;
            }
        }

        /// <summary>
        /// Столбцы: высота заголовка (два уровня, если есть дочерние столбцы); строки: сумма высот строк
        /// </summary>
        public int Height
        {
            get
            {
                if (!_isRows)
                    return Items._list.Exists(i => i.Items.Count > 0) ? LevelHeight * 2 : LevelHeight;
                int height = 0;
                foreach (HierarchyItem item in Items._list)
                    height += item.Height;
                return height;
            }
        }

        public HierarchyItem[] SelectedItems
        {
            get { return Items._list.FindAll(i => i.Selected).ToArray(); }
        }

        public void UnSelectItem(HierarchyItem item)
        {
            item.Selected = false;
        }

        /// <summary>
        /// Столбцы, по которым идут ячейки: дочерние вместо родителя
        /// </summary>
        internal List<HierarchyItem> Leaves()
        {
            List<HierarchyItem> leaves = new List<HierarchyItem>();
            foreach (HierarchyItem item in Items._list)
            {
                if (item.Items.Count > 0)
                    leaves.AddRange(item.Items._list);
                else
                    leaves.Add(item);
            }
            return leaves;
        }
    }

    /// <summary>
    /// Данные одной ячейки
    /// </summary>
    internal class CellData
    {
        public object Value;
        public GridCellStyle Style;
        public int ImageIndex = -1;
        public DisplaySettings Display;
        public IEditor Editor;
    }

    /// <summary>
    /// Ячейка: строка, столбец и прямоугольник относительно видимой области ячеек
    /// </summary>
    public class GridCell
    {
        public HierarchyItem RowItem { get; internal set; }
        public HierarchyItem ColumnItem { get; internal set; }
        public Rectangle Bounds { get; internal set; }
    }

    /// <summary>
    /// Область ячеек: значения, стили, картинки, редакторы, выделение
    /// </summary>
    public class GridCellsArea
    {
        private vDataGridView _grid;

        internal GridCellsArea(vDataGridView grid)
        {
            _grid = grid;
        }

        internal CellData Data(HierarchyItem row, HierarchyItem column)
        {
            CellData data;
            if (!row._cells.TryGetValue(column, out data))
            {
                data = new CellData();
                row._cells[column] = data;
            }
            _grid.Invalidate();
            return data;
        }

        public void SetCellValue(HierarchyItem row, HierarchyItem column, object value)
        {
            Data(row, column).Value = value;
        }

        public object GetCellValue(HierarchyItem row, HierarchyItem column)
        {
            CellData data;
            return row._cells.TryGetValue(column, out data) ? data.Value : null;
        }

        public void SetCellDrawStyle(HierarchyItem row, HierarchyItem column, GridCellStyle style)
        {
            Data(row, column).Style = style;
        }

        public void SetCellDrawStyle(HierarchyItem row, GridCellStyle style)
        {
            row._rowStyle = style;
            _grid.Invalidate();
        }

        public void SetCellImage(HierarchyItem row, HierarchyItem column, int imageIndex)
        {
            Data(row, column).ImageIndex = imageIndex;
        }

        public void SetCellDisplaySettings(HierarchyItem row, HierarchyItem column, DisplaySettings settings)
        {
            Data(row, column).Display = settings;
        }

        public void SetCellEditor(HierarchyItem row, HierarchyItem column, IEditor editor)
        {
            Data(row, column).Editor = editor;
        }

        /// <summary>
        /// Редактор ячейки, иначе редактор столбца; флажок показывает значение этой ячейки
        /// </summary>
        public IEditor GetCellEditor(HierarchyItem row, HierarchyItem column)
        {
            CellData data;
            row._cells.TryGetValue(column, out data);
            IEditor editor = data != null && data.Editor != null ? data.Editor : column.CellsEditor;
            CheckBoxEditor check = editor as CheckBoxEditor;
            if (check != null)
                check.Checked = data != null && data.Value is bool && (bool)data.Value;
            return editor;
        }

        public GridCell[] SelectedCells
        {
            get
            {
                if (_grid._selRow == null)
                    return new GridCell[0];
                return new GridCell[] { _grid.MakeCell(_grid._selRow, _grid._selColumn) };
            }
        }

        public void UnSelectCell(HierarchyItem row, HierarchyItem column)
        {
            if (_grid._selRow == row && _grid._selColumn == column)
            {
                _grid._selRow = null;
                _grid.Invalidate();
            }
        }
    }

    /// <summary>
    /// Цвета ячейки: обычные и выделенной
    /// </summary>
    public class GridCellStyle
    {
        internal GridCellStyle()
        {
            FillStyle = new FillStyleSolid(Color.White);
            FillStyleSelected = new FillStyleSolid(Color.FromArgb(190, 215, 245));
            TextColor = Color.Black;
            TextColorSelected = Color.Black;
        }

        public FillStyle FillStyle { get; set; }
        public FillStyle FillStyleSelected { get; set; }
        public Color TextColor { get; set; }
        public Color TextColorSelected { get; set; }
    }

    /// <summary>
    /// Тема таблицы: каждый раз новый стиль ячейки по умолчанию
    /// </summary>
    public class GridTheme
    {
        private GridTheme()
        {
        }

        /// <summary>
        /// The theme argument is ignored, so every theme gives the same white default cell style,
        /// unlike VIBlend, where the returned theme depends on the argument.
        /// </summary>
        public static GridTheme GetDefaultTheme(VIBLEND_THEME theme)
        {
            return new GridTheme();
        }

        public GridCellStyle GridCellStyle
        {
            get { return new GridCellStyle(); }
        }
    }

    public class CellEventArgs : EventArgs
    {
        /// <summary>
        /// Nothing in this stub sets Cell, so it is always null here, unlike VIBlend, whose cell
        /// events carry the affected cell.
        /// </summary>
        public GridCell Cell { get; private set; }
    }

    public class CellMouseEventArgs : MouseEventArgs
    {
        internal CellMouseEventArgs(GridCell cell, MouseEventArgs e)
            : base(e.Button, e.Clicks, e.X, e.Y, e.Delta)
        {
            Cell = cell;
        }

        public GridCell Cell { get; private set; }
    }
}
