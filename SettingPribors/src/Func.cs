/*
 * Static helpers for the rest of the program. They cover Jet database access through OLE DB,
 * conversion between single-byte Cyrillic text and strings, two device-type code mappings, bit and
 * byte packing, and building checksummed 23-byte write packets. The database helpers other than
 * getImgOfDb catch exceptions and report failure as an empty view, -1 or nothing at all, so
 * callers must check results rather than rely on exceptions. Packet helpers share one checksum
 * rule: the last byte of an array is its checksum slot and is left out of the sum.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Windows.Forms;

namespace SettingPribors
{
    class Func
    {
        public static string getDirDB(string connStr)
        {
            // Keeps every part up to the last backslash with its separator, so "C:\data\base.mdb"
            // gives "C:\data\". Input with no backslash gives "".
            string dirDB = "";
            string[] parts = connStr.Split('\\');
            for (int i = 0; i < parts.Length - 1; i++)
            {
                dirDB += parts[i].ToString() + "\\";
            }
            return dirDB;
        }
        public static string convertIdentif(string identif)
        {
            string identifOut = "";
            // Reverses the order of two-character groups, so "A1B2C3" becomes "C3B2A1". The length
            // must be even; with an odd length the last step would start at index -1, and
            // Substring throws.
            for (int i = identif.Length; i >= 1; i = i - 2)
            {
                identifOut += identif.Substring(i - 2, 2);
            }
            return identifOut;
        }
        public static string GetConnectionString(string dirDB)
        {
            // Builds a Jet 4.0 OLE DB connection string with dirDB as the data source and a fixed
            // database password.
            string ConnStr = "Provider=Microsoft.JET.OLEDB.4.0; User ID=admin;Data source=" + dirDB + ";Jet OLEDB:Database Password='<DB_PASSWORD>'";
            return ConnStr;
        }
        public static DataView getSelectDb(OleDbConnection conn, string query)
        {
            DataTable dt = new DataTable();
            try
            {
                //Create command and Data Adapter for use in filling dataset     
                OleDbCommand cmd = new OleDbCommand(query, conn);
                OleDbDataAdapter da = new OleDbDataAdapter(cmd);
                // Fill opens and closes a closed connection itself. On an OleDbException the catch
                // leaves dt empty, so the caller gets an empty view instead of an exception.
                da.Fill(dt);
            }
            catch (OleDbException)
            {
            }
            return new DataView(dt);
        }
        public static void getUpdateDb(OleDbConnection conn, string query)
        {
            try
            {
                OleDbCommand oleCom = new OleDbCommand(query, conn);
                OleDbDataAdapter da = new OleDbDataAdapter();
                da.UpdateCommand = oleCom;
                // Runs the statement directly on the connection; any exception, including a closed
                // connection, is swallowed.
                da.UpdateCommand.ExecuteNonQuery();
            }
            catch
            {
            }
        }
        public static void getInsertDb(OleDbConnection conn, string query)
        {
            try
            {
                OleDbCommand oleCom = new OleDbCommand(query, conn);
                oleCom.ExecuteNonQuery();
            }
            catch
            {
            }
        }
        public static int getInsertDb(OleDbConnection conn, string query, string nameTable, string nameFieldPK)
        {
            try
            {
                // Opens the connection if needed, runs the insert, then reads Max of the key
                // column as the new row's key. Any failure in these steps returns -1.
                if (conn.State != ConnectionState.Open)
                {
                    conn.Open();
                }
                OleDbCommand oleCom = new OleDbCommand(query, conn);
                oleCom.ExecuteNonQuery();
                DataView dv = Func.getSelectDb(conn, "select Max(" + nameFieldPK + ") from " + nameTable);
                int lastKeyField = Convert.ToInt32(dv[0][0]);
                return lastKeyField;
            }
            catch
            {
                return -1;
            }
        }
        public static System.Drawing.Image getImgOfDb(OleDbConnection conn, string query)
        {
            // A blank 32x32 image is the result when the query returns no rows.
            System.Drawing.Bitmap bt = new System.Drawing.Bitmap(32, 32);
            System.Drawing.Image imgIn = System.Drawing.Image.FromHbitmap(bt.GetHbitmap());

            DataSet ds = new DataSet();
            OleDbDataAdapter da = new OleDbDataAdapter();
            da.SelectCommand = new OleDbCommand();
            da.SelectCommand.CommandText = query;
            da.SelectCommand.Connection = conn;
            da.Fill(ds);
            DataView dv = new DataView(ds.Tables[0]);
            if (dv.Count != 0)
            {
                // The first column of the first row must hold the image bytes; unlike the other
                // data helpers, errors here are not caught.
                MemoryStream ms = new MemoryStream((byte[])dv[0][0]);
                imgIn = System.Drawing.Image.FromStream(ms);
            }
            return imgIn;
        }
        public static string AsciiArrayToString(byte[] ascii)
        {
            string result = "";
            int cod;
            for (int i = 0; i < ascii.Length; i++)
            {
                // Bytes from 177 up are shifted by 848 into the Unicode Cyrillic block, for
                // example 192 becomes code point 1040. Lower bytes are used as their own code
                // points.
                if ((ascii[i] >= 177) && (ascii[i] <= 257))
                {
                    cod = ascii[i] + 848;
                }
                else
                {
                    cod = ascii[i];
                }
                result = result + char.ConvertFromUtf32(cod);
            }
            return result;
        }
        public static byte[] ToAsciiArray(string str)
        {
            System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();
            // Sizes the result by one byte per character; the loop below then overwrites every
            // byte. Replacing Ё and ё keeps the length the same, so the indexes still line up.
            byte[] arrAscii = encoding.GetBytes(str);

            str = str.Replace("Ё", "Е");
            str = str.Replace("ё", "е");

            for (int i = 0; i < str.Length; i++)
            {
                int code = char.ConvertToUtf32(str, i);
                // Cyrillic code points 1025 to 1105 move down by 848, the reverse of
                // AsciiArrayToString; any other character keeps only its low 8 bits.
                if ((code >= 1025) && (code <= 1105))
                {
                    arrAscii[i] = (byte)(char.ConvertToUtf32(str, i) - 848);
                }
                else
                {
                    arrAscii[i] = (byte)char.ConvertToUtf32(str, i);
                }
            }
            return arrAscii;
        }
        public static int convertTypeDeviceConfOfLavina(int index)
        {
            // Codes 3 and any unlisted code give 1. The reverse mapping below undoes most of
            // these, for example 4 → 36 → 4, but 5 → 2 maps back to 1.
            int type = 1;
            switch (index)
            {
                case 1:
                    type = 2;
                    break;
                case 2:
                    type = 4;
                    break;
                case 4:
                    type = 36;
                    break;
                case 5:
                    type = 2;
                    break;
                case 6:
                    type = 3;
                    break;
                case 7:
                    type = 1;
                    break;
                case 34:
                    type = 34;
                    break;
                case 3:
                    break;
            }
            return type;
        }
        public static int convertTypeDeviceLavinaOfConf(int index)
        {
            // Codes 35 and any unlisted code give 1.
            int type = 1;
            switch (index)
            {
                case 1:
                    type = 7;
                    break;
                case 2:
                    type = 1;
                    break;
                case 3:
                    type = 6;
                    break;
                case 4:
                    type = 2;
                    break;
                case 34:
                    type = 34;
                    break;
                case 36:
                    type = 4;
                    break;
                case 35:                  
                    break;
            }
            return type;
        }
        public static byte convertTemperatureInByte(int t)
        {
            // Stores the value in two's complement, for example -5 becomes 251. Values outside
            // -128 to 127 keep only their low 8 bits.
            return unchecked((byte)(sbyte)t);
        }
        public static int convertByteInTemperature(byte b)
        {
            return unchecked((sbyte)b);
        }

        public static byte[] fillArrayByte(byte[] b, int value)
        {
            // Fills the array in place and returns the same array; the value is cut to its low 8
            // bits.
            for (int i = 0; i < b.Length; i++)
            {
                b[i] = (byte)value;
            }
            return b;
        }
        public static int[] fillArrayInt(int[] b, int value)
        {
            for (int i = 0; i < b.Length; i++)
            {
                b[i] = value;
            }
            return b;
        }
        public static bool comparArr(byte[] b1, byte[] b2)
        {
            bool equals = true;
            int nummElem = 0;
            // Arrays of different length are unequal. Otherwise every position is compared, and
            // the result is false if any position differs. A null argument throws.
            if (b1.Length == b2.Length)
            {
                foreach (byte oneByteb1 in b1)
                {
                    if (oneByteb1 != b2[nummElem])
                    {
                        equals = false;
                    }
                    nummElem++;
                }
            }
            else
            {
                equals = false;
            }
            return equals;
        }
        public static bool comparArrInt(int[] b1, int[] b2)
        {
            bool equals = true;
            int nummElem = 0;
            if (b1.Length == b2.Length)
            {
                foreach (int oneByteb1 in b1)
                {
                    if (oneByteb1 != b2[nummElem])
                    {
                        equals = false;
                    }
                    nummElem++;
                }
            }
            else
            {
                equals = false;
            }
            return equals;
        }

        public static int calcCheckSumm(byte[] bt)
        {
            int iSymma = 0;
            // The last byte is the checksum slot and is left out of the sum. For {07 FF 3D 00 00
            // 01 xx} the sum is 324, its low byte is 68, and the result is 255 - 68 = 187 (0xBB).
            // An empty array gives 255.
            int lengthCalc = bt.Length - 1;
            for (int i = 0; i < lengthCalc; i++)
            {
                iSymma += bt[i];
            }
            int checkSummCalc = unchecked(0xFF - (iSymma & 0xff));
            return checkSummCalc;
        }

        public static byte getByteFromInt(int b, int numm, int pos)
        {
            if (numm < 0)
            {
                numm = 0;
            }
            // Adds the field rather than OR-ing it, so bits already set in b can carry. For
            // example, b 0x01, numm 3, pos 4 gives 0x31. A negative numm counts as 0, and the
            // result keeps the low 8 bits.
            b += numm << pos;
            return (byte)b;
        }
        public static int getIntFromByte(int b, int shiftCountBit, int mask)
        {
            // Extracts a bit field, so 0x31 shifted by 4 with mask 0x0F gives 3.
            int data = (b >> shiftCountBit) & mask;
            return data;
        }

        public static string getStringFromArrByte(byte[] data)
        {
            System.Text.Encoding encoding = System.Text.Encoding.ASCII;
            // ASCII decoding turns every byte above 127 into '?'.
            string codIdentStr = encoding.GetString(data, 0, data.Length);
            return codIdentStr;
        }
        public static byte[] getPocketToWrite(byte[] bb, int nummStr)
        {
            byte[] poc = new byte[23];
            poc[0] = 23;
            poc[1] = 255;
            poc[2] = 44;
            poc[3] = 0;
            poc[4] = 0;
            // Packet layout: byte 0 is the length 23, bytes 1–4 are the fixed header, and bytes
            // 5–20 hold block nummStr of bb. For example, nummStr 2 copies bb[32..47]. Byte 21
            // stays 0 and byte 22 gets the checksum of bytes 0–21. bb needs at least (nummStr + 1)
            // * 16 bytes.
            int start = nummStr * 16;
            for (int i = 0; i < 16; i++)
            {
                poc[(i + 5)] = bb[start];
                start++;
            }
            poc[22] = (byte)Func.calcCheckSumm(poc);
            return poc;
        }
        public static string ArrStringZone(int mask, int countZone)
        {
            string zones = "";
            for (int i = 0; i < countZone; i++)
            {
                // Takes bit i of mask from byte i/8 of the machine's byte order; on a
                // little-endian machine this equals (mask >> i) & 1. For example, mask 5 with 3
                // zones gives "1, 3". More than 32 zones runs past the four bytes and throws.
                byte[] maskBytes = BitConverter.GetBytes(mask);
                int byteIndex = i / 8;
                byte b = maskBytes[byteIndex];
                int data = getIntFromByte(b, i - byteIndex * 8, 0x01);
                if (data == 1)
                {
                    if (zones != "")
                    {
                        zones += ", " + (i + 1).ToString();
                    }
                    else 
                    {
                        zones += (i + 1).ToString();
                    }
                }
            }
            return zones;
        }
    }
}
