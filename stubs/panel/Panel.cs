// Panel.cs - the panel's memory and its answers, for the panel stand-in.
// Stands in for the alarm control panel itself: its 3632-byte settings image (blocks of 16
// bytes, block n at offset (n-1)*16), the write session, the radio expander's device mailbox
// (block 54) and readout (block 55), and the live state (blocks 209-227), all kept in the image
// file. Every reply is computed from this state and the request.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace PanelStandIn
{
    static class Frame
    {
        /// <summary>
        /// Fills the last byte with the checksum: 0xFF minus the low byte of the sum of the others.
        /// </summary>
        public static byte[] Seal(byte[] f)
        {
            f[f.Length - 1] = CheckSum(f);
            return f;
        }

        public static byte CheckSum(byte[] f)
        {
            int sum = 0;
            for (int i = 0; i < f.Length - 1; i++)
                sum += f[i];
            return (byte)(0xFF - (sum & 0xFF));
        }

        public static string Hex(byte[] f)
        {
            return BitConverter.ToString(f).Replace("-", " ");
        }

        public static byte[] Token()
        {
            return Seal(new byte[] { 0x84, 0xFF, 0x64, 0 });
        }

        public static byte[] Ack()
        {
            return Seal(new byte[] { 0x04, 0xFF, 0x23, 0 });
        }

        public static byte[] Status(int status, int addr)
        {
            return Seal(new byte[] { 0x06, 0xFF, 0x23, (byte)status, (byte)addr, 0 });
        }
    }

    class Panel
    {
        public const int SizeImage = 3632;
        const int posZoneState = 3344;   // blocks 210-213: 2 bytes per zone
        const int posGsm = 3408;         // block 214: communicator type
        const int posRR = 3440;          // block 216: radio expander
        const int posVersRR = 3456;      // block 217: firmware per device type 1..16
        const int posDevices = 3472;     // blocks 218-227: 32 records of 5 bytes
        const int countDevices = 32;

        string fileImage;
        byte[] image;
        byte[] staging = null;           // the write session, from Begin to the commit

        bool learning = false;
        int[] armed = null;              // type, zone, byte 14 of the armed learn command
        int learnType = -1;              // a device that a test presents (learn hook)
        byte[] learnId = null;
        Dictionary<int, byte[]> identities = new Dictionary<int, byte[]>();
        int z = 38, p = 3;               // radio timing
        int selected = 0;                // device address shown in block 55
        bool rrSettingError = false;
        Random rnd = new Random();

        public bool _rebooting { get; set; }

        public Panel(string fileImage)
        {
            this.fileImage = fileImage;
            if (File.Exists(fileImage))
            {
                image = File.ReadAllBytes(fileImage);
                if (image.Length != SizeImage)
                    throw new IOException(fileImage + " holds " + image.Length + " bytes, not " + SizeImage);
                Console.WriteLine("image loaded from " + fileImage);
            }
            else
            {
                image = Seed();
                Save();
                Console.WriteLine("seed image written to " + fileImage);
            }
        }

        void Save()
        {
            File.WriteAllBytes(fileImage, image);
        }

        #region requests

        /// <summary>
        /// The answer to one well-formed frame from the PC, or null for none.
        /// </summary>
        public byte[] Handle(byte[] f)
        {
            if (f.Length == 7 && f[2] == 0x3D)
                return Read(f[5]);
            if (f.Length == 23 && f[2] == 0x2C)
                return Write(f[5], f);
            Console.WriteLine("? " + Frame.Hex(f) + ": not a command, no answer");
            return null;
        }

        byte[] Read(int block)
        {
            if (block < 1 || block > 227)
            {
                Console.WriteLine("R " + block + ": no such block, no answer");
                return null;
            }
            byte[] data = new byte[16];
            if (block == 55)
            {
                // readout of the device record chosen by the last command 4
                data[2] = (byte)z;
                data[3] = (byte)p;
                data[6] = (byte)selected;
                data[7] = 0xFF;
                if (selected < countDevices && image[posDevices + selected * 5] != 0)
                {
                    data[7] = image[posDevices + selected * 5];
                    data[9] = image[posDevices + selected * 5 + 1];
                }
                Console.WriteLine("R 55: address " + selected + (data[7] == 0xFF ? " empty" : " type " + data[7] + " zone " + data[9]));
            }
            else
            {
                Array.Copy(image, (block - 1) * 16, data, 0, 16);
                Console.WriteLine("R " + block);
            }
            byte[] r = new byte[21];
            r[0] = 0x15;
            r[1] = 0xFF;
            r[2] = 0xBD;
            r[3] = (byte)block;
            Array.Copy(data, 0, r, 4, 16);
            return Frame.Seal(r);
        }

        byte[] Write(int block, byte[] f)
        {
            if (block == 0)
            {
                switch (f[6])
                {
                    case 0:
                        staging = (byte[])image.Clone();
                        Console.WriteLine("W 0: begin (model byte " + f[8] + ", type " + f[7] + ")");
                        return Frame.Ack();
                    case 1:
                        Console.WriteLine("W 0: end of data");
                        return Frame.Ack();
                    case 3:
                        if (staging == null)
                        {
                            Console.WriteLine("W 0: commit without a session, nothing saved");
                            return null;
                        }
                        // Only the settings (blocks 1-208) come from the session; the state
                        // blocks stay live.
                        Array.Copy(staging, 0, image, 0, 208 * 16);
                        staging = null;
                        Save();
                        _rebooting = true;
                        Console.WriteLine("W 0: commit, image saved to " + fileImage + ", restarting");
                        return null;
                }
                Console.WriteLine("W 0: unknown step " + f[6] + ", no answer");
                return null;
            }
            if (block == 54)
                return Mailbox(f);
            if (block > 227)
            {
                Console.WriteLine("W " + block + ": no such block, no answer");
                return null;
            }
            if ((block >= 1 && block <= 53) || (block >= 65 && block <= 201))
            {
                if (staging != null)
                {
                    Array.Copy(f, 6, staging, (block - 1) * 16, 16);
                    Console.WriteLine("W " + block + ": staged");
                }
                else
                    Console.WriteLine("W " + block + ": no session, ignored");
            }
            else
                Console.WriteLine("W " + block + ": read-only block, ignored");
            return Frame.Ack();
        }

        /// <summary>
        /// Block 54: commands for the radio expander, byte 8 is the command.
        /// </summary>
        byte[] Mailbox(byte[] f)
        {
            switch (f[8])
            {
                case 6:
                    learning = true;
                    Console.WriteLine("W 54/6: learning on");
                    return Frame.Status(0, 0);
                case 7:
                    learning = false;
                    armed = null;
                    Console.WriteLine("W 54/7: learning off");
                    return Frame.Status(0, 0);
                case 0:
                    if (!learning)
                    {
                        Console.WriteLine("W 54/0: not learning -> 5");
                        return Frame.Status(5, 0);
                    }
                    armed = new int[] { f[13], f[15], f[14] };
                    Console.WriteLine("W 54/0: waiting for a device of type " + f[13] + " for zone " + f[15]);
                    return Frame.Status(0, 0);
                case 1:
                    return PollLearn();
                case 2:
                    Console.WriteLine("W 54/2 -> 0");
                    return Frame.Status(0, 0);
                case 3:
                    StringBuilder deleted = new StringBuilder();
                    for (int i = 9; i <= 21; i++)
                    {
                        int a = f[i];
                        if (a == 0xFF || a >= countDevices)
                            continue;
                        Array.Clear(image, posDevices + a * 5, 5);
                        identities.Remove(a);
                        deleted.Append(" " + a);
                    }
                    Save();
                    Console.WriteLine("W 54/3: deleted" + (deleted.Length == 0 ? " nothing" : deleted.ToString()));
                    return Frame.Status(0, 0);
                case 4:
                    selected = f[21];
                    Console.WriteLine("W 54/4: address " + selected + " selected for block 55");
                    return Frame.Status(0, 0);
                case 5:
                    if (rrSettingError)
                    {
                        rrSettingError = false;
                        Console.WriteLine("W 54/5: radio timing not written -> 9");
                        return Frame.Status(9, 0);
                    }
                    z = f[20];
                    p = f[21];
                    Console.WriteLine("W 54/5: radio timing z=" + z + " p=" + p);
                    return Frame.Status(0, 0);
            }
            Console.WriteLine("W 54/" + f[8] + ": unknown command, no answer");
            return null;
        }

        /// <summary>
        /// Command 1: has a device been presented since the last poll?
        /// </summary>
        byte[] PollLearn()
        {
            if (!learning)
            {
                Console.WriteLine("W 54/1: not learning -> 5");
                return Frame.Status(5, 0);
            }
            if (learnType < 0)
                return Frame.Status(4, 0);

            int type = learnType;
            byte[] id = learnId;
            learnType = -1;
            learnId = null;

            int addr = -1;
            for (int a = 0; a < countDevices && addr < 0; a++)
                if (image[posDevices + a * 5] == 0)
                    addr = a;
            if (addr < 0)
            {
                Console.WriteLine("W 54/1: no free address -> 1");
                return Frame.Status(1, 0);
            }
            if (armed == null || armed[0] != type)
            {
                Console.WriteLine("W 54/1: device of type " + type + " does not match -> 2");
                return Frame.Status(2, 0);
            }
            foreach (KeyValuePair<int, byte[]> known in identities)
            {
                if (Frame.Hex(known.Value) == Frame.Hex(id))
                {
                    Console.WriteLine("W 54/1: device " + Frame.Hex(id) + " already at address " + known.Key + " -> 6");
                    return Frame.Status(6, 0);
                }
            }

            int pos = posDevices + addr * 5;
            image[pos] = (byte)type;
            image[pos + 1] = (byte)armed[1];
            image[pos + 2] = 0x03;
            image[pos + 3] = 0;
            image[pos + 4] = type >= 1 && type <= 16 ? image[posVersRR + type - 1] : (byte)0;
            identities[addr] = id;
            Save();
            Console.WriteLine("W 54/1: device " + Frame.Hex(id) + " of type " + type + " added at address " + addr);
            if (type == 10)
            {
                // a key fob reports its code with the address
                byte[] r = new byte[14];
                r[0] = 0x0E;
                r[1] = 0xFF;
                r[2] = 0x23;
                r[3] = 3;
                r[4] = (byte)addr;
                Array.Copy(id, 0, r, 5, 7);
                return Frame.Seal(r);
            }
            return Frame.Status(3, addr);
        }

        #endregion

        #region test hooks

        /// <summary>
        /// Runs one test command. Returns the packets to send (maybe none); the text goes to the log.
        /// </summary>
        public List<byte[]> Hook(string line)
        {
            List<byte[]> send = new List<byte[]>();
            string[] w = line.Trim().Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0)
                return send;
            try
            {
                switch (w[0])
                {
                    case "key":
                        {
                            // key <14 hex> [type byte]: a Touch Memory key at the reader
                            byte[] k = ParseHex(w[1], 7);
                            byte[] r = new byte[w.Length > 2 ? 13 : 12];
                            r[0] = (byte)(0x80 | r.Length);
                            r[1] = 0xFF;
                            r[2] = 0x68;
                            Array.Copy(k, 0, r, 3, 7);
                            if (w.Length > 2)
                                r[11] = ParseHex(w[2], 1)[0];
                            send.Add(Frame.Seal(r));
                            break;
                        }
                    case "pin":
                        {
                            // pin <digits>: 02 01, then the digits reversed and padded with F
                            string digits = w[1];
                            if (digits.Length == 0 || digits.Length > 10 || digits.Trim("0123456789".ToCharArray()) != "")
                                throw new FormatException("1 to 10 digits");
                            char[] rev = digits.ToCharArray();
                            Array.Reverse(rev);
                            string hex = "0201" + new string(rev).PadLeft(10, 'F');
                            byte[] r = new byte[12];
                            r[0] = 0x8C;
                            r[1] = 0xFF;
                            r[2] = 0x68;
                            Array.Copy(ParseHex(hex, 7), 0, r, 3, 7);
                            send.Add(Frame.Seal(r));
                            break;
                        }
                    case "learn":
                        {
                            // learn <type> [14 hex]: a radio device asks to be learned
                            // the id is parsed first, so a bad command leaves no half-presented device
                            int type = int.Parse(w[1]);
                            if (w.Length > 2)
                                learnId = ParseHex(w[2], 7);
                            else
                            {
                                learnId = new byte[7];
                                rnd.NextBytes(learnId);
                            }
                            learnType = type;
                            Console.WriteLine("device of type " + learnType + " with id " + Frame.Hex(learnId) + " presented");
                            break;
                        }
                    case "zone":
                        {
                            // zone <n 1..32> <state 0..7> <type 0 security|1 fire> <volts>
                            int n = int.Parse(w[1]);
                            if (n < 1 || n > 32)
                                throw new FormatException("zone 1..32");
                            int pos = posZoneState + (n - 1) * 2;
                            image[pos] = (byte)((int.Parse(w[2]) & 7) | ((int.Parse(w[3]) & 1) << 3));
                            image[pos + 1] = Volts(w[4]);
                            Changed("zone " + n + " state " + Frame.Hex(new byte[] { image[pos], image[pos + 1] }));
                            break;
                        }
                    case "tamper":
                        SetBit(3337, 2, w[1] == "1");
                        Changed("case " + (w[1] == "1" ? "open" : "closed"));
                        break;
                    case "power":
                        // power <220 V 1|0> <battery 1|0> [battery volts]; in the image 0 = present
                        SetBit(3336, 0, w[1] != "1");
                        SetBit(3336, 1, w[2] != "1");
                        if (w.Length > 3)
                            image[3338] = Volts(w[3]);
                        Changed("power " + Frame.Hex(new byte[] { image[3336], image[3338] }));
                        break;
                    case "gsm":
                        image[posGsm] = w[1] == "none" ? (byte)0x00 : w[1] == "gt" ? (byte)0x79 : w[1] == "search" ? (byte)0xFF : Bad("none|gt|search");
                        Changed("communicator " + image[posGsm].ToString("X2"));
                        break;
                    case "rr":
                        image[posRR] = w[1] == "none" ? (byte)0x00 : w[1] == "present" ? (byte)0x7A : Bad("none|present");
                        Changed("radio expander " + image[posRR].ToString("X2"));
                        break;
                    case "dev":
                        {
                            // dev <address> flags <hex>
                            int a = int.Parse(w[1]);
                            if (a < 0 || a >= countDevices || w[2] != "flags")
                                throw new FormatException("dev <0..31> flags <hex>");
                            image[posDevices + a * 5 + 2] = ParseHex(w[3], 1)[0];
                            Changed("device " + a + " flags " + w[3]);
                            break;
                        }
                    case "rrsetting-error":
                        rrSettingError = true;
                        Console.WriteLine("the next radio timing write will fail");
                        break;
                    case "badcs":
                        {
                            // an idle token whose checksum is off by one
                            byte[] t = Frame.Token();
                            t[3]++;
                            send.Add(t);
                            break;
                        }
                    default:
                        Console.WriteLine("unknown command: " + line.Trim() + " (see the usage note in Program.cs)");
                        break;
                }
            }
            catch (Exception e)
            {
                if (e is FormatException || e is IndexOutOfRangeException || e is OverflowException)
                    Console.WriteLine("bad command: " + line.Trim() + " (" + e.Message + ")");
                else
                    throw;
            }
            return send;
        }

        void Changed(string what)
        {
            Save();
            Console.WriteLine(what);
        }

        void SetBit(int pos, int bit, bool on)
        {
            if (on)
                image[pos] |= (byte)(1 << bit);
            else
                image[pos] &= (byte)~(1 << bit);
        }

        static byte Volts(string v)
        {
            return (byte)Math.Round(double.Parse(v, CultureInfo.InvariantCulture) * 10);
        }

        static byte Bad(string expected)
        {
            throw new FormatException(expected);
        }

        static byte[] ParseHex(string s, int count)
        {
            if (s.Length != count * 2)
                throw new FormatException(count * 2 + " hex digits");
            byte[] b = new byte[count];
            for (int i = 0; i < count; i++)
                b[i] = byte.Parse(s.Substring(i * 2, 2), NumberStyles.HexNumber);
            return b;
        }

        #endregion

        #region seed image

        /// <summary>
        /// The image a new panel starts with: an 8-zone radio model with a GSM communicator and a
        /// radio expander, and settings in every area, so that every job has something to show.
        /// </summary>
        static byte[] Seed()
        {
            byte[] img = new byte[SizeImage];

            // communicator (blocks 1-38)
            img[48] = 1;        // tone dialling
            img[49] = 5;        // wait for answer 5 s
            img[50] = 2;        // two SIM cards
            img[51] = 10;       // SIM switch time
            img[52] = 17;       // object number
            img[53] = 1;        // ask for password: never
            img[55] = 1;        // remote control allowed
            img[56] = 7;        // microphone
            img[57] = 1;        // queries over the phone line
            img[58] = 0x05;     // zones 1 and 3 answer on the phone line
            Text(img, 60, "*100#", 10, true);  // balance query SIM 1
            img[91] = 0xFF;     // no balance query for SIM 2
            img[90] = 60;       // report again after 60 min
            img[101] = 12;      // voice messages live 1 h
            img[102] = unchecked((byte)(sbyte)-10);  // sensor 1: -10..45 °C
            img[103] = 45;
            img[106] = 0;       // sensor 2: 0..60 °C
            img[107] = 60;
            img[110] = 30;      // lowest balance SIM 1
            img[111] = 0;
            img[114] = 0x01;    // user 1 not told of GSM loss
            img[118] = 0x03;    // zones 1 and 2 armed remotely

            // GSM users, 32 bytes each at 120; only the first is set
            for (int k = 0; k < 16; k++)
                img[120 + k * 32] = 0xFF;
            byte[] phone = new byte[] { 0xFB, 7, 9, 1, 6, 1, 2, 3, 4, 5, 6, 7 };
            for (int i = 0; i < 15; i++)
                img[120 + i] = i < phone.Length ? phone[i] : (byte)0xFF;
            img[120 + 15] = 0xFF;        // channel GSM
            img[120 + 16] = 3;           // dial for 1 min
            img[120 + 17] = 0x3F;        // events
            img[120 + 21] = 0x07;        // zones 1-3
            img[120 + 23] = 1;           // bound to key 1
            Text(img, 120 + 24, "4321", 6, true);  // password
            img[120 + 31] = 1;           // SMS, then voice

            // zone names, 14 bytes each at 632, in the 8-bit Cyrillic encoding
            string[] names = new string[] { "Вход", "Коридор", "Склад", "Офис 12", "Garage", "Подвал", "Окна", "Касса" };
            for (int i = 0; i < names.Length; i++)
                Text(img, 632 + i * 14, names[i], 14, false);

            // keys, 16 bytes each at 1024: a Touch Memory key for partition 1 and a PIN for partition 2
            byte[] key1 = new byte[] { 0x01, 0x5E, 0x3A, 0x7C, 0x12, 0x00, 0x00 };
            Array.Copy(key1, 0, img, 1024, 7);
            img[1024 + 7] = 1;
            img[1024 + 8] = 0x03;        // zones 1, 2
            img[1024 + 15] = 1;
            byte[] pin = new byte[] { 0x02, 0x01, 0xFF, 0xFF, 0xFF, 0x43, 0x21 };  // PIN 1234
            Array.Copy(pin, 0, img, 1040, 7);
            img[1040 + 7] = 3;
            img[1040 + 8] = 0x0C;        // zones 3, 4
            img[1040 + 15] = 2;

            // zones, 4 bytes each at 3072: mode, delays and partition differ
            byte[,] zones = new byte[,] {
                { 0x11, 0x01, 0, 0 },    // mode 1, arming delay 1, partition 1
                { 0x18, 0x01, 0, 0 },    // mode 1, silent, partition 1
                { 0x24, 0x02, 1, 0 },    // mode 2, siren delay with notice, partition 2
                { 0x00, 0x82, 0, 0 },    // mode 0, 24-hour, partition 2
                { 0x70, 0x03, 0, 0 },    // mode 3, ПЦН bit, partition 3
                { 0x10, 0x03, 0, 1 },    // type 4, partition 3
                { 0x12, 0x04, 0, 0 },    // mode 1, arming delay 2, partition 4
                { 0x20, 0x05, 0, 0 } };  // mode 2, partition 5
            for (int i = 0; i < zones.GetLength(0); i++)
                for (int j = 0; j < 4; j++)
                    img[3072 + i * 4 + j] = zones[i, j];

            // general settings at 3200
            img[3200] = 0x0D;   // ПЦН1 mode 1, ПЦН2 mode 3
            img[3201] = 0x6B;   // fault on ПЦН1, on 220 V loss, sound, auto-restore, bit 6
            img[3202] = 0x02;   // ПЦН3 mode 2

            // identity (block 209)
            img[3328] = (byte)'8';      // 8 zones
            img[3329] = 0x01;
            img[3330] = (byte)'R';      // radio model
            img[3332] = (byte)'2';      // hardware 12, low digit first
            img[3333] = (byte)'1';
            img[3334] = (byte)'5';      // firmware 05
            img[3335] = (byte)'0';
            img[3336] = 0x00;           // 220 V and battery present
            img[3337] = 0x00;
            img[3338] = 0x87;           // battery 13.5 V
            img[3339] = 0x00;
            Array.Copy(BitConverter.GetBytes(1234567), 0, img, 3340, 4);  // serial number

            // zone states: normal, 9.0 V and up
            for (int i = 0; i < 8; i++)
            {
                img[posZoneState + i * 2] = 0x01;
                img[posZoneState + i * 2 + 1] = (byte)(90 + i);
            }

            // GSM communicator GT
            img[posGsm] = 0x79;
            img[posGsm + 1] = 1;        // hardware
            img[posGsm + 2] = 5;        // firmware
            img[3413] = 0x16;           // 22 °C
            Text(img, 3414, "MTS", 8, false);
            img[3422] = 0xFF;           // balance not asked yet
            img[3423] = 0xFF;
            img[3424] = 20;             // GSM level
            img[3425] = unchecked((byte)(sbyte)-127);  // no second sensor
            Text(img, 3426, "MEGAFON", 8, false);
            img[3434] = 150;            // balance 150
            img[3435] = 0;
            img[3436] = 12;

            // radio expander present, firmware 5, device firmware per type
            img[posRR] = 0x7A;
            img[posRR + 2] = 5;
            byte[] vers = new byte[] { 3, 4, 0, 2, 5, 6, 6, 6, 0, 7, 2, 0, 0, 0, 0, 0 };
            Array.Copy(vers, 0, img, posVersRR, 16);
            return img;
        }

        /// <summary>
        /// Writes text in the panel's 8-bit encoding (Cyrillic letter = char - 848), padded with
        /// zeros, or ended with 0xFF ('я') where the field uses that end mark.
        /// </summary>
        static void Text(byte[] img, int pos, string s, int size, bool endFF)
        {
            s = s.Replace('Ё', 'Е').Replace('ё', 'е');
            for (int i = 0; i < size; i++)
            {
                if (i < s.Length)
                    img[pos + i] = (byte)(s[i] >= 'А' && s[i] <= 'я' ? s[i] - 848 : s[i]);
                else if (i == s.Length && endFF)
                    img[pos + i] = 0xFF;
                else
                    img[pos + i] = 0;
            }
        }

        #endregion
    }
}
