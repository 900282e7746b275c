using System;
using System.Collections;
using System.Windows.Forms;

namespace Ixtario.Controls
{
    /// <summary>
    /// Порядок объектов в ListView карты
    /// </summary>
    public enum enumListViewSortItem
    {
        /// <summary>
        /// По коду состояния (SubItems[1]), затем по номеру объекта (SubItems[2])
        /// </summary>
        ByCode,
        /// <summary>
        /// По тексту подсказки (SubItems[3])
        /// </summary>
        ByToolTip
    }

    /// <summary>
    /// Сравнение строк ListView, которые заполняет MapsUC: SubItems[1] - код состояния
    /// (по цифре "5 - состояние", поэтому тревожные объекты идут первыми), SubItems[2] - номер,
    /// SubItems[3] - подсказка
    /// </summary>
    public class ListViewItemComparer : IComparer
    {
        private enumListViewSortItem sortItem;

        public ListViewItemComparer(enumListViewSortItem sortItem)
        {
            this.sortItem = sortItem;
        }

        public int Compare(object x, object y)
        {
            ListViewItem a = (ListViewItem)x;
            ListViewItem b = (ListViewItem)y;
            if (sortItem == enumListViewSortItem.ByToolTip)
                return String.Compare(a.SubItems[3].Text, b.SubItems[3].Text);
            int res = String.CompareOrdinal(a.SubItems[1].Text, b.SubItems[1].Text);
            if (res == 0)
                res = String.CompareOrdinal(a.SubItems[2].Text, b.SubItems[2].Text);
            return res;
        }
    }
}
