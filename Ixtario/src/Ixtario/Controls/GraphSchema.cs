using System.Collections.Generic;
using System.Data;
using System.Drawing;

namespace Ixtario.Controls
{
    /// <summary>
    /// Выравнивание текста в прямоугольнике. Значения 1–9 совпадают с Tag пунктов меню
    /// выравнивания редактора: строка сверху вниз, в строке слева направо.
    /// </summary>
    public enum enumAllignText
    {
        LeftTop = 1,
        CenterTop,
        RightTop,
        LeftCenter,
        Center,
        RightCenter,
        LeftBottom,
        CenterBottom,
        RightBottom
    }

    /// <summary>
    /// Схема для сохранения в БД: имя, карта (MapToArray), таблица связей и центры элементов
    /// </summary>
    public class GraphSchema
    {
        private string name;
        private byte[] arrMap;
        private DataTable tableRelayElements;
        private List<listIdEllXY> listEll = new List<listIdEllXY>();

        public GraphSchema(string name, byte[] arrMap, DataTable tableRelayElements)
        {
            this.name = name;
            this.arrMap = arrMap;
            this.tableRelayElements = tableRelayElements;
        }

        /// <summary>
        /// Имя схемы
        /// </summary>
        public string Name
        {
            set { name = value; }
            get { return name; }
        }
        /// <summary>
        /// Карта схемы (GraphPanel.MapToArray)
        /// </summary>
        public byte[] ArrMap
        {
            set { arrMap = value; }
            get { return arrMap; }
        }
        /// <summary>
        /// Таблица, по которой осуществляется связь для графических элементов
        /// </summary>
        public DataTable TableRelayElements
        {
            set { tableRelayElements = value; }
            get { return tableRelayElements; }
        }
        /// <summary>
        /// Центры графических элементов
        /// </summary>
        public List<listIdEllXY> _listEll
        {
            set { listEll = value; }
            get { return listEll; }
        }
    }

    /// <summary>
    /// Id графического элемента и его центр
    /// </summary>
    public class listIdEllXY
    {
        private int idEl;
        private int x;
        private int y;

        public listIdEllXY(int idEl, int x, int y)
        {
            this.idEl = idEl;
            this.x = x;
            this.y = y;
        }

        public int IdEl { get { return idEl; } }
        public int X { get { return x; } }
        public int Y { get { return y; } }
    }

    /// <summary>
    /// Шаблон иконки: из него редактор ставит на схему простые и интерактивные значки
    /// </summary>
    public class TemplateIcon
    {
        private int idClass;
        private bool flInteract;
        private Bitmap bmp;
        private string name;
        private string toolTip;

        public TemplateIcon(int idClass, bool flInteract, Bitmap bmp, string name, string toolTip)
        {
            this.idClass = idClass;
            this.flInteract = flInteract;
            this.bmp = bmp;
            this.name = name;
            this.toolTip = toolTip;
        }

        /// <summary>
        /// Id класса
        /// </summary>
        public int IdClass { get { return idClass; } }
        /// <summary>
        /// Интерактивная или нет
        /// </summary>
        public bool FlInteract { get { return flInteract; } }
        /// <summary>
        /// Рисунок
        /// </summary>
        public Bitmap Bmp { get { return bmp; } }
        /// <summary>
        /// Имя
        /// </summary>
        public string Name { get { return name; } }
        /// <summary>
        /// Подсказка
        /// </summary>
        public string ToolTip { get { return toolTip; } }
    }
}
