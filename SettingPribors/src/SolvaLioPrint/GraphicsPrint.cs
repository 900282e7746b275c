using System;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;

namespace SolvaLioPrint
{
    /// <summary>
    /// Вывод на страницу печати строк текста и таблиц друг под другом, сверху вниз в пределах
    /// полей страницы (e.MarginBounds)
    /// </summary>
    public class GraphicsPrint
    {
        private PrintPageEventArgs e;
        private float y;    // верх следующего элемента

        public GraphicsPrint(PrintPageEventArgs e)
        {
            this.e = e;
            // Под Mono на принтере в единицах Display текст ложится в пунктах, а линии - в сотых
            // дюйма, и все страницы рисуются на одном Graphics: сотые доли дюйма задаются пунктами
            // с масштабом 0.72. Картинка просмотра (96 точек на дюйм) остаётся в Display.
            if (e.Graphics.DpiX != 96)
            {
                e.Graphics.PageUnit = GraphicsUnit.Point;
                e.Graphics.ResetTransform();
                e.Graphics.ScaleTransform(0.72f, 0.72f);
            }
            y = e.MarginBounds.Top;
        }

        /// <summary>
        /// Строка текста
        /// </summary>
        /// <param name="text">текст (длинный переносится)</param>
        /// <param name="x">отступ от левого поля</param>
        /// <param name="font">шрифт</param>
        /// <param name="align">выравнивание между x и правым полем</param>
        public void AddText(string text, int x, Font font, StringAlignment align)
        {
            StringFormat sf = new StringFormat();
            sf.Alignment = align;
            float width = e.MarginBounds.Width - x;
            float height = e.Graphics.MeasureString(text, font, (int)width, sf).Height;
            e.Graphics.DrawString(text, font, Brushes.Black, new RectangleF(e.MarginBounds.Left + x, y, width, height), sf);
            y += height;
        }

        /// <summary>
        /// Таблица с заголовком
        /// </summary>
        /// <param name="view">строки таблицы (столбцы по порядку)</param>
        /// <param name="colWidths">ширины столбцов; если в сумме шире полей, таблица уменьшается
        /// целиком (ширины и шрифт) до ширины полей</param>
        /// <param name="titles">названия столбцов</param>
        /// <param name="caption">заголовок над таблицей</param>
        /// <param name="align">размещение таблицы между x и правым полем</param>
        /// <param name="x">отступ от левого поля</param>
        /// <param name="h">наибольшая высота таблицы вместе с заголовком; не влезающая таблица
        /// (или не влезающая до нижнего поля) печатается мельче</param>
        /// <param name="font">шрифт ячеек</param>
        /// <param name="border">толщина линий сетки, 0 - без линий</param>
        public void AddTable(DataView view, int[] colWidths, string[] titles, string caption, StringAlignment align, int x, int h, Font font, int border)
        {
            Graphics g = e.Graphics;
            float width = e.MarginBounds.Width - x;
            float sum = 0;
            foreach (int w in colWidths)
                sum += w;
            float k = sum > width ? width / sum : 1;
            float[] cw = new float[colWidths.Length];
            for (int i = 0; i < colWidths.Length; i++)
                cw[i] = colWidths[i] * k;
            float tableWidth = sum * k;
            float left = e.MarginBounds.Left + x;
            if (align == StringAlignment.Center)
                left += (width - tableWidth) / 2;
            if (align == StringAlignment.Far)
                left += width - tableWidth;

            // тексты ячеек: строка 0 - названия столбцов
            string[][] cells = new string[view.Count + 1][];
            cells[0] = new string[colWidths.Length];
            for (int j = 0; j < colWidths.Length; j++)
                cells[0][j] = j < titles.Length ? titles[j] : "";
            for (int i = 0; i < view.Count; i++)
            {
                cells[i + 1] = new string[colWidths.Length];
                for (int j = 0; j < colWidths.Length; j++)
                    cells[i + 1][j] = j < view.Table.Columns.Count ? view[i][j].ToString() : "";
            }

            // шрифт уменьшается вместе с шириной, затем - пока таблица не влезет в h и до нижнего поля
            float maxHeight = Math.Min(h, e.MarginBounds.Bottom - y);
            Font f = k < 1 ? new Font(font.FontFamily, font.Size * k, font.Style) : font;
            Font bold = new Font(f, FontStyle.Bold);
            Font captionFont = new Font(font, FontStyle.Bold);
            float captionHeight = g.MeasureString(caption, captionFont, (int)tableWidth).Height;
            float[] rowHeights = measureRows(g, cells, cw, f, bold);
            while (captionHeight + sumRows(rowHeights) > maxHeight && f.Size > 4)
            {
                f = new Font(font.FontFamily, f.Size - 0.5f, font.Style);
                bold = new Font(f, FontStyle.Bold);
                rowHeights = measureRows(g, cells, cw, f, bold);
            }

            StringFormat sf = new StringFormat();
            sf.Alignment = align;
            g.DrawString(caption, captionFont, Brushes.Black, new RectangleF(left, y, tableWidth, captionHeight), sf);
            y += captionHeight;

            StringFormat cellFormat = new StringFormat();
            cellFormat.LineAlignment = StringAlignment.Center;
            cellFormat.Trimming = StringTrimming.EllipsisCharacter;
            Pen pen = border > 0 ? new Pen(Color.Black, border) : null;
            for (int i = 0; i < cells.Length; i++)
            {
                float cx = left;
                for (int j = 0; j < cw.Length; j++)
                {
                    RectangleF rect = new RectangleF(cx, y, cw[j], rowHeights[i]);
                    if (i == 0)
                        g.FillRectangle(Brushes.Gainsboro, rect);
                    g.DrawString(cells[i][j], i == 0 ? bold : f, Brushes.Black, new RectangleF(cx + 2, y, cw[j] - 4, rowHeights[i]), cellFormat);
                    if (pen != null)
                        g.DrawRectangle(pen, rect.X, rect.Y, rect.Width, rect.Height);
                    cx += cw[j];
                }
                y += rowHeights[i];
            }
            // промежуток после таблицы
            y += f.GetHeight(g) / 2;
        }

        // высота каждой строки: самая высокая ячейка (с переносом по ширине столбца)
        float[] measureRows(Graphics g, string[][] cells, float[] cw, Font f, Font bold)
        {
            float[] heights = new float[cells.Length];
            for (int i = 0; i < cells.Length; i++)
            {
                heights[i] = f.GetHeight(g) + 4;
                for (int j = 0; j < cw.Length; j++)
                {
                    float ch = g.MeasureString(cells[i][j], i == 0 ? bold : f, (int)Math.Max(cw[j] - 4, 1)).Height + 4;
                    if (ch > heights[i])
                        heights[i] = ch;
                }
            }
            return heights;
        }

        float sumRows(float[] heights)
        {
            float s = 0;
            foreach (float rh in heights)
                s += rh;
            return s;
        }
    }
}
