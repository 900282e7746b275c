/*
 * Draws one page of the configuration card per call from the print preview. counterPrinting, set
 * to 0 when the preview opens, picks the page: 0 for the header, general settings and zones; 1 for
 * the communicator tables; 2 for keys; 3 for radio devices. After drawing, a loop advances
 * counterPrinting past pages that have nothing to show and sets HasMorePages. The last page resets
 * the counter to 0, so the next print run starts again at page 0.
 */
namespace SettingPribors
{
    using System;
    using System.Data;
    using System.Drawing;
    using System.Drawing.Printing;
    using System.Windows.Forms;
    using VIBlend.WinForms.DataGridView;

    public partial class Form1 : Form
    {
        private void f1_PrintPage(object sender, ref PrintPageEventArgs e)
        {
            // The header lines below are added on every page, before the page-specific content.
            SolvaLioPrint.GraphicsPrint print = new SolvaLioPrint.GraphicsPrint(e);
            print.AddText("Гранит (" + this.countZone + " линий)  время печати " + DateTime.Now, 0, new Font(this.Font.FontFamily, 10f), StringAlignment.Center);
            // Subtracting 0x30 turns an ASCII digit byte into its number; for example, 0x35 at
            // 0x0d00 prints "Гранит-5". A byte equal to 0x52 at 0x0d02 appends the "Р" suffix.
            print.AddText("Гранит-" + (this.dataSettings[0x0d00] - 0x30) + ((this.dataSettings[0x0d02] == 0x52) ? "Р" : ""), 0, new Font(this.Font.FontFamily, 10f), StringAlignment.Center);
            byte[] serialBytes = new byte[4];
            // The serial number is the four bytes at 0x0d0c–0x0d0f, reversed before formatting.
            // Stored bytes 01 02 03 04 print as "04-03-02-01" via BitConverter.ToString.
            Array.Copy(this.dataSettings, 0x0d0c, serialBytes, 0, 4);
            Array.Reverse(serialBytes);
            // An identifPribor of 0 prints the "absent" text instead of the bytes.
            print.AddText("Заводской номер - " + ((this.identifPribor == 0) ? "Отсутствует" : BitConverter.ToString(serialBytes, 0, 4)), 0, new Font(this.Font.FontFamily, 10f), StringAlignment.Center);
            // Counts keys whose _tma is not -1. The count feeds the "Ключи" line on page 0 and
            // decides whether the keys page is printed.
            int keyCount = this.pribor._arrKey.FindAll(delegate (Key k) {
                if (k._tma != -1)
                {
                    return true;
                }
                return false;
            }).Count;
            // Counts radio entries whose _typeDevice is not -1. The count feeds the radio line on
            // page 0 and, together with isRRKomm, decides whether page 3 is printed.
            int radioDeviceCount = this.pribor._arrRR.FindAll(delegate (RR rr) {
                if (rr._typeDevice != -1)
                {
                    return true;
                }
                return false;
            }).Count;
            // Draws the content for the page chosen by counterPrinting; the loop at the end picks
            // the next page.
            switch (this.counterPrinting)
            {
                case 0:
                {
                    DataTable table = new DataTable();
                    DataColumn captionColumn = new DataColumn();
                    DataColumn valueColumn = new DataColumn();
                    table.Columns.Add(captionColumn);
                    table.Columns.Add(valueColumn);
                    DataView dataView = new DataView(table);
                    // Unlike printKomm, this loop copies every row of the general grid, including
                    // zero-height ones.
                    for (int i = 0; i < this.DGVGenParamm.RowsHierarchy.Items.Count; i++)
                    {
                        DataRow dataRow = table.NewRow();
                        // A failed read leaves the value blank but keeps the row.
                        try
                        {
                            dataRow[0] = this.DGVGenParamm.RowsHierarchy.Items[i].Caption;
                            dataRow[1] = this.DGVGenParamm.CellsArea.GetCellValue(this.DGVGenParamm.RowsHierarchy.Items[i], this.DGVGenParamm.ColumnsHierarchy.Items[0]).ToString();
                        }
                        catch
                        {
                        }
                        table.Rows.Add(dataRow);
                    }
                    int[] columnWidth = new int[] { 300, 300 };
                    string[] titles = new string[] { "Параметр", "Значение" };
                    print.AddTable(dataView, columnWidth, titles, "Основные настройки", StringAlignment.Near, 0, 500, this.Font, 1);
                    // A fresh ten-column table gets one row per entry of _arrLineIN, in list
                    // order.
                    table = new DataTable();
                    for (int j = 0; j < 10; j++)
                    {
                        table.Columns.Add(new DataColumn());
                    }
                    dataView = new DataView(table);
                    foreach (LinesIN line in this.pribor._arrLineIN)
                    {
                        string sectionText;
                        int sectionSpace;
                        string descriptionText;
                        int descriptionSpace;
                        DataRow dataRow = table.NewRow();
                        // _idLine is zero-based, so it prints one higher. It also serves as the
                        // row index into DGVSHParamm below.
                        dataRow[0] = line._idLine + 1;
                        dataRow[1] = (line._typeLine == 0) ? "Пож." : "Охр.";
                        try
                        {
                            // Keeps the text after the first space; for example, "1 Office" prints
                            // "Office". With no space, IndexOf returns -1 and Substring(0) keeps
                            // the whole text.
                            sectionText = this.DGVSHParamm.CellsArea.GetCellValue(this.DGVSHParamm.RowsHierarchy.Items[line._idLine], this.DGVSHParamm.ColumnsHierarchy.Items[1]).ToString();
                            sectionSpace = sectionText.IndexOf(" ");
                            dataRow[2] = sectionText.Substring(sectionSpace + 1);
                        }
                        catch
                        {
                        }
                        // The section and description are read in separate try blocks, so a
                        // failure reading one still leaves the other printed.
                        try
                        {
                            descriptionText = this.DGVSHParamm.CellsArea.GetCellValue(this.DGVSHParamm.RowsHierarchy.Items[line._idLine], this.DGVSHParamm.ColumnsHierarchy.Items[2]).ToString();
                            descriptionSpace = descriptionText.IndexOf(" ");
                            dataRow[3] = descriptionText.Substring(descriptionSpace + 1);
                        }
                        catch
                        {
                        }
                        dataRow[4] = (line._notm == 0) ? "Нет" : "Да";
                        // _numPcnFault is zero-based and is printed plus one; for example, 0
                        // prints "1".
                        dataRow[5] = (line._numPcnFault + 1).ToString();
                        // Mode 0 prints one of two tactics depending on _delSet. Mode values other
                        // than 0, 2 and 3 leave the tactic cell empty.
                        switch (line._mode)
                        {
                            case 0:
                                if (line._delSet != 0)
                                {
                                    dataRow[6] = "Разведка";
                                    break;
                                }
                                dataRow[6] = "1ИП/2ИП";
                                break;

                            case 2:
                                dataRow[6] = "Открытая дверь";
                                break;

                            case 3:
                                dataRow[6] = "Закрытая дверь";
                                break;
                        }
                        if (line._mode == 3)
                        {
                            // Shown only for mode 3, as _delSet times 32. For example, _delSet 3
                            // prints 96.
                            dataRow[7] = (line._delSet * 32).ToString();
                        }
                        else
                        {
                            // Every mode except 3 prints a placeholder dash here.
                            dataRow[7] = "---";
                        }
                        // The silent-alarm and siren-delay columns apply only to modes above 0.
                        // Mode 0 gets dashes, and a negative mode leaves both cells empty.
                        if (line._mode > 0)
                        {
                            dataRow[8] = (line._silent == 0) ? "Выключена" : "Включена";
                            dataRow[9] = (line._delSir == 0) ? "Выключена" : "Включена";
                        }
                        else if (line._mode == 0)
                        {
                            dataRow[8] = "---";
                            dataRow[9] = "---";
                        }
                        table.Rows.Add(dataRow);
                    }
                    // The ten widths and titles match the ten columns filled above, in order.
                    int[] zoneColumnWidth = new int[] { 20, 30, 50, 110, 95, 105, 100, 90, 85, 85 };
                    string[] zoneTitles = new string[] { "№", "Тип", "Раздел", "Описание", "Круглосуточный", "Внимание на ПЦН", "Тактика", "Задержка пост.", "Тихая тревога", "Задержка сир." };
                    print.AddTable(dataView, zoneColumnWidth, zoneTitles, "Настройки зон", StringAlignment.Near, 0, 700, this.Font, 1);
                    // isRRKomm alone decides "есть" or "нет"; the device count in brackets comes
                    // from radioDeviceCount.
                    print.AddText("Радиорасширитель - " + (this.isRRKomm ? ("есть (" + radioDeviceCount + " радиоустройств)") : "нет"), 0, new Font(this.Font.FontFamily, 10f), StringAlignment.Near);
                    // An empty isGSMKomm1 means no communicator. Otherwise its text is printed as
                    // is, and it also lets the advance loop stop on page 1.
                    if (this.isGSMKomm1 == "")
                    {
                        print.AddText("Коммуникатор - Отсутствует", 0, new Font(this.Font.FontFamily, 10f), StringAlignment.Near);
                    }
                    else
                    {
                        print.AddText("Коммуникатор - " + this.isGSMKomm1, 0, new Font(this.Font.FontFamily, 10f), StringAlignment.Near);
                    }
                    print.AddText("Ключи - " + ((keyCount == 0) ? "отсутствуют" : (keyCount + " шт.")), 0, new Font(this.Font.FontFamily, 10f), StringAlignment.Near);
                    break;
                }
                // The communicator page holds three caption/value tables, built by printKomm from
                // the communicator, balance and temperature grids, each showing only visible rows.
                case 1:
                    if (this.isGSMKomm1 != "")
                    {
                        int[] kommColumnWidth = new int[] { 300, 300 };
                        string[] kommTitles = new string[] { "Параметр", "Значение" };
                        print.AddTable(this.printKomm(this.DGVKomm), kommColumnWidth, kommTitles, "Основные настройки коммуникатора", StringAlignment.Near, 0, 500, this.Font, 1);
                        kommColumnWidth = new int[] { 300, 300 };
                        kommTitles = new string[] { "Параметр", "Значение" };
                        print.AddTable(this.printKomm(this.DGVBalans), kommColumnWidth, kommTitles, "Настройки баланса коммуникатора", StringAlignment.Near, 0, 500, this.Font, 1);
                        kommColumnWidth = new int[] { 300, 300 };
                        kommTitles = new string[] { "Параметр", "Значение" };
                        print.AddTable(this.printKomm(this.DGVTemperature), kommColumnWidth, kommTitles, "Настройки температурных датчиков коммуникатора", StringAlignment.Near, 0, 500, this.Font, 1);
                    }
                    break;

                // The keys page has one row per DGVKey row.
                case 2:
                {
                    DataTable keyTable = new DataTable();
                    DataColumn numberColumn = new DataColumn();
                    DataColumn idColumn = new DataColumn();
                    DataColumn attributeColumn = new DataColumn();
                    DataColumn sectionColumn = new DataColumn();
                    DataColumn nameColumn = new DataColumn();
                    keyTable.Columns.Add(numberColumn);
                    keyTable.Columns.Add(idColumn);
                    keyTable.Columns.Add(attributeColumn);
                    keyTable.Columns.Add(sectionColumn);
                    keyTable.Columns.Add(nameColumn);
                    DataView keyView = new DataView(keyTable);
                    for (int k = 0; k < this.DGVKey.RowsHierarchy.Items.Count; k++)
                    {
                        DataRow keyRow = keyTable.NewRow();
                        // The caption goes through Convert.ToInt32 and back, so a caption like
                        // "007" prints as "7".
                        keyRow[0] = Convert.ToInt32(this.DGVKey.RowsHierarchy.Items[k].Caption).ToString();
                        // Each of columns 1 to 4 prints "---" when its cell value is null.
                        if (this.DGVKey.CellsArea.GetCellValue(this.DGVKey.RowsHierarchy.Items[k], this.DGVKey.ColumnsHierarchy.Items[1]) != null)
                        {
                            keyRow[1] = this.DGVKey.CellsArea.GetCellValue(this.DGVKey.RowsHierarchy.Items[k], this.DGVKey.ColumnsHierarchy.Items[1]).ToString();
                        }
                        else
                        {
                            keyRow[1] = "---";
                        }
                        if (this.DGVKey.CellsArea.GetCellValue(this.DGVKey.RowsHierarchy.Items[k], this.DGVKey.ColumnsHierarchy.Items[2]) != null)
                        {
                            keyRow[2] = this.DGVKey.CellsArea.GetCellValue(this.DGVKey.RowsHierarchy.Items[k], this.DGVKey.ColumnsHierarchy.Items[2]).ToString();
                        }
                        else
                        {
                            keyRow[2] = "---";
                        }
                        if (this.DGVKey.CellsArea.GetCellValue(this.DGVKey.RowsHierarchy.Items[k], this.DGVKey.ColumnsHierarchy.Items[3]) != null)
                        {
                            keyRow[3] = this.DGVKey.CellsArea.GetCellValue(this.DGVKey.RowsHierarchy.Items[k], this.DGVKey.ColumnsHierarchy.Items[3]).ToString();
                        }
                        else
                        {
                            keyRow[3] = "---";
                        }
                        if (this.DGVKey.CellsArea.GetCellValue(this.DGVKey.RowsHierarchy.Items[k], this.DGVKey.ColumnsHierarchy.Items[4]) != null)
                        {
                            keyRow[4] = this.DGVKey.CellsArea.GetCellValue(this.DGVKey.RowsHierarchy.Items[k], this.DGVKey.ColumnsHierarchy.Items[4]).ToString();
                        }
                        else
                        {
                            keyRow[4] = "---";
                        }
                        keyTable.Rows.Add(keyRow);
                    }
                    int[] keyColumnWidth = new int[] { 25, 120, 100, 100, 400 };
                    string[] keyTitles = new string[] { "№", "Идентификатор", "Аттрибут", "Раздел", "Фио" };
                    print.AddTable(keyView, keyColumnWidth, keyTitles, "Ключи", StringAlignment.Near, 0, 800, this.Font, 1);
                    break;
                }
                // The radio page lists only entries whose _typeDevice is not -1, the same test
                // used for radioDeviceCount.
                case 3:
                {
                    DataTable radioTable = new DataTable();
                    DataColumn addressColumn = new DataColumn();
                    DataColumn typeColumn = new DataColumn();
                    DataColumn zoneColumn = new DataColumn();
                    radioTable.Columns.Add(addressColumn);
                    radioTable.Columns.Add(typeColumn);
                    radioTable.Columns.Add(zoneColumn);
                    DataView radioView = new DataView(radioTable);
                    foreach (RR rr in this.pribor._arrRR)
                    {
                        if (rr._typeDevice != -1)
                        {
                            DataRow radioRow = radioTable.NewRow();
                            // _addressDevice is zero-based; 0 prints as "1".
                            radioRow[0] = (rr._addressDevice + 1).ToString();
                            radioRow[1] = rr._nameDevice;
                            radioRow[2] = rr._nummLine.ToString();
                            radioTable.Rows.Add(radioRow);
                        }
                    }
                    int[] radioColumnWidth = new int[] { 200, 200, 200 };
                    string[] radioTitles = new string[] { "Адрес", "Тип", "Зона" };
                    print.AddTable(radioView, radioColumnWidth, radioTitles, "Радиоустройства", StringAlignment.Near, 0, 800, this.Font, 1);
                    break;
                }
            }
            // Each pass moves counterPrinting one step forward and stops at the first page that
            // has content, or at the end of the run. Only the last value written to HasMorePages
            // counts. For example, with no communicator, keys present, and radio devices with
            // isRRKomm set, page 0 is followed by 1 and then 2 in one loop, stopping on keys; the
            // next call goes to 3, and the call after that ends the run.
            bool searching = true;
            while (searching)
            {
                switch (this.counterPrinting)
                {
                    // Page 1 is kept only when a communicator is present; otherwise the next pass
                    // skips it.
                    case 0:
                        this.counterPrinting = 1;
                        e.HasMorePages = true;
                        if (this.isGSMKomm1 != "")
                        {
                            searching = false;
                        }
                        break;

                    // The keys page is kept only when keyCount is non-zero; otherwise the loop
                    // goes on to the radio decision.
                    case 1:
                        this.counterPrinting = 2;
                        e.HasMorePages = true;
                        if (keyCount != 0)
                        {
                            searching = false;
                        }
                        break;

                    // The radio page needs both counted devices and isRRKomm. Failing either ends
                    // the run here, and resetting the counter to 0 makes the next print start from
                    // page 0.
                    case 2:
                        if (radioDeviceCount != 0)
                        {
                            if (this.isRRKomm)
                            {
                                this.counterPrinting = 3;
                                e.HasMorePages = true;
                                searching = false;
                            }
                            else
                            {
                                this.counterPrinting = 0;
                                e.HasMorePages = false;
                                searching = false;
                            }
                        }
                        else
                        {
                            this.counterPrinting = 0;
                            e.HasMorePages = false;
                            searching = false;
                        }
                        break;

                    // The radio page is always the last page, so the counter goes back to 0 and
                    // printing stops.
                    case 3:
                        this.counterPrinting = 0;
                        e.HasMorePages = false;
                        searching = false;
                        break;
                }
            }
        }
    }
}
