/*
 * Keeps the settings of a zone panel and its communicator, and moves them between three forms:
 * option lists for grid cells, a byte image of device memory, and rows of the station database.
 * The create methods must run first, because unpacking, loading and editing all index into the
 * zone, partition, key, user, radio and modem lists, and most of them cast modem 0 to ModemGSM.
 * convertArrInField unpacks an image into these lists and fields, and convertFieldInByte packs
 * them back at the same offsets and writes the checksum last. createPriborDB inserts or updates
 * the device's rows, found by serial number, and fillFieldInDB reads the same rows and byte
 * layouts back. controlField rebuilds the shared nv list and typeControl for one grid cell per
 * call.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Data;
using System.Data.OleDb;

namespace SettingPribors
{
    /// <summary>
    /// Panel settings object. It holds the editable fields and converts them to and from the device
    /// memory image. It also writes and reads them as rows of the monitoring station's database
    /// tables.
    /// </summary>
    [Serializable]
    public class Granit:Pribor
    {

        #region Наборы полей

        /// <summary>
        /// Caption lists for the editor grids, one arrFieldObj per grid row or column. getArrField
        /// builds each of them except arrFieldModemIP, which is set only through its property. A
        /// list that has not been built stays null.
        /// </summary>
        private List<arrFieldObj> arrFieldGen;  // Питание
        private List<arrFieldObj> arrFieldLine; // Шлейфы
        private List<arrFieldObj> arrFieldKey;  // Ключи
        private List<arrFieldObj> arrFieldModemIP;  // Модем
        private List<arrFieldObj> arrFieldModemGen; // Модем
        private List<arrFieldObj> arrFieldModemBalans;  // Модем
        private List<arrFieldObj> arrFieldModemTemper;  // Модем
        private List<arrFieldObj> arrFieldUsers;    // Пользователя
        /// <summary>
        /// Captions for the status tables rather than for settings. No method in this class reads
        /// or writes the status values these captions describe.
        /// </summary>
        private List<arrFieldObj> arrFieldStateLine;
        private List<arrFieldObj> arrFieldStateKomm;
        private List<arrFieldObj> arrFieldStateFailure;
        private List<arrFieldObj> arrFieldStateDevice;

        #endregion

        /// <summary>
        /// Sensor types loaded by createArrTypeDevice. fillFieldInDB looks up each stored sensor's
        /// name here by type code, so this list must be filled before loading a device.
        /// </summary>
        private List<TypeDevice> arrTypeDevice;

        #region Списки

        /// <summary>
        /// One entry per zone, with the list index equal to the zone id. createArrLine sizes it to
        /// countZone, and packing and unpacking walk it in order. Its length therefore sets how
        /// many 4-byte zone records and 14-byte names are handled.
        /// </summary>
        private List<LinesIN> arrLineIn;    // Список шлейфов
        /// <summary>
        /// Radio sensor slots. createArrRR makes 32 of them, and fillFieldInDB indexes them by
        /// sensor number. createPriborDB groups them by _nummLine, the 1-based zone number.
        /// </summary>
        private List<RR> arrRR;             // Список РР
        /// <summary>
        /// Only element 0 is read by packing, unpacking and the database code. createArrModem
        /// leaves exactly one modem in the list.
        /// </summary>
        private List<Modem> arrModem;       // Список модемов
        /// <summary>
        /// Key slots. Slot n sits at index n - 1, and n is also the НОМЕР_КЛЮЧА used in the
        /// database.
        /// </summary>
        private List<Key> arrKey;           // Список ключей
        /// <summary>
        /// Partition n sits at index n - 1. Each one holds a 12-entry _arrZone array of 0/1 flags,
        /// one flag per zone.
        /// </summary>
        private List<Partition> arrPartition; // Список разделов
        /// <summary>
        /// User records, 16 of them after createArrUsers. Each takes 32 bytes from offset 120 in
        /// the communicator block, and user i owns bit i of the GSM-loss word.
        /// </summary>
        private List<Users> arrUsers;       // Список пользователей
        /// <summary>
        /// Shared option list. controlField and createListEventKomm clear and refill it, so a
        /// caller must read it before the next such call.
        /// </summary>
        private List<NV> nv;

        #endregion

        #region Номера баз данных
        /// <summary>
        /// Key of the device's БЛОК row. createPriborDB sets it and then uses it for output,
        /// partition and zone rows.
        /// </summary>
        private int idBlock;
        /// <summary>
        /// Set to 1 to switch on the Lavina options. Zone names are then written as plain numbers,
        /// phone choices come from station channels, station numbers get every event, and SIM
        /// numbers are loaded back. The flag is also stored in byte 1024 of ДАННЫЕ2 on insert.
        /// </summary>
        private int isDBLavina;
        /// <summary>
        /// Database version. It decides which МОДЕМ columns are written and read. With a value
        /// below 630, fillFieldInDB reads no communicator data at all.
        /// </summary>
        private int verDB;
        #endregion


        #region Переменные

        /// <summary>
        /// Editor kind for the last cell prepared by controlField: "ComboBox", "TextBox",
        /// "ComboBoxText" or "". A case that sets nothing leaves the value from the previous call
        /// in place.
        /// </summary>
        private string typeControl;
        /// <summary>
        /// Zone count of the panel. It sizes arrLineIn and arrPartition and bounds the zone loops
        /// in packing and in partition assignment. It also maps to the ПРИБОР type code: 3, 5, 8
        /// and 12 give 24, 25, 26 and 27.
        /// </summary>
        private int countZone;  
        private int pcn1mode;   // Режим реле ПЦН1
        private int pcn2mode;   // Режим реле ПЦН2
        private int pcn3;   // ПЦН3
        private int numFaultPcn;   // Выдать неисправность если реле ПЦН1 не пашет - 0 да, 1 нет
        private int fault220;   // Выдавать неиправность 220В - 0 да, 1 нет
        private int faultSir; 
        private int zv;  // Звуковое подтверждение сдачи/взятия с ключа 0 - нет, 1 - да
        private int fireZv; // Ограничение звучания сирены при пожаре 0 - да, 1 - сирена звучит 10 мин
        private int autoSet;    // Автовозврат для охранных зон 0 - нет, 1 - да
        private int fireNoGet;  // Разрешение выдачи сигнала вернимание на ПЦН 0 - да, 1 - нет
        private bool kommRR;    // Коммуникатор принимает РР true - да
        /// <summary>
        /// Key of the ОБЪЕКТ row. controlField offers КОД_ОБЪЕКТА values labelled with
        /// НОМЕР_ОБЪЕКТА. createPriborDB writes this key into БЛОК, РАЗДЕЛ and ЗОНА and uses it to
        /// look up the enterprise and the workplace.
        /// </summary>
        private int nummObj;    // Номерр объекта
        /// <summary>
        /// SIM phone numbers, stored as КАНАЛ.ТЕЛЕФОН on channels 1 and 2 of the device's
        /// communicator. fillFieldInDB reads them back only when isDBLavina is 1.
        /// </summary>
        private string nummSim1 = "";    // Номер сим в слоте 1
        private string nummSim2 = "";    // Номер сим в слоте 2
        /// <summary>
        /// Stored as ПРИБОР.РЕЖИМ, 1 for true and 0 for false, both on insert and on update.
        /// </summary>
        private bool typeRRPribor;
        /// <summary>
        /// Only copied into the Container. createPriborDB declares a local variable with the same
        /// name for the type code, so it never changes this field.
        /// </summary>
        private string typePribor;
        #endregion


        #region Свойства


        /// <summary>
        /// These properties return the lists themselves, not copies. Changes made through them are
        /// exactly what packing and the database writes use.
        /// </summary>
        public List<LinesIN> _arrLineIN
        {
            get
            { return arrLineIn; }
            set
            { arrLineIn = value; }
        }

        public List<RR> _arrRR
        {
            get
            { return arrRR; }
            set
            { arrRR = value; }
        }

        public List<Modem> _arrModem
        {
            get
            { return arrModem; }
            set
            { arrModem = value; }
        }

        public List<Key> _arrKey
        {
            get
            { return arrKey; }
            set
            { arrKey = value; }
        }

        public List<Users> _arrUsers
        {
            get
            { return arrUsers; }
            set
            { arrUsers = value; }
        }

        public List<TypeDevice> _arrTypeDevice
        {
            get
            { return arrTypeDevice; }
            set
            { arrTypeDevice = value; }
        }

        public List<Partition> _arrPartition
        {
            get
            { return arrPartition; }
            set
            { arrPartition = value; }
        }
        public List<arrFieldObj> _arrFieldGen
        {
            get
            { return arrFieldGen; }
            set
            { arrFieldGen = value; }
        }

        public List<arrFieldObj> _arrFieldLine
        {
            get
            { return arrFieldLine; }
            set
            { arrFieldLine = value; }
        }

        public List<arrFieldObj> _arrFieldModemIP
        {
            get
            { return arrFieldModemIP; }
            set
            { arrFieldModemIP = value; }
        }

        public List<arrFieldObj> _arrFieldModemGen
        {
            get
            { return arrFieldModemGen; }
            set
            { arrFieldModemGen = value; }
        }

        public List<arrFieldObj> _arrFieldModemBalans
        {
            get
            { return arrFieldModemBalans; }
            set
            { arrFieldModemBalans = value; }
        }

        public List<arrFieldObj> _arrFieldModemTemper
        {
            get
            { return arrFieldModemTemper; }
            set
            { arrFieldModemTemper = value; }
        }

        public List<arrFieldObj> _arrFieldUsers
        {
            get
            { return arrFieldUsers; }
            set
            { arrFieldUsers = value; }
        }

        public List<arrFieldObj> _arrFieldStateLine
        {
            get
            { return arrFieldStateLine; }
            set
            { arrFieldStateLine = value; }
        }

        public List<arrFieldObj> _arrFieldStateKomm
        {
            get
            { return arrFieldStateKomm; }
            set
            { arrFieldStateKomm = value; }
        }

        public List<arrFieldObj> _arrFieldStateFailure
        {
            get
            { return arrFieldStateFailure; }
            set
            { arrFieldStateFailure = value; }
        }

        public List<arrFieldObj> _arrFieldStateDevice
        {
            get
            { return arrFieldStateDevice; }
            set
            { arrFieldStateDevice = value; }
        }

        public List<NV> _arrNV
        {
            get 
            { return nv; }
            set
            { nv = value; }
        }

        /// <summary>
        /// Must be set before createPriborDB or fillFieldInDB. With 630 or 631 only МОДЕМ.ДАННЫЕ is
        /// used. Any value above 631 also stores and reads the full communicator block in ДАННЫЕ2.
        /// </summary>
        public int _verDB	// Проверка версии базы данных
        {
            get
            { return verDB; }
            set
            { verDB = value; }
        }

        /// <summary>
        /// Wraps the base class field. createPriborDB overwrites it with the found or newly
        /// inserted ПРИБОР key, while fillFieldInDB takes the key as a parameter instead.
        /// </summary>
        public int _idPribor
        {
            get 
            { return idPribor; }
            set
            { idPribor = value; }
        }

        /// <summary>
        /// Serial number, written as ЗАВОДСКОЙ_НОМЕР. createPriborDB searches undeleted devices by
        /// it to choose between update and insert, so it must be set before that call.
        /// </summary>
        private int identifPribor = -1;

        /// <summary>
        /// Write-only. GetContainer and createPriborDB read the field directly.
        /// </summary>
        public int _identifPribor
        {
            set 
            { identifPribor = value; }
        }

        public int _isDBLavina
        {
            get
            { return isDBLavina; }
            set
            { isDBLavina = value; }
        }

        /// <summary>
        /// Write-only. fillFieldInDB also sets the field, taking КОД_ОБЪЕКТА from the ПРИБОР row.
        /// </summary>
        public int _nummObj
        {
            set
            { nummObj = value; }
        }

        public string _nummSim1
        {
            get
            { return nummSim1; }
            set
            { nummSim1 = value; }
        }

        public string _nummSim2
        {
            get
            { return nummSim2; }
            set
            { nummSim2 = value; }
        }

        public int _pcn1mode
        {
            get
            { return pcn1mode; }
            set
            { pcn1mode = value; }
        }

        public string _typeControl
        {
            get
            { return typeControl; }
            set
            { typeControl = value; }
        }

        public int _pcn2mode
        {
            get
            { return pcn2mode; }
            set
            { pcn2mode = value; }
        }

        public int _pcn3
        {
            get
            { return pcn3; }
            set
            { pcn3 = value; }
        }

        public int _numFaultPcn
        {
            get
            { return numFaultPcn; }
            set
            { numFaultPcn = value; }
        }

        public int _fault220
        {
            get
            { return fault220; }
            set
            { fault220 = value; }
        }

        public int _faultSir
        {
            get
            { return faultSir; }
            set
            { faultSir = value; }
        }

        public int _zv
        {
            get
            { return zv; }
            set
            { zv = value; }
        }
        public int _fireZv
        {
            get
            { return fireZv; }
            set
            { fireZv = value; }
        }

        public int _autoSet
        {
            get
            { return autoSet; }
            set
            { autoSet = value; }
        }

        public int _fireNoGet
        {
            get
            { return fireNoGet; }
            set
            { fireNoGet = value; }
        }
        public string _typePribor
        {
            get
            { return typePribor; }
            set
            { typePribor = value; }
        }

        public bool _typeRRPribor
        {
            get
            { return typeRRPribor; }
            set
            { typeRRPribor = value; }
        }

        /// <summary>
        /// Communicator type texts carried into the Container. createArrModem takes its komm1 value
        /// as a parameter and does not read this field.
        /// </summary>
        private string komm1 = "";
        private string komm2 = "";

        public string _komm1
        {
            get
            { return komm1; }
            set
            { komm1 = value; }
        }

        public string _komm2
        {
            get
            { return komm2; }
            set
            { komm2 = value; }
        }

        public bool _kommRR
        {
            get 
            { return kommRR; }
            set
            { kommRR = value; }
        }

        #endregion

        #region Методы для класса Granit

        /// <summary>
        /// Only zone and relay settings are taken here. Lists start empty and are filled by the
        /// create methods.
        /// </summary>
        public Granit(int countZone, int idPribor, string definition, int pcn1mode, int pcn2mode, int pcn3, int numFaultPcn, int fault220, int faultSir, int zv, int fireZv, int autoSet, int fireNoGet)
            : base(idPribor, definition)
        {
            // The key, zone, partition, modem, user, type and radio lists are created here. The
            // caption lists from getArrField are not, and stay null until that method runs.
            arrLineIn = new List<LinesIN>();
            arrKey = new List<Key>();
            arrPartition = new List<Partition>();
            arrModem = new List<Modem>();
            arrUsers = new List<Users>();
            arrTypeDevice = new List<TypeDevice>();
            arrRR = new List<RR>();
            

            // Fields not passed in keep their defaults until set through properties or database
            // calls: identifPribor -1, empty SIM and komm texts, and nummObj, isDBLavina, verDB
            // and idBlock at 0.
            this.countZone = countZone;
            this.idPribor = idPribor;
            this.definition = definition;
            this.pcn1mode = pcn1mode;
            this.pcn2mode = pcn2mode;
            this.pcn3 = pcn3;
            this.numFaultPcn = numFaultPcn;
            this.fault220 = fault220;
            this.faultSir = faultSir;
            this.zv = zv;
            this.fireZv = fireZv;
            this.autoSet = autoSet;
            this.fireNoGet = fireNoGet;
            // Every caller shares this single nv list, because controlField and
            // createListEventKomm clear and refill it rather than replacing it.
            nv = new List<NV>();
        }

        /// <summary>
        /// Copies all state into a Container. Null lists become empty lists. Each modem goes to the
        /// IP or GSM list by its runtime type.
        /// </summary>
        public Container GetContainer()
        {
            // Only this class's own fields are copied. verDB and the base fields idPribor and
            // definition do not go into the container.
            Container cont = new Container();
            //данные прибора для создания
            cont.idBlock = idBlock;
            cont.isDBLavina = isDBLavina;
            cont.typeControl = typeControl;
            cont.countZone = countZone;
            cont.pcn1mode = pcn1mode;
            cont.pcn2mode = pcn2mode;
            cont.pcn3 = pcn3;
            cont.numFaultPcn = numFaultPcn;
            cont.fault220 = fault220;
            cont.faultSir = faultSir;
            cont.zv = zv;
            cont.fireZv = fireZv;
            cont.autoSet = autoSet;
            cont.fireNoGet = fireNoGet;
            cont.identifPribor = identifPribor;
            cont.komm1 = komm1;
            cont.komm2 = komm2;
            cont.kommRR = kommRR;
            cont.nummObj = nummObj;
            cont.nummSim1 = nummSim1;
            cont.nummSim2 = nummSim2;
            cont.typePribor = typePribor;

            cont.arrFieldGen = new System.Collections.Generic.List<Container.sArrFieldObj>();
            cont.arrFieldLine = new System.Collections.Generic.List<Container.sArrFieldObj>();
            cont.arrFieldKey = new System.Collections.Generic.List<Container.sArrFieldObj>();
            cont.arrFieldModemIP = new System.Collections.Generic.List<Container.sArrFieldObj>();
            cont.arrFieldModemGen = new System.Collections.Generic.List<Container.sArrFieldObj>();
            cont.arrFieldModemBalans = new System.Collections.Generic.List<Container.sArrFieldObj>();
            cont.arrFieldModemTemper = new System.Collections.Generic.List<Container.sArrFieldObj>();
            cont.arrFieldUsers = new System.Collections.Generic.List<Container.sArrFieldObj>();
            cont.arrFieldStateLine = new System.Collections.Generic.List<Container.sArrFieldObj>();
            cont.arrFieldStateKomm = new System.Collections.Generic.List<Container.sArrFieldObj>();
            cont.arrFieldStateFailure = new System.Collections.Generic.List<Container.sArrFieldObj>();
            cont.arrFieldStateDevice = new System.Collections.Generic.List<Container.sArrFieldObj>();

            cont.arrTypeDevice = new System.Collections.Generic.List<Container.sTypeDevice>();
            cont.arrLineIn = new System.Collections.Generic.List<Container.sLinesIN>();
            cont.arrRR = new System.Collections.Generic.List<Container.sRR>();
            cont.arrKey = new System.Collections.Generic.List<Container.sKey>();
            cont.arrPartition = new System.Collections.Generic.List<Container.sPartition>();
            cont.arrUsers = new System.Collections.Generic.List<Container.sUsers>();
            cont.nv = new System.Collections.Generic.List<Container.sNV>();

            cont.arrModemIP = new System.Collections.Generic.List<Container.sModemIP>();
            cont.arrModemGSM = new System.Collections.Generic.List<Container.sModemGSM>();

            // Each entry converts itself through its own GetContainer, so the container holds
            // Container records, not references to these objects.
            if (arrFieldGen != null)
            {
                foreach (arrFieldObj arrfo in arrFieldGen)
                {
                    cont.arrFieldGen.Add(arrfo.GetContainer());
                }
            }
            if (arrFieldLine != null)
            {
                foreach (arrFieldObj arrfo in arrFieldLine)
                {
                    cont.arrFieldLine.Add(arrfo.GetContainer());
                }
            }
            if (arrFieldKey != null)
            {
                foreach (arrFieldObj arrfo in arrFieldKey)
                {
                    cont.arrFieldKey.Add(arrfo.GetContainer());
                }
            }
            if (arrFieldModemIP != null)
            {
                foreach (arrFieldObj arrfo in arrFieldModemIP)
                {
                    cont.arrFieldModemIP.Add(arrfo.GetContainer());
                }
            }
            if (arrFieldModemGen != null)
            {
                foreach (arrFieldObj arrfo in arrFieldModemGen)
                {
                    cont.arrFieldModemGen.Add(arrfo.GetContainer());
                }
            }
            if (arrFieldModemBalans != null)
            {
                foreach (arrFieldObj arrfo in arrFieldModemBalans)
                {
                    cont.arrFieldModemBalans.Add(arrfo.GetContainer());
                }
            }
            if (arrFieldModemTemper != null)
            {
                foreach (arrFieldObj arrfo in arrFieldModemTemper)
                {
                    cont.arrFieldModemTemper.Add(arrfo.GetContainer());
                }
            }
            if (arrFieldUsers != null)
            {
                foreach (arrFieldObj arrfo in arrFieldUsers)
                {
                    cont.arrFieldUsers.Add(arrfo.GetContainer());
                }
            }
            if (arrFieldStateLine != null)
            {
                foreach (arrFieldObj arrfo in arrFieldStateLine)
                {
                    cont.arrFieldStateLine.Add(arrfo.GetContainer());
                }
            }
            if (arrFieldStateKomm != null)
            {
                foreach (arrFieldObj arrfo in arrFieldStateKomm)
                {
                    cont.arrFieldStateKomm.Add(arrfo.GetContainer());
                }
            }
            if (arrFieldStateFailure != null)
            {
                foreach (arrFieldObj arrfo in arrFieldStateFailure)
                {
                    cont.arrFieldStateFailure.Add(arrfo.GetContainer());
                }
            }
            if (arrFieldStateDevice != null)
            {
                foreach (arrFieldObj arrfo in arrFieldStateDevice)
                {
                    cont.arrFieldStateDevice.Add(arrfo.GetContainer());
                }
            }

            if (arrTypeDevice != null)
            {
                foreach (TypeDevice td in arrTypeDevice)
                {
                    cont.arrTypeDevice.Add(td.GetContainer());
                }
            }
            if (arrLineIn != null)
            {
                foreach (LinesIN li in arrLineIn)
                {
                    cont.arrLineIn.Add(li.GetContainer());
                }
            }
            if (arrRR != null)
            {
                foreach (RR r in arrRR)
                {
                    cont.arrRR.Add(r.GetContainer());
                }
            }
            if (arrModem != null)
            {
                foreach (Modem m in arrModem)
                {
                    // Any modem that is not ModemIP is cast to ModemGSM.
                    if (m is ModemIP)
                    {
                        cont.arrModemIP.Add(((ModemIP)m).GetContainer());
                    }
                    else
                    {
                        cont.arrModemGSM.Add(((ModemGSM)m).GetContainer());
                    }
                }
            }
            if (arrKey != null)
            {
                foreach (Key k in arrKey)
                {
                    cont.arrKey.Add(k.GetContainer());
                }
            }
            if (arrPartition != null)
            {
                foreach (Partition p in arrPartition)
                {
                    cont.arrPartition.Add(p.GetContainer());
                }
            }
            if (arrUsers != null)
            {
                foreach (Users u in arrUsers)
                {
                    cont.arrUsers.Add(u.GetContainer());
                }
            }
            if (nv != null)
            {
                foreach (NV n in nv)
                {
                    cont.nv.Add(n.GetContainer());
                }
            }
            return cont;
        }		

        // Создаём списки полей с описанием
        internal void getArrField(OleDbConnection connLocal)
        {
            // "Питание"
            arrFieldGen = new List<arrFieldObj>();
            // The entries are positional. Their order matches the indexSwitch cases of the
            // DGVGenParamm branch in controlField, from 0 for ПЦН1 up to 12 for SIM 2. Each call
            // builds new lists, replacing earlier ones instead of adding to them.
            arrFieldGen.Add(new arrFieldObj("pcn1mode", "Режим работы реле ПЦН1"));
            arrFieldGen.Add(new arrFieldObj("pcn2mode", "Режим работы реле ПЦН2"));
            arrFieldGen.Add(new arrFieldObj("pcn3", "Режим работы ПЦН 3"));
            arrFieldGen.Add(new arrFieldObj("pcn3", "Извещение о неисправности на реле ПЦН1 (кроме СЛ)"));
            arrFieldGen.Add(new arrFieldObj("pcn3", "Извещение об отсутствии 220В на реле ПЦН1"));
            arrFieldGen.Add(new arrFieldObj("pcn3", "Подтверждение звуком постановки/снятия ключом"));
            arrFieldGen.Add(new arrFieldObj("pcn3", "Ограничение времени звучания сирены при 'Пожаре'"));
            arrFieldGen.Add(new arrFieldObj("pcn3", "Автовозврат для охранных зон"));
            arrFieldGen.Add(new arrFieldObj("pcn3", "Разрешить выдачу сигнала 'Внимание' на ПЦН"));
            arrFieldGen.Add(new arrFieldObj("pcn3", "Использовать в 'Лавина'"));
            arrFieldGen.Add(new arrFieldObj("pcn3", "Номер объекта"));
            arrFieldGen.Add(new arrFieldObj("pcn3", "Номер сим в слоте1 коммуникатора"));
            arrFieldGen.Add(new arrFieldObj("pcn3", "Номер сим в слоте2 коммуникатора"));

            // "Шлейфы"
            arrFieldLine = new List<arrFieldObj>();
            arrFieldLine.Add(new arrFieldObj("TypeZone", "Тип зоны"));
            arrFieldLine.Add(new arrFieldObj("NameZone", "Название зоны"));
            arrFieldLine.Add(new arrFieldObj("Partition", "Раздел"));
            arrFieldLine.Add(new arrFieldObj("Notm", "Круглосуточность"));
            arrFieldLine.Add(new arrFieldObj("NumPcnFault", "Номер ПЦН для вывода пожар, тревога, внимание"));
            arrFieldLine.Add(new arrFieldObj("Mode", "Тактика"));
            arrFieldLine.Add(new arrFieldObj("DelSet", ""));
            arrFieldLine.Add(new arrFieldObj("Silent", "Тихая тревога"));
            arrFieldLine.Add(new arrFieldObj("DelSir", "Задержка сирены на вход"));
            arrFieldLine.Add(new arrFieldObj("DelSirZv", "Задержка извещения по задержке сирены"));

            // "Ключи"
            arrFieldKey = new List<arrFieldObj>();
            arrFieldKey.Add(new arrFieldObj("tmk", "Идентификатор"));
            arrFieldKey.Add(new arrFieldObj("tma", "Аттрибут"));
            arrFieldKey.Add(new arrFieldObj("tml", "Раздел"));
            arrFieldKey.Add(new arrFieldObj("def", "ФИО"));

            // "Общие настройки модема"
            arrFieldModemGen = new List<arrFieldObj>();
            // The order matches indexSwitch cases 0 to 8 of the DGVKomm branch in controlField:
            // dial mode, wait, SIM count, password, lifetime, microphone, ГТС query, and the two
            // zone masks.
            arrFieldModemGen.Add(new arrFieldObj("DialNummGTS", "Режим набора ГТС"));
            arrFieldModemGen.Add(new arrFieldObj("WaitAnswer", "Ожидание ответа ГТС"));
            arrFieldModemGen.Add(new arrFieldObj("CountSIM", "Количество SIM"));
            arrFieldModemGen.Add(new arrFieldObj("QueryPass", "Запрос пароля"));
            arrFieldModemGen.Add(new arrFieldObj("TimeToLive", "Время жизни голос. извещения"));
            arrFieldModemGen.Add(new arrFieldObj("Mikr", "Чувствительность микрофона"));
            arrFieldModemGen.Add(new arrFieldObj("ZaprosGTS", "Разрешить запрос по ГТС"));
            arrFieldModemGen.Add(new arrFieldObj("ZoneDisableGTS", "Зоны для ответа на звонок по ГТС"));
            arrFieldModemGen.Add(new arrFieldObj("ZoneRemoutControl", "Зоны для удаленного снят/пост"));

            // "Баланс"
            arrFieldModemBalans = new List<arrFieldObj>();
            // The order matches cases 0 to 3 of the DGVBalans branch: a text field, then a
            // threshold, for SIM 1 and then SIM 2.
            arrFieldModemBalans.Add(new arrFieldObj("NummBalans1", "Строка баланса SIM1"));
            arrFieldModemBalans.Add(new arrFieldObj("MarkBalans1", "Нижний порог баланса SIM1"));
            arrFieldModemBalans.Add(new arrFieldObj("NummBalans2", "Строка баланса SIM2"));
            arrFieldModemBalans.Add(new arrFieldObj("MarkBalans2", "Нижний порог баланса SIM2"));

            // "Температура"
            arrFieldModemTemper = new List<arrFieldObj>();
            // The order matches cases 0 to 4 of the DGVTemperature branch: an upper and a lower
            // threshold for each sensor, then the reporting interval.
            arrFieldModemTemper.Add(new arrFieldObj("TopTemperature1", "Верхний порог темп.датчика 1"));
            arrFieldModemTemper.Add(new arrFieldObj("BottomTemperature1", "Нижний порог темп.датчика 1"));
            arrFieldModemTemper.Add(new arrFieldObj("TopTemperature2", "Верхний порог темп.датчика 2"));
            arrFieldModemTemper.Add(new arrFieldObj("BottomTemperature2", "Нижний порог темп.датчика 2"));
            arrFieldModemTemper.Add(new arrFieldObj("KontrAfterFailure", "Сообщать о выходе за порог"));

            // "Пользователи"
            arrFieldUsers = new List<arrFieldObj>();
            arrFieldUsers.Add(new arrFieldObj("NumberPhone", "Номер телефона"));
            arrFieldUsers.Add(new arrFieldObj("Cana", "Канал"));
            arrFieldUsers.Add(new arrFieldObj("TimeDialing", "Время дозвона"));
            arrFieldUsers.Add(new arrFieldObj("Event", "Событие"));
            arrFieldUsers.Add(new arrFieldObj("IdLine", "Зона"));
            arrFieldUsers.Add(new arrFieldObj("SettingSMS", "Настройка СМС"));
            arrFieldUsers.Add(new arrFieldObj("IdKey", "Ключ"));
            arrFieldUsers.Add(new arrFieldObj("NotSendTM", "Свои пост/снят"));
            arrFieldUsers.Add(new arrFieldObj("Password", "Пароль"));
            arrFieldUsers.Add(new arrFieldObj("FailtGSM", "Пропадание GSM"));

            // "Состояние шлейфов"
            arrFieldStateLine = new List<arrFieldObj>();
            arrFieldStateLine.Add(new arrFieldObj("NumberPhone", "Номер линии"));
            arrFieldStateLine.Add(new arrFieldObj("Cana", "Тип"));
            arrFieldStateLine.Add(new arrFieldObj("TimeDialing", "Состояние"));
            arrFieldStateLine.Add(new arrFieldObj("Event", "Напряжение"));

            // "Состояние комуникатора"
            arrFieldStateKomm = new List<arrFieldObj>();
            arrFieldStateKomm.Add(new arrFieldObj("NumberPhone", "Аппаратная версия"));
            arrFieldStateKomm.Add(new arrFieldObj("Cana", "Программная версия"));
            arrFieldStateKomm.Add(new arrFieldObj("TimeDialing", "Температура 1"));
            arrFieldStateKomm.Add(new arrFieldObj("Event", "Оператор GSM 1"));
            arrFieldStateKomm.Add(new arrFieldObj("IdLine", "Баланс 1"));
            arrFieldStateKomm.Add(new arrFieldObj("SettingSMS", "Уровень GSM сигнала 1"));
            arrFieldStateKomm.Add(new arrFieldObj("IdKey", "Температура 2"));
            arrFieldStateKomm.Add(new arrFieldObj("NotSendTM", "Оператор GSM 2"));
            arrFieldStateKomm.Add(new arrFieldObj("Password", "Баланс 2"));
            arrFieldStateKomm.Add(new arrFieldObj("FailtGSM", "Уровень GSM сигнала 2"));

            // "Состояние выходов, питания, корпуса"
            arrFieldStateFailure = new List<arrFieldObj>();
            arrFieldStateFailure.Add(new arrFieldObj("NumberPhone", "Сирена"));
            arrFieldStateFailure.Add(new arrFieldObj("Cana", "Лампа"));
            arrFieldStateFailure.Add(new arrFieldObj("TimeDialing", "Реле ПЦН3 и выход ОК"));
            arrFieldStateFailure.Add(new arrFieldObj("Event", "Реле ПЦН1"));
            arrFieldStateFailure.Add(new arrFieldObj("IdLine", "Реле ПЦН2"));
            arrFieldStateFailure.Add(new arrFieldObj("SettingSMS", "Напряжение АБ"));
            arrFieldStateFailure.Add(new arrFieldObj("IdKey", "Сеть 220В."));
            arrFieldStateFailure.Add(new arrFieldObj("NotSendTM", "Резервное питание"));
            arrFieldStateFailure.Add(new arrFieldObj("Password", "Неисправность Призмы 200И"));
            arrFieldStateFailure.Add(new arrFieldObj("FailtGSM", "Соединительная линия ОК"));
            arrFieldStateFailure.Add(new arrFieldObj("Password", "Соединительная линия Сирена"));
            arrFieldStateFailure.Add(new arrFieldObj("FailtGSM", "Соединительная линия Лампа"));
            arrFieldStateFailure.Add(new arrFieldObj("FailtKorpuc", "Корпус"));

            // "Состояние устройств"
            arrFieldStateDevice = new List<arrFieldObj>();
            arrFieldStateDevice.Add(new arrFieldObj("50", "Адрес"));
            arrFieldStateDevice.Add(new arrFieldObj("120", "Тип"));
            arrFieldStateDevice.Add(new arrFieldObj("40", "Зона"));
            arrFieldStateDevice.Add(new arrFieldObj("110", "Наличие связи"));
            arrFieldStateDevice.Add(new arrFieldObj("260", "Питание"));
            arrFieldStateDevice.Add(new arrFieldObj("110", "Неисправности"));
            arrFieldStateDevice.Add(new arrFieldObj("60", "Корпус"));
            arrFieldStateDevice.Add(new arrFieldObj("100", "Тревоги"));
        }

        #region NV

        /// <summary>
        /// Event list with codes 1..15. listEvents has the same entries without code 15.
        /// </summary>
        public void createListEventKomm()
        {
            // Clears nv and loads the communicator event codes. Every entry has select 0 and no
            // entry has value 0, so getTextParamm returns an empty string on this list.
            nv.Clear();
            nv.Add(new NV("Постановка на охрану", 1, 0));
            nv.Add(new NV("Снятие с охраны", 2, 0));
            nv.Add(new NV("Тревога", 3, 0));
            nv.Add(new NV("Отбой тревоги (восстановление зоны из тревоги)", 4, 0));
            nv.Add(new NV("Неисправность зоны", 5, 0));
            nv.Add(new NV("Внимание", 6, 0));
            nv.Add(new NV("Пожар", 7, 0));
            nv.Add(new NV("Неисправность устройства", 8, 0));
            nv.Add(new NV("Восстановление исправности устройства", 9, 0));
            nv.Add(new NV("Тихая тревога", 10, 0));
            nv.Add(new NV("Сброс тревоги", 11, 0));
            nv.Add(new NV("Включен вых по команде", 12, 0));
            nv.Add(new NV("Выключен вых по команде", 13, 0));
            nv.Add(new NV("Критическое значение температуры", 14, 0));
            nv.Add(new NV("Нижний порог баланса", 15, 0));
        }
        #endregion


        #region ArrayMethods

        public void createArrLine(OleDbConnection connLocal)
        {
            // Clearing first makes a repeated call rebuild the list rather than grow it.
            // convertArrInField and the packing expect exactly countZone entries.
            arrLineIn.Clear();
            // Zones are numbered 0-based by their index.
            for (int i = 0; i < countZone; i++)
            {
                arrLineIn.Add(new LinesIN(i));
            }
        }

        public void createArrPartition(OleDbConnection connLocal)
        {
            // Partition i lands at index i - 1. arrPriborInByteLine, AddPartition and
            // fillFieldInDB all rely on this when they index by partition number minus one.
            arrPartition.Clear();
            // One partition per zone, numbered 1..countZone.
            for (int i = 1; i <= countZone; i++)
            {
                arrPartition.Add(new Partition(i));
            }
        }
        public void createArrModem(OleDbConnection connLocal, string komm1)
        {
            // Clearing first keeps exactly one modem at index 0, where packing, unpacking and the
            // database code look for it.
            arrModem.Clear();
            // Only the exact text "IP" gives an IP modem. Other code casts arrModem[0] to
            // ModemGSM, so it expects the GSM case.
            if (komm1 == "IP")
            {
                arrModem.Add(new ModemIP(2));
            }
            else
            {
                arrModem.Add(new ModemGSM(1));
            }
        }
        public void createArrUsers(OleDbConnection connLocal)
        {
            arrUsers.Clear();
            // The device image has room for 16 users (120..631).
            for (int i = 0; i < 16; i++)
            {
                // User i goes to index i. Its 32-byte record starts at 120 + 32 * i, and its
                // GSM-loss flag is bit i of the word at 114, so the order of this list matters.
                arrUsers.Add(new Users(i));
            }
        }

        public void createArrKey(OleDbConnection connLocal)
        {
            arrKey.Clear();
            // 64 key slots numbered 1..64. All start empty (_tma -1).
            for (int i = 0; i < 64; i++)
            {
                // Slot i + 1 is also the НОМЕР_КЛЮЧА that createPriborDB writes and fillFieldInDB
                // matches. controlField's key choice offers it back as the 0-based value i.
                arrKey.Add(new Key(i + 1));
                arrKey[i]._tma = -1;
            }
        }

        public void createArrRR(OleDbConnection connLocal)
        {
            arrRR.Clear();
            // Slot i is meant for sensor number i. fillFieldInDB indexes directly by
            // НОМЕР_ДАТЧИКА, so sensor numbers must stay within 0..31.
            for (int i = 0; i < 32; i++)
            {
                arrRR.Add(new RR(i));
            }
        }

        public void createArrTypeDevice(OleDbConnection connIntegr)
        {
            arrTypeDevice.Clear();
            // Only sensor types with a code below 1000 are listed.
            DataView dv = Func.getSelectDb(connIntegr, " select КОД_ТИПА_ДАТЧИКА, НАИМЕНОВАНИЕ, ПОДТИП_ДАТЧИКА from ТИП_ДАТЧИКА where КОД_ТИПА_ДАТЧИКА < 1000");
            // Each row becomes one TypeDevice. Convert.ToInt32 throws if the code or the subtype
            // column is NULL.
            foreach (DataRowView row in dv)
            {
                arrTypeDevice.Add(new TypeDevice(Convert.ToInt32(row["КОД_ТИПА_ДАТЧИКА"]), row["НАИМЕНОВАНИЕ"].ToString(), Convert.ToInt32(row["ПОДТИП_ДАТЧИКА"])));
            }
        }

        public void EmptyPartition()
        {
            // Replaces every partition's zone flags with zeros. The partition list needs at least
            // countZone entries, which createArrPartition provides. After this call every
            // partition looks empty, so the unpacking's default-partition search picks the first
            // one.
            for (int i = 0; i < countZone; i++)
            {
                // Each partition gets 12 zone slots, the largest zone count.
                arrPartition[i]._arrZone = new int[12];
            }
        }
        #endregion

        #region Методы для NV
        // метод получения наименования для конкретного значения параметра
        public string getTextParamm()
        {
            // Returns the name of the first entry whose value equals its selected value. Returns
            // "" if none does.
            string ret = "";
            foreach (NV listNV in nv)
            {
                // Example: after the ПЦН1 case of controlField with pcn1mode 3, the third entry
                // has value 3 and select 3, so "Удаленное управление" is returned.
                if (listNV.value == listNV.select)
                {
                    ret = listNV.name;
                    break;
                }
            }
            return ret;
        }

        public List<NV> listEvents()
        {
            // Builds a new list on each call, separate from nv, so callers may change it freely.
            // Every entry has select 0.
            return new List<NV>{
                new NV("Постановка на охрану", 1, 0),
                new NV("Снятие с охраны", 2, 0),
                new NV("Тревога", 3, 0),
                new NV("Отбой тревоги (восстановление зоны из тревоги)", 4, 0),
                new NV("Неисправность зоны", 5, 0),
                new NV("Внимание", 6, 0),
                new NV("Пожар", 7, 0),
                new NV("Неисправность устройства", 8, 0),
                new NV("Восстановление исправности устройства", 9, 0),
                new NV("Тихая тревога", 10, 0),
                new NV("Сброс тревоги", 11, 0),
                new NV("Включен вых по команде", 12, 0),
                new NV("Выключен вых по команде", 13, 0),
                new NV("Критическое значение температуры", 14, 0)};


        }
        #endregion
        #endregion


        #region Метод заполнения NV для DGV

        // Метод создающий NV и возвращающий строковое значение для ячеек DGV в который проставлены значения из массива
        public void controlField(int indexSwitch, int indexArr, string nameGrid, OleDbConnection connIntegr)
        {
            // Each entry is (text, value, current value). The editor uses the returned entries and
            // typeControl to build the cell.
            nv.Clear();
            // nameGrid picks the grid, indexSwitch the row or column within it, and indexArr the
            // entry in the matching list: zone, key, modem or user. An unknown grid name leaves nv
            // empty and typeControl unchanged.
            switch (nameGrid)
            {
                #region DGVGenParamm
                case "DGVGenParamm":
                    switch (indexSwitch)
                    {
                        case 0: // ПЦН1
                            // Each entry is NV(text, value, current). The entry whose value equals
                            // the current field value is the selected one. For ПЦН1 only 0, 1 and
                            // 3 are offered, so a stored 2 matches no entry.
                            nv.Add(new NV("Замкнут, если все в норме", 0, pcn1mode));
                            nv.Add(new NV("Разомкнут если тревога", 1, pcn1mode));
                            nv.Add(new NV("Удаленное управление", 3, pcn1mode));
                            typeControl = "ComboBox";
                            break;
                        case 1: // ПЦН2
                            nv.Add(new NV("Замкнут, если все в норме", 0, pcn2mode));
                            nv.Add(new NV("Разомкнут если тревога", 1, pcn2mode));
                            nv.Add(new NV("Удаленное управление", 3, pcn2mode));
                            typeControl = "ComboBox";
                            break;
                        case 2: // ПЦН3
                            // ПЦН3 offers all four values 0..3. The unpacking reads this mode as
                            // the low two bits of byte 2.
                            nv.Add(new NV("Всегда разомкнут", 0, pcn3));
                            nv.Add(new NV("Замкнут при пожаре", 1, pcn3));
                            nv.Add(new NV("Замкнут при взятии", 2, pcn3));
                            nv.Add(new NV("Удаленное управление", 3, pcn3));
                            typeControl = "ComboBox";
                            break;
                        case 3: //выдавать неисправ при реле ПЦН1
                            // Да and Нет map straight to 1 and 0 for this flag and for the two
                            // cases that follow.
                            nv.Add(new NV("Да", 1, numFaultPcn));
                            nv.Add(new NV("Нет", 0, numFaultPcn));
                            typeControl = "ComboBox";
                            break;
                        case 4: //выдавать неисправ при пропадании 220
                            nv.Add(new NV("Да", 1, fault220));
                            nv.Add(new NV("Нет", 0, fault220));
                            typeControl = "ComboBox";
                            break;
                        case 5: // звуковое подтверждение постановки/снятия ключом
                            nv.Add(new NV("Да", 1, zv));
                            nv.Add(new NV("Нет", 0, zv));
                            typeControl = "ComboBox";
                            break;
                        case 6: // время работы сирены при пожаре
                            // In this case Да is 0 and Нет is 1, the reverse of the cases above.
                            // The same holds for case 8.
                            nv.Add(new NV("Да", 0, fireZv));
                            nv.Add(new NV("Нет", 1, fireZv));
                            typeControl = "ComboBox";
                            break;
                        case 7: // автовозврат для охранных зон
                            nv.Add(new NV("Да", 1, autoSet));
                            nv.Add(new NV("Нет", 0, autoSet));
                            typeControl = "ComboBox";
                            break;
                        case 8: // разрешить выдачу сигнала внимание на ПЦН
                            nv.Add(new NV("Да", 0, fireNoGet));
                            nv.Add(new NV("Нет", 1, fireNoGet));
                            typeControl = "ComboBox";
                            break;
                        case 9: // используется в лавин
                            // Uses isDBLavina itself, so choosing here changes the zone name
                            // packing and the phone and event handling for users.
                            nv.Add(new NV("Да", 1, isDBLavina));
                            nv.Add(new NV("Нет", 0, isDBLavina));
                            typeControl = "ComboBox";
                            break;
                        case 10: // номер объекта
                            // If the current object is not in the list, it is added under its own
                            // number so the cell can still show it.
                            nv.Add(new NV("Не указан", 0, nummObj));
                            // Only objects that are not deleted and have a nonzero КОД_ПРЕДПРИЯТИЯ
                            // are listed. Each entry shows the object number and carries the
                            // object key as its value.
                            DataView dvPar = Func.getSelectDb(connIntegr, "select КОД_ОБЪЕКТА, НОМЕР_ОБЪЕКТА from ОБЪЕКТ where КОД_ПРЕДПРИЯТИЯ <> 0 and УДАЛЕН = false");
                            foreach (DataRowView rowPar in dvPar)
                            {
                                nv.Add(new NV(rowPar["НОМЕР_ОБЪЕКТА"].ToString(), Convert.ToInt32(rowPar["КОД_ОБЪЕКТА"]), nummObj));
                            }
                            bool isNum = false;
                            for (int i = 0; i < nv.Count; i++)
                            {
                                if (nv[i].value == nv[i].select)
                                {
                                    isNum = true;
                                }
                            }
                            if (!isNum)
                            {
                                // Example: with nummObj 57 and no row whose key is 57, the list
                                // ends with an entry "57" of value 57, and that entry is selected.
                                nv.Add(new NV(nummObj.ToString(), nummObj, nummObj));
                            }
                            typeControl = "ComboBox";
                            break;
                        case 11:    // номер сим 1
                            // SIM numbers are typed as text, so nv stays empty for these rows.
                            typeControl = "TextBox";
                            break;
                        case 12:    // номер сим 2
                            typeControl = "TextBox";
                            break;
                    }
                    break;
                #endregion
                #region DGVSHParamm
                case "DGVSHParamm":
                    switch (indexSwitch)
                    {
                        case 0:     // тип шлейфа
                            // The values 0, 1 and 4 are the _typeLine values the unpacking
                            // produces: mode 0 gives 0, any other mode gives 1, and a set byte 3
                            // gives 4.
                            nv.Add(new NV("Пожарная", 0, arrLineIn[indexArr]._typeLine));
                            nv.Add(new NV("Охранная", 1, arrLineIn[indexArr]._typeLine));
                            nv.Add(new NV("Не используется", 4, arrLineIn[indexArr]._typeLine));
                            typeControl = "ComboBox";
                            break;
                        case 2:     // название шлейфа
                            // Other column indices of this grid build nothing and leave
                            // typeControl as it was.
                            typeControl = "TextBox";
                            break;
                    }
                    break;
                #endregion
                #region DGVKey
                case "DGVKey":
                    switch (indexSwitch)
                    {
                        case 2:// атрибут
                            // Only one master key (attribute 3) is allowed. The option is offered
                            // only to the key that already has it, or when no key has it.
                            int indexMasterKey = arrKey.FindIndex(delegate(Key key)
                            {
                                if (key._tma == 3) return true;
                                return false;
                            });
                            // Example: if key 5 has _tma 3, it is offered both options. Key 6 with
                            // _tma 1 is then offered only "Ключ охраны", because FindIndex finds
                            // key 5.
                            nv.Add(new NV("Ключ охраны", 1, arrKey[indexArr]._tma));
                            if (arrKey[indexArr]._tma == 3)
                            {
                                nv.Add(new NV("Мастер ключ", 3, arrKey[indexArr]._tma));
                            }
                            else if (indexMasterKey == -1)
                            {
                                nv.Add(new NV("Мастер ключ", 3, arrKey[indexArr]._tma));
                            }
                            typeControl = "ComboBox";
                            break;
                        case 3:
                            // Entries are labelled and valued by each partition's _index. A key
                            // with partition 0, as loaded for a master key, matches no entry.
                            foreach (Partition prt in arrPartition)
                            {
                                nv.Add(new NV("Раздел " + prt._index, prt._index, arrKey[indexArr]._partition));
                            }
                            typeControl = "ComboBox";
                            break;
                        case 4: // ФИО
                            typeControl = "TextBox";
                            break;
                    }
                    break;
                #endregion
                #region DGVKomm

                case "DGVKomm":
                    switch (indexSwitch)
                    {
                        case 0:     //набор ГТЛ
                            // arrModem[indexArr] must be a ModemGSM. With the single modem from
                            // createArrModem, indexArr must be 0.
                            nv.Add(new NV("Импульсный", 0, ((ModemGSM)arrModem[indexArr])._dialNummGTS));
                            nv.Add(new NV("Тональный", 1, ((ModemGSM)arrModem[indexArr])._dialNummGTS));
                            typeControl = "ComboBox";
                            break;
                        case 1:     // ожидание ответа
                            nv.Add(new NV("Ожидание ответа", 0, ((ModemGSM)arrModem[indexArr])._WaitAnswer));
                            // Value 0 is shown as "Ожидание ответа" and 1..9 as seconds. These are
                            // the same numbers stored in byte 49 of the communicator block.
                            for (int i = 1; i <= 9; i++)
                            {
                                nv.Add(new NV(i + " сек.", i, ((ModemGSM)arrModem[indexArr])._WaitAnswer));
                            }
                            typeControl = "ComboBox";
                            break;
                        case 2:     // кол-во симкарт
                            // Only 1 and 2 are offered. createPriborDB creates one КАНАЛ row per
                            // SIM from this count.
                            nv.Add(new NV("1", 1, ((ModemGSM)arrModem[indexArr])._CountSIM));
                            nv.Add(new NV("2", 2, ((ModemGSM)arrModem[indexArr])._CountSIM));
                            typeControl = "ComboBox";
                            break;
                        case 3:     // запрос пароля
                            nv.Add(new NV("Никогда", 1, ((ModemGSM)arrModem[indexArr])._QueryPass));
                            nv.Add(new NV("Только при звонках на ГТС линию", 0, ((ModemGSM)arrModem[indexArr])._QueryPass));
                            typeControl = "ComboBox";
                            break;
                        case 4:     // время жизни голосовых извещений
                            // The first pass only checks whether the current value lies in 1..156.
                            // The second pass builds the labels.
                            int ii = 1;
                            bool isBigMax = true;
                            // Labels are in 5-minute steps, 156 entries with values 1..156. If the
                            // current value is outside that range, value 1 is selected.
                            for (int i = 0; i <= 775; i += 5)
                            {
                                if (((ModemGSM)arrModem[indexArr])._TimeToLive == ii)
                                {
                                    isBigMax = false;
                                }
                                ii++;
                            }
                            ii = 1;
                            for (int i = 0; i <= 775; i += 5)
                            {
                                // Example: value 13 is 65 minutes, shown as "1 ч.5мин.".
                                int hour = ((ii * 5) / 60);
                                string time;
                                time = (hour == 0 ? "" : hour + " ч.").ToString() + ((ii * 5) - hour * 60) + "мин.";
                                if (isBigMax)
                                {
                                    // With an out-of-range current value, every entry carries 1 as
                                    // its selection, so "5мин." is the selected entry.
                                    nv.Add(new NV(time, ii, 1));
                                }
                                else
                                {
                                    nv.Add(new NV(time, ii, ((ModemGSM)arrModem[indexArr])._TimeToLive));
                                }
                                ii++;
                            }
                            typeControl = "ComboBox";
                            break;
                        case 5:     // чувствительность микрофона
                            // Sixteen levels, 0..15, with value equal to label. The level is
                            // stored in byte 56.
                            for (int i = 0; i <= 15; i++)
                                nv.Add(new NV(i.ToString(), i, ((ModemGSM)arrModem[indexArr])._Mikr));
                            typeControl = "ComboBox";
                            break;
                        case 6:     // разрешить запрос по ГТЛ
                            nv.Add(new NV("Да", 1, ((ModemGSM)arrModem[indexArr])._ZaprosGTS));
                            nv.Add(new NV("Нет", 0, ((ModemGSM)arrModem[indexArr])._ZaprosGTS));
                            typeControl = "ComboBox";
                            break;
                        case 7:     // зоны для ответа по ГТЛ
                            // A single placeholder with value and selection both -1 and an empty
                            // typeControl. The zone masks at 58..59 and 118..119 are not edited
                            // through this list.
                            nv.Add(new NV("Нет", -1, -1));
                            typeControl = "";
                            break;
                        case 8:     // зоны для удаленного снят/пост
                            nv.Add(new NV("Нет", -1, -1));
                            typeControl = "";
                            break;
                    }
                    break;
                #endregion
                #region DGVBalans
                case "DGVBalans":
                    switch (indexSwitch)
                    {
                        case 0: //номер баланса SIM1
                            typeControl = "TextBox";
                            break;
                        case 1: //нижний порог SIM1
                            // Thresholds 0..90 in steps of 1. They are stored as bytes 110 and 111
                            // of the communicator block.
                            for (int j = 0; j <= 90; j++)
                            {
                                nv.Add(new NV(j.ToString(), j, ((ModemGSM)arrModem[indexArr])._LastLimitBalans1));
                            }
                            typeControl = "ComboBox";
                            break;
                        case 2: //номер баланса SIM2
                            typeControl = "TextBox";
                            break;
                        case 3: //нижний порог SIM2
                            for (int j = 0; j <= 90; j++)
                            {
                                nv.Add(new NV(j.ToString(), j, ((ModemGSM)arrModem[indexArr])._LastLimitBalans2));
                            }
                            typeControl = "ComboBox";
                            break;
                    }
                    break;
                #endregion
                #region DGVTemperature
                case "DGVTemperature":
                    switch (indexSwitch)
                    {
                        case 0:// верхний порог датчика 1
                            // The upper threshold list runs from 125 down to the current lower
                            // threshold, so the upper threshold can never be set below it.
                            for (int j = 125; j >= ((ModemGSM)arrModem[indexArr])._BottomTemperature1; j--)
                            {
                                // Example: with the lower threshold at -10, the list has 136
                                // entries, from 125 down to -10.
                                nv.Add(new NV(j + " °C", j, ((ModemGSM)arrModem[indexArr])._TopTemperature1));
                            }
                            break;
                        case 1: // нижний порог датчика 1
                            // The lower threshold list runs from the current upper threshold down
                            // to -50.
                            for (int j = ((ModemGSM)arrModem[indexArr])._TopTemperature1; j >= -50; j--)
                            {
                                nv.Add(new NV(j + " °C", j, ((ModemGSM)arrModem[indexArr])._BottomTemperature1));
                            }
                            break;
                        case 2: // верхний порог датчика 2
                            for (int j = 125; j >= ((ModemGSM)arrModem[indexArr])._BottomTemperature2; j--)
                            {
                                nv.Add(new NV(j + " °C", j, ((ModemGSM)arrModem[indexArr])._TopTemperature2));
                            }
                            break;
                        case 3: //нижний порог датчика 2
                            for (int j = ((ModemGSM)arrModem[indexArr])._TopTemperature2; j >= -50; j--)
                            {
                                nv.Add(new NV(j + " °C", j, ((ModemGSM)arrModem[indexArr])._BottomTemperature2));
                            }
                            break;
                        case 4:// сообщать о выходе за порог
                            // Only 5..255 is offered, so a stored interval below 5 matches no
                            // entry. The interval is byte 90 of the communicator block.
                            for (int j = 5; j <= 255; j++)
                            {
                                // Example: value 125 is shown as "не чаще 2 ч. 5 мин.".
                                int hour = (j / 60);
                                string time;
                                time = "не чаще " + (hour == 0 ? "" : hour + " ч. ").ToString() + (j - hour * 60) + " мин.";
                                nv.Add(new NV(time, j, ((ModemGSM)arrModem[indexArr])._KontrAfterFailure));
                            }
                            break;
                    }
                    // The temperature cells always use a combo box.
                    typeControl = "ComboBox";
                    break;
                #endregion
                #region DGVUsers
                case "DGVUsers":
                    switch (indexSwitch)
                    {
                        case 0:
                            typeControl = "";
                            break;
                        case 1: // номер телефона
                            // With the Lavina option on, station numbers from the channel table
                            // are offered with an "8" prefix, and free text is still allowed.
                            if (_isDBLavina == 1)
                            {
                                // Every entry here has value 0, so the value cannot tell them
                                // apart. The chosen text is what identifies the number.
                                nv.Add(new NV("", 0, nummObj));
                                DataView dtPhone = Func.getSelectDb(connIntegr, @"SELECT КАНАЛ.ТЕЛЕФОН as phone FROM (ПРИБОР INNER JOIN МОДЕМ ON ПРИБОР.КОД_ПРИБОРА = МОДЕМ.КОД_ПРИБОРА) INNER JOIN КАНАЛ ON МОДЕМ.КОД_МОДЕМА = КАНАЛ.КОД_МОДЕМА WHERE (КОД_ТИПА_КАНАЛА=2) AND (КОД_ТИПА_МОДЕМА=108 OR (КОД_ТИПА_МОДЕМА=104 and ПРИБОР.КОД_ТП = 109))");
                                foreach (DataRowView rowView in dtPhone)
                                {
                                    // Empty phone fields are skipped. The "8" prefix is added only
                                    // to the shown text, not to the channel table.
                                    if (rowView["phone"].ToString() != "")
                                        nv.Add(new NV("8" + rowView["phone"].ToString(), 0, 0));
                                }
                                typeControl = "ComboBoxText";
                            }
                            else
                            {
                                typeControl = "TextBox";
                            }
                            break;
                        case 2: // канал
                            // GSM is 0xFF and ГТС is 0. The same byte 15 decides whether 0xFB
                            // reads back as '+' or as 'w'.
                            nv.Add(new NV("GSM", 0xFF, arrUsers[indexArr]._Canal));
                            nv.Add(new NV("ГТС", 0, arrUsers[indexArr]._Canal));
                            typeControl = "ComboBox";
                            break;
                        case 3: // время дозвона
                            int minut = 0;
                            // Steps of 15 seconds up to 180, with values 1..12. Example: 75
                            // seconds is value 5, shown as "1 мин. 15 cек.".
                            for (int i = 15; i < 190; i += 15)
                            {
                                string time = "";
                                if (i % 60 == 0)
                                {
                                    minut++;
                                    time = minut + " мин. ";
                                }
                                else
                                {
                                    time = (minut != 0 ? minut + " мин. " : "").ToString()+(i - (minut * 60))+" cек.";
                                }
                                // At 60, 120 and 180 seconds the label shows whole minutes only.
                                // Example: 120 gives value 8 with "2 мин.".
                                nv.Add(new NV(time, i / 15, arrUsers[indexArr]._TimeDialing));
                            }
                            typeControl = "ComboBox";
                            break;
                        case 4: // событие
                        // Event and zone build nothing and leave typeControl as it was.
                        case 5: // зона
                            break;
                        case 6:// настройка СМС
                            nv.Add(new NV("Голос -> SMS", 0, arrUsers[indexArr]._SettingSMS));
                            nv.Add(new NV("SMS -> Голос", 1, arrUsers[indexArr]._SettingSMS));
                            typeControl = "ComboBox";
                            break;
                        case 7:// ключ
                            // The values run from -1 for no key to 63 for slot 64. They match
                            // _IdKey, which the unpacking derives from byte 23 minus 1.
                            nv.Add(new NV("Не привязан", -1, arrUsers[indexArr]._IdKey));
                            foreach (Key key in arrKey)
                            {
                                if (key._tma != -1)
                                {
                                    // Values are 0-based slot indices. Slots with no identifier
                                    // are still listed.
                                    nv.Add(new NV(key._nummKey + ") " + key._tmk, key._nummKey - 1, arrUsers[indexArr]._IdKey));
                                }
                                else
                                {
                                    nv.Add(new NV(key._nummKey + ") (Нет идентификатора)", key._nummKey - 1, arrUsers[indexArr]._IdKey));
                                }
                            }
                            typeControl = "ComboBox";
                            break;
                        case 8:// свои пост/снят
                            nv.Add(new NV("Да", 1, arrUsers[indexArr]._NotSendTM));
                            nv.Add(new NV("Нет", 0, arrUsers[indexArr]._NotSendTM));
                            typeControl = "ComboBox";
                            break;
                        case 9:// пароль
                            typeControl = "TextBox";
                            break;
                        case 10:// откл уведом. о пропад. канала GSM
                            nv.Add(new NV("Да", 1, arrUsers[indexArr]._FailtGSM));
                            nv.Add(new NV("Нет", 0, arrUsers[indexArr]._FailtGSM));
                            typeControl = "ComboBox";
                            break;
                    }
                    break;
                #endregion
            }
        }

        #endregion


        #region Метод конвертации байта в инт

        /// <summary>
        /// Copies count bytes (at most 4) into a zeroed 4-byte buffer and reads them little-endian.
        /// Example: bytes 34 12 with count 2 give 0x1234.
        /// </summary>
        public int convertByteToInt(byte[] b, int position, int count)
        {
            byte[] bConvert = new byte[4];
            // Array.Copy throws when count is over 4 or when the range runs past the end of b.
            Array.Copy(b, position, bConvert, 0, count);
            return BitConverter.ToInt32(bConvert, 0);
        }

        /// <summary>
        /// Writes the low count bytes of value, little-endian, at position. When count is over 4,
        /// the extra bytes are zero.
        /// </summary>
        public byte[] convertIntToByte(byte[] b, int value, int position, int count)
        {
            // Example: value 0x1234 with count 2 writes 34 12. With count 6 it writes 34 12 00 00
            // 00 00.
            byte[] bConvert = new byte[count];
            Array.Copy(BitConverter.GetBytes(value), 0, bConvert, 0, Math.Min(count, 4));
            Array.Copy(bConvert, 0, b, position, count);
            return b;
        }

        #endregion

        #region Метод проверки является ли номер пультом
        /// <summary>
        /// Strips the prefix before lookup: two characters if the number starts with '+', otherwise
        /// one. Example: "+79001234567" is looked up as "9001234567". DataView.Find needs the Sort
        /// set on the searched column.
        /// </summary>
        public bool isPult(string numm, OleDbConnection connIntegr)
        {
            // The same station-number query as the phone list in controlField, so a number chosen
            // there can be found here.
            DataView dv = Func.getSelectDb(connIntegr, @"SELECT КАНАЛ.ТЕЛЕФОН as phone FROM (ПРИБОР INNER JOIN МОДЕМ ON ПРИБОР.КОД_ПРИБОРА = МОДЕМ.КОД_ПРИБОРА) INNER JOIN КАНАЛ ON МОДЕМ.КОД_МОДЕМА = КАНАЛ.КОД_МОДЕМА WHERE (КОД_ТИПА_КАНАЛА=2) AND (КОД_ТИПА_МОДЕМА=108 OR (КОД_ТИПА_МОДЕМА=104 and ПРИБОР.КОД_ТП = 109))");
            // The prefix is stripped only when the query returned rows. The search below uses the
            // number as passed in when it did not.
            if (dv != null && dv.Count != 0)
            {
                if (numm[0] == '+')
                    numm = numm.Remove(0, 2);
                else
                    numm = numm.Remove(0, 1);
            }
            dv.Sort = "phone";
            if (dv.Find(numm) != -1)
                return true;
            else
                return false;
        }
        #endregion
        #region Метод конвертации массива байт в параметры прибора
        // распаковка массива байт в массив прибора
        public byte[] convertArrInField(byte[] dataPriborSett)
        {
            // Image layout: bytes 0..1023 are the communicator block, with users at 120 and zone
            // names at 632. Keys sit at 1024, 16 bytes each. Zones sit at 3072, 4 bytes each.
            // General flags are the 4 bytes at 3200.
            int positionByte = 0;
            // распаковка глобальных параметров
            byte[] bConvertGen = new byte[4];
            // General flags are unpacked first because they do not depend on any list.
            Array.Copy(dataPriborSett, 3200, bConvertGen, 0, 4);
            arrPriborInByteGen(bConvertGen);

            // распаковка для шлейфов
            positionByte = 3072;
            // One 4-byte record per zone, in list order. With 12 zones this covers bytes
            // 3072..3119.
            foreach (LinesIN _line in arrLineIn)
            {
                byte[] bConvertLine = new byte[4];
                Array.Copy(dataPriborSett, positionByte, bConvertLine, 0, 4);
                // Unpacking a zone marks it in its partition's zone array, so partitions must be
                // created before this call.
                arrPriborInByteLine(bConvertLine, _line);
                positionByte += 4;
            }

            // распаковка для ключей
            positionByte = 1024;
            // 64 keys of 16 bytes fill 1024..2047. AddPartition then replaces a partition's zone
            // array with the key's mask, overwriting the marks made by the zones above.
            foreach (Key _key in arrKey)
            {
                byte[] bConvertKey = new byte[16];
                Array.Copy(dataPriborSett, positionByte, bConvertKey, 0, 16);
                arrPriborInByteKey(bConvertKey, _key);
                positionByte += 16;
            }

            // номер раздела по умолчанию
            int numPartitionDefault = countZone - 1;
            // The default is the first partition with no zone marked after the zone and key
            // passes. If none is empty, it is the partition at index countZone - 1. Example: with
            // 12 zones and keys masking only partitions 1 and 2, index 2 is chosen, which is
            // partition 3.
            int tmpDefPartition = arrPartition.FindIndex(delegate(Partition part)
            {
                if (Func.comparArrInt(part._arrZone, new int[12]))
                    return true;
                else
                    return false;
            });
            if (tmpDefPartition != -1)
            {
                numPartitionDefault = tmpDefPartition;
            }

            // раскладываем шлейфы по разделам
            int numPartition;
            // Runs after keys and zones, so only zones still unassigned after both passes are
            // moved to the default partition.
            for (int i = 0; i < countZone; i++)
            {
                // A zone counts as unassigned when no partition has a 1 at its index. FindIndex
                // runs at once, so the captured i is the current zone.
                numPartition = arrPartition.FindIndex(delegate(Partition part)
                {
                    if (part._arrZone[i] == 1)
                        return true;
                    else
                        return false;
                });

                if (numPartition == -1)
                {
                    // numPartitionDefault is a list index, not a partition number.
                    arrPartition[numPartitionDefault]._arrZone[i] = 1;
                }
            }

            // распаковка для модема
            byte[] bConvertKomm = new byte[1024];
            // Users are unpacked after this block. The per-user GSM-loss flags come from here, and
            // user unpacking does not touch them.
            Array.Copy(dataPriborSett, 0, bConvertKomm, 0, 1024);
            // Communicator offsets: 48..57 single settings, 58..59 ГТС zone mask, 60..69 and
            // 91..100 balance strings, 90 reporting interval, 101 lifetime, 102/103 and 106/107
            // temperature thresholds, 110/111 balance limits, 114..115 GSM-loss word, 118..119
            // remote zone mask, 632 on zone names. arrUsers must already exist, because the
            // GSM-loss flags are written into it.
            arrPriborInByteKomm(bConvertKomm);

            // распаковка для пользователей
            positionByte = 120;
            // 16 users of 32 bytes fill 120..631, which ends just before the zone names at 632.
            foreach (Users _users in arrUsers)
            {
                byte[] bConvertUser = new byte[32];
                Array.Copy(dataPriborSett, positionByte, bConvertUser, 0, 32);
                arrPriborInByteUser(bConvertUser, _users);
                positionByte += 32;
            }
            // Every unpacking step works on copied slices, so the input array is returned
            // unchanged.
            return dataPriborSett;
        }

        // Распаковка для полей "Питание"
        private void arrPriborInByteGen(byte[] b)
        {
            // Each relay mode takes two bits: ПЦН1 at bits 0-1 and ПЦН2 at bits 2-3 of byte 0,
            // ПЦН3 at bits 0-1 of byte 2. Example: byte 0 equal to 0x0D gives pcn1mode 1 and
            // pcn2mode 3.
            pcn1mode = Func.getIntFromByte(b[0], 0, 3);
            pcn2mode = Func.getIntFromByte(b[0], 2, 3);
            pcn3 = Func.getIntFromByte(b[2], 0, 3);
            // Byte 1 holds one flag per bit: 0 numFaultPcn, 1 fault220, 2 faultSir, 3 zv, 4
            // fireZv, 5 autoSet, 6 fireNoGet inverted. arrByteInPriborGen writes the same bits and
            // clears bit 7.
            numFaultPcn = Func.getIntFromByte(b[1], 0, 1);
            fault220 = Func.getIntFromByte(b[1], 1, 1);
            faultSir = Func.getIntFromByte(b[1], 2, 1);
            zv = Func.getIntFromByte(b[1], 3, 1);
            fireZv = Func.getIntFromByte(b[1], 4, 1);
            autoSet = Func.getIntFromByte(b[1], 5, 1);
            // The device bit has the opposite sense to the field: bit 0 gives fireNoGet 1, bit 1
            // gives 0. arrByteInPriborGen inverts it back.
            fireNoGet = Func.getIntFromByte(b[1], 6, 1) == 0 ? 1 : 0;
        }

        // Распаковка для полей "Шлейфов"
        private void arrPriborInByteLine(byte[] b, LinesIN line)
        {
            // Byte 0 layout: bits 0-1 delSet, bit 2 delSir, bit 3 silent, bits 4-5 mode, bit 6
            // numPcnFault. Example: 0x25 gives delSet 1, delSir 1, silent 0 and mode 2, and
            // therefore type 1.
            line._delSet = Func.getIntFromByte(b[0], 0, 3);
            line._delSir = Func.getIntFromByte(b[0], 2, 1);
            line._silent = Func.getIntFromByte(b[0], 3, 1);
            int mode = Func.getIntFromByte(b[0], 4, 3);
            line._mode = mode;
            // A mode value of 0 becomes type 0 and any other value becomes type 1. Byte 3 equal to
            // 1 then overrides both with type 4.
            line._typeLine = mode == 0 ? 0 : 1;
            line._numPcnFault = Func.getIntFromByte(b[0], 6, 1);
            // The 24-hour flag is bit 7 of byte 1. The partition number shares the low seven bits
            // of the same byte.
            line._notm = Func.getIntFromByte(b[1], 7, 1);
            line._delSiriZv = Func.getIntFromByte(b[2], 0, 1);
            line._typeLine = b[3] == 1 ? 4 : line._typeLine;
            // Clears bit 7 so that only the partition number is left in the byte. Example: 0x83
            // gives notm 1 and partition 3.
            b[1] = Func.getByteFromInt(b[1] & 0x7F, 0, 7);
            // The partition number must be between 1 and the zone count. A value of 0 or one past
            // the zone count falls back to partition 1. Example: 12 zones and a stored 13 give
            // partition 1.
            line._partition = b[1] <= arrLineIn.Count && b[1] != 0 ? b[1] : 1;
            // Partition numbers are 1-based, while list indices and _idLine are 0-based.
            arrPartition[line._partition - 1]._arrZone[line._idLine] = 1;
        }

        // Распаковка для полей "Ключей"
        private void arrPriborInByteKey(byte[] b, Key key)
        {
            // Byte 7 is the key attribute. Only 1 and 3 count as a programmed key; anything else
            // leaves the slot empty (_tma -1).
            int typeKey = b[7];
            if (typeKey == 1 || typeKey == 3)
            {
                // Bytes 8..11 carry the zone mask of the key's partition, and byte 15 carries the
                // partition number. AddPartition reads only the first two mask bytes.
                byte[] bPart = new byte[4];
                Array.Copy(b, 8, bPart, 0, 4);

                // определяем идентификатор
                string tmk = "";
                // A record starting 02 01 holds a type-3 identifier. Bytes 2..6 are read as hex
                // digits in reverse order, with F padding dropped. Example: FF FF FF F3 21 reads
                // "FFFFFFF321", reversed gives "123FFFFFFF", and the result is "123".
                if (b[1] == 1 && b[0] == 2)
                {
                    string conTmk = BitConverter.ToString(b, 2, 5).Replace("-", "");
                    for (int i = conTmk.Length - 1; i >= 0; i--)
                    {
                        if (conTmk[i].ToString() != "F")
                            tmk += conTmk[i].ToString();
                    }
                    key._typeKey = 3;
                }
                else
                {
                    // Any other identifier is the first 7 bytes reversed, as 14 hex characters.
                    // getArrByteinPriborKey writes them back in the same reversed order.
                    byte[] bConvertKey = new byte[7];
                    Array.Copy(b, 0, bConvertKey, 0, 7);
                    Array.Reverse(bConvertKey);
                    // Example: bytes 01 23 45 67 89 AB CD read back as "CDAB8967452301".
                    tmk = BitConverter.ToString(bConvertKey, 0, 7).Replace("-", "");
                    key._typeKey = 2;
                }
                // No length check is done. A type-3 identifier made of F padding only reads as an
                // empty string.
                key._tmk = tmk;

                // определяем аттрибут
                key._tma = typeKey;

                // раскладываем ключ по разделам
                key._partition = AddPartition(bPart, b[15]);
            }
            else
            {
                // A _tma of -1 marks the slot as empty. Packing then writes 16 zero bytes, and the
                // database code skips the key.
                key._tma = -1;
            }
        }

        // Распаковка для "Модема"
        private void arrPriborInByteKomm(byte[] b)
        {
            // режим набора ГТС
            ((ModemGSM)arrModem[0])._dialNummGTS = b[48];

            // задержка на ожидание ответа ГТС
            ((ModemGSM)arrModem[0])._WaitAnswer = b[49];

            // количество SIM
            ((ModemGSM)arrModem[0])._CountSIM = b[50];

            // время для переключения SIM карт
            ((ModemGSM)arrModem[0])._TimeSwitchSIM = b[51];

            // номер объекта для лавины
            ((ModemGSM)arrModem[0])._NummObject = b[52];

            // запрос пароля для удаленного управления
            ((ModemGSM)arrModem[0])._QueryPass = b[53];

            // разрешить удаленное управление
            ((ModemGSM)arrModem[0])._RemoutControl = b[55];

            // чувствительность микрофона
            ((ModemGSM)arrModem[0])._Mikr = b[56];

            // Разрешить запрос по ГТС линии
            ((ModemGSM)arrModem[0])._ZaprosGTS = b[57];

            // Зоны которые могут принимать звонки по ГТС
            byte[] tmpArr = new byte[4];
            // Only two bytes are stored; the upper two bytes of the int stay zero. The value is a
            // bit mask of up to 16 zones.
            tmpArr[0] = b[58];
            // Byte 59 gives zones 8..15 and byte 58 gives zones 0..7. Example: 05 01 reads as
            // 0x0105.
            tmpArr[1] = b[59];
            ((ModemGSM)arrModem[0])._ZoneDisableGTS = BitConverter.ToInt32(tmpArr, 0);

            // Зона для удаленного снят/постав
            tmpArr[0] = b[118];
            // tmpArr is reused. Its upper two bytes are still zero from creation, so this mask
            // also stays within 16 bits.
            tmpArr[1] = b[119];
            ((ModemGSM)arrModem[0])._ZoneRemoutControl = BitConverter.ToInt32(tmpArr, 0);

            // номер для запроса баланса 1 сим
            string balansText = "";
            // The same 10-byte buffer is reused for both SIM strings, which are read from 60..69
            // and then from 91..100.
            byte[] bConvert = new byte[10];
            Array.Copy(b, 60, bConvert, 0, bConvert.Length);
            // A first byte of 0xFF means no balance string is stored, and the field keeps its
            // previous value.
            if (bConvert[0] != 0xFF)
            {
                // Zero bytes are removed and spaces trimmed before the end marker is searched.
                balansText = Func.AsciiArrayToString(bConvert).Replace("\0", "").Trim();
                string nummBalans = "";
                if (balansText.Length != 0)
                {
                    // Character code 1103 ends the string. A string that starts with it gives an
                    // empty value.
                    if (balansText[0] != 'я')
                    {
                        foreach (char c in balansText)
                        {
                            if (c == 'я') break;
                            nummBalans += c.ToString();
                        }
                    }
                }
                ((ModemGSM)arrModem[0])._NummBalans1 = nummBalans;
            }

            // номер для запроса баланса 2 сим
            Array.Copy(b, 91, bConvert, 0, bConvert.Length);
            // SIM 2 follows the same rules as SIM 1. A 0xFF first byte keeps the previous
            // _NummBalans2.
            if (bConvert[0] != 0xFF)
            {
                balansText = Func.AsciiArrayToString(bConvert).Replace("\0", "").Trim();
                string nummBalans = "";
                if (balansText.Length != 0)
                {
                    if (balansText[0] != 'я')
                    {
                        foreach (char c in balansText)
                        {
                            if (c == 'я') break;
                            nummBalans += c.ToString();
                        }
                    }
                }
                ((ModemGSM)arrModem[0])._NummBalans2 = nummBalans;
            }

            // минимальный баланс 1
            ((ModemGSM)arrModem[0])._LastLimitBalans1 = b[110];

            // минимальный баланс 2
            ((ModemGSM)arrModem[0])._LastLimitBalans2 = b[111];

            // верхний порог для датчика 1
            ((ModemGSM)arrModem[0])._TopTemperature1 = Func.convertByteInTemperature(b[103]);

            // верхний порог для датчика 2
            ((ModemGSM)arrModem[0])._TopTemperature2 = Func.convertByteInTemperature(b[107]);

            // нижний порог для датчика 1
            ((ModemGSM)arrModem[0])._BottomTemperature1 = Func.convertByteInTemperature(b[102]);

            // нижний порог для датчика 2
            ((ModemGSM)arrModem[0])._BottomTemperature2 = Func.convertByteInTemperature(b[106]);

            // отслеживание температуры/баланса
            ((ModemGSM)arrModem[0])._KontrAfterFailure = b[90];

            // время жизни
            ((ModemGSM)arrModem[0])._TimeToLive = b[101];


            // Распаковка отключения пропадания канала GSM
            tmpArr = new byte[2];
            // Bit i of this 16-bit word is the flag for user i. Example: users 0 and 3 set give 9,
            // stored as bytes 09 00.
            Array.Copy(b, 114, tmpArr, 0, 2);
            short failtGSM = BitConverter.ToInt16(tmpArr, 0);
            int i = 0;
            foreach (Users _user in _arrUsers)
            {
                // With 16 users, i runs from 0 to 15 and stays within the 16-bit word. ToInt16 may
                // return a negative number when bit 15 is set, but the shift and mask still yield
                // 0 or 1.
                int failtGSMvalue = (failtGSM >> i) & 1;
                _user._FailtGSM = failtGSMvalue;
                i++;
            }

            // распаковка имен шлейфов
            int pos = 0;
            // One name per zone in arrLineIn order. createPriborDB trims the name and removes '\0'
            // characters before storing it in ЗОНА.
            foreach (LinesIN line in arrLineIn)
            {
                byte[] nameArr = new byte[14];
                // Each zone name takes 14 bytes starting at 632. Zone i starts at 632 + i*14, so
                // 12 zones end at byte 799.
                Array.Copy(b, 632 + pos * 14, nameArr, 0, 14);
                line._nameZone = Func.AsciiArrayToString(nameArr);
                pos++;
            }
        }

        // Распаковка для полей "Пользователи"
        private void arrPriborInByteUser(byte[] b, Users user)
        {
            string tmpNumberPhone = "";
            byte[] bConvert = new byte[15];
            Array.Copy(b, 0, bConvert, 0, bConvert.Length);
            // A user record whose first phone byte is 255 or 0 counts as empty. None of its fields
            // are read then.
            if (bConvert[0] != 255 && bConvert[0] != 0)
            {
                // Digits are stored one per byte as 0..9, and 255 bytes are skipped wherever they
                // are. Example: FB 07 09 01 followed by 255 bytes, with channel 255, reads as
                // "+791".
                for (int i = 0; i < 15; i++)
                {
                    if (bConvert[i] != 255)
                    {
                        // 0xFB is the one non-digit byte. It reads as '+' when the channel byte is
                        // 255 (GSM) and as 'w' when it is 0 (ГТС).
                        if (bConvert[i] == 251)
                        {
                            if (b[15] == 255) tmpNumberPhone += "+";
                            else if (b[15] == 0) tmpNumberPhone += "w";
                        }
                        else
                        {
                            // Each byte is appended as its decimal text, so a byte above 9 adds
                            // more than one character.
                            tmpNumberPhone += bConvert[i].ToString();
                        }
                    }
                }
                user._NumberPhone = tmpNumberPhone;
                // The channel byte is kept as it is: 255 for GSM and 0 for ГТС, as offered in
                // controlField.
                user._Canal = b[15];
                // The device stores the dialing time 0-based, and the field is 1-based. The pack
                // side subtracts 1.
                user._TimeDialing = b[16] + 1;
                // Bytes 17..20 are the event mask as a little-endian 32-bit value.
                bConvert = new byte[4];
                bConvert[0] = b[17];
                bConvert[1] = b[18];
                bConvert[2] = b[19];
                bConvert[3] = b[20];
                user._Event = BitConverter.ToInt32(bConvert, 0);
                // Only bytes 21..22 are read for the zone mask. The upper two bytes stay zero,
                // matching the two bytes the packing writes.
                bConvert = new byte[4];
                bConvert[0] = b[21];
                bConvert[1] = b[22];
                user._IdLine = BitConverter.ToInt32(bConvert, 0);
                // The device stores the key number 1-based, with 0 meaning no key. This gives -1
                // for "Не привязан", which matches the -1 entry in controlField.
                user._IdKey = b[23] - 1;
                // The password takes six bytes at 24..29 and ends at the first 'я'. A password
                // that starts with 'я' adds nothing.
                bConvert = new byte[6];
                Array.Copy(b, 24, bConvert, 0, bConvert.Length);
                tmpNumberPhone = Func.AsciiArrayToString(bConvert);
                if (tmpNumberPhone[0] != 'я')
                {
                    foreach (char c in tmpNumberPhone)
                    {
                        if (c == 'я') break;
                        user._Password += c.ToString();
                    }
                }
                // Bytes 30 and 31 are copied straight into the fields, without conversion.
                user._NotSendTM = b[30];
                user._SettingSMS = b[31];
            }
        }

        // метод распределения шлейфов в разделы
        private int AddPartition(byte[] b, int nummPart)
        {
            int[] arrZone = new int[12];
            int byteIndex = 0;
            // 12 zone bits: zones 0..7 come from byte 0 and zones 8..11 from the low bits of byte
            // 1.
            for (int i = 0; i < 12; i++)
            {
                if (i % 8 == 0 && i != 0) byteIndex++;
                // Example: b[0] 0x05 and b[1] 0x08 mark zones 0, 2 and 11.
                arrZone[i] = Func.getIntFromByte(b[byteIndex], i - (byteIndex * 8), 1);
            }
            // Partition 0 or -1 means the key has no partition, as for a master key, and no
            // partition is changed.
            if (nummPart != 0 && nummPart != -1)
            {
                // The key's mask replaces the partition's array outright. When two keys name the
                // same partition, the mask from the later slot wins.
                arrPartition[nummPart - 1]._arrZone = arrZone;
                arrPartition[nummPart - 1]._index = nummPart;
            }
            // The partition number is returned unchanged, so a master key keeps 0 as its
            // _partition.
            return nummPart;
        }
        #endregion
        #region Метод конвертации параметров прибора в байт массив
        // упаковка параметров прибора в массив байт
        public byte[] convertFieldInByte(byte[] dataPriborSett, OleDbConnection connIntegr)
        {
            int positionByte = 0;
            // Offsets and sizes must match convertArrInField exactly, or a round trip moves
            // fields.
            Array.Copy(arrByteInPriborGen(), 0, dataPriborSett, 3200, 4);

            // упаковка для шлейфов
            positionByte = 3072;
            foreach (LinesIN _line in arrLineIn)
            {
                // Each zone record is built from zeros, so bits that arrByteInPriborLine does not
                // set are written as 0.
                byte[] bConvertLine = arrByteInPriborLine(_line);
                Array.Copy(bConvertLine, 0, dataPriborSett, positionByte, 4);
                positionByte += 4;
            }

            // упаковка для ключей
            positionByte = 1024;
            foreach (Key _key in arrKey)
            {
                // Each key takes 16 bytes. Empty slots write 16 zero bytes over whatever the image
                // held.
                Array.Copy(getArrByteinPriborKey(_key), 0, dataPriborSett, positionByte, 16);
                positionByte += 16;
            }

            // The communicator block is written after keys and zones but covers only 0..1023.
            // Users are written after it because their area (120..631) lies inside it and would
            // otherwise be zeroed.
            Array.Copy(arrByteInPriborKomm(arrModem[0]), 0, dataPriborSett, 0, 1024);

            // упаковка для пользователей
            positionByte = 120;
            foreach (Users _users in arrUsers)
            {
                // These records overwrite 120..631 of the communicator block written just above.
                // The GSM-loss word at 114..115 comes from that block.
                Array.Copy(arrByteInPriborUsers(_users, connIntegr), 0, dataPriborSett, positionByte, 32);
                positionByte += 32;
            }

            // The checksum goes into the last byte after every section is written. Any write
            // placed after it would go into the image without being covered by the sum.
            dataPriborSett[dataPriborSett.Length - 1] = (Byte)Func.calcCheckSumm(dataPriborSett);
            return dataPriborSett;
        }

        // упаковка для полей "Ключей"
        private byte[] getArrByteinPriborKey(Key key)
        {
            // pos counts the bytes written. After the identifier and the attribute it is 8, where
            // the zone mask goes.
            int pos = 0;
            byte[] bConvertKey = new byte[16];
            if (key._tma != -1)
            {
                if (key._typeKey == 3)
                {
                    // Type-3 layout: prefix 02 01, then F padding, then the identifier digits
                    // reversed. Example: "123" gives "0201FFFFFFF321", which is bytes 02 01 FF FF
                    // FF F3 21.
                    string tmpPeriph = "0201FFFFFFFFFF";
                    // The identifier must have at most 10 digits so that 14 hex characters (7
                    // bytes) remain.
                    tmpPeriph = tmpPeriph.Remove(tmpPeriph.Length - key._tmk.Length);
                    // Appends the identifier digits in reverse order, which restores the order
                    // that the unpacking reverses.
                    for (int i = key._tmk.Length - 1; i >= 0; i--)
                    {
                        tmpPeriph += key._tmk[i];
                    }
                    for (int i = 0; i < 7; i++)
                    {
                        // Parses seven hex pairs into bytes 0..6. A character that is not hex
                        // makes int.Parse throw.
                        byte bb = (byte)int.Parse(tmpPeriph.Substring(i * 2, 2), System.Globalization.NumberStyles.HexNumber);
                        bConvertKey[pos] = bb;
                        pos++;
                    }
                }
                else
                {
                    // The identifier must be exactly 14 hex characters. Byte 0 gets the last pair,
                    // reversing the order used in unpacking.
                    for (int i = 6; i >= 0; i--)
                    {
                        // Example: "CDAB8967452301" writes bytes 01 23 45 67 89 AB CD, the reverse
                        // of the unpacking example.
                        byte bb = (byte)int.Parse(key._tmk.Substring(i * 2, 2), System.Globalization.NumberStyles.HexNumber);
                        bConvertKey[pos] = bb;
                        pos++;
                    }
                }

                // Byte 7 gets the attribute, the byte that the unpacking checks for 1 or 3.
                bConvertKey[pos] = (byte)key._tma;

                pos++;

                // Partitions are matched by their 1-based _index. If none matches, no mask is
                // written and byte 15 is 0.
                Partition part = arrPartition.Find(delegate(Partition part_)
                {
                    if (part_._index == key._partition) return true;
                    else return false;
                });

                if (part != null)
                {
                    // Only two mask bytes, 8..9, are written. They cover the 12 zones, and bytes
                    // 10..14 stay 0.
                    Array.Copy(part.maskPart(), 0, bConvertKey, pos, 2);
                    bConvertKey[15] = (byte)part._index;
                }
                else
                {
                    bConvertKey[15] = 0;
                }
            }

            return bConvertKey;
        }

        // упаковка для полей "Шлейфов"
        private byte[] arrByteInPriborLine(LinesIN line)
        {
            // Each field is placed with Func.getByteFromInt at the same bit position the unpacking
            // reads.
            byte[] bConvertLine = new byte[4];

            // Bit positions mirror arrPriborInByteLine: byte 0 holds the timing and mode bits, and
            // byte 2 bit 0 holds the siren-delay notice.
            bConvertLine[0] = Func.getByteFromInt(bConvertLine[0], line._delSet, 0);
            bConvertLine[0] = Func.getByteFromInt(bConvertLine[0], line._delSir, 2);
            bConvertLine[0] = Func.getByteFromInt(bConvertLine[0], line._silent, 3);
            bConvertLine[0] = Func.getByteFromInt(bConvertLine[0], line._mode, 4);
            bConvertLine[0] = Func.getByteFromInt(bConvertLine[0], line._numPcnFault, 6);
            bConvertLine[2] = Func.getByteFromInt(bConvertLine[2], line._delSiriZv, 0);
            // Only type 4 is marked in byte 3. Types 0 and 1 are carried by the mode bits.
            bConvertLine[3] = (byte)(line._typeLine == 4 ? 1 : 0);

            // The zone's partition is the first partition whose zone array marks it. If none does,
            // the partition byte stays 0.
            Partition part = arrPartition.Find(delegate(Partition part_)
            {
                // The zone's id indexes _arrZone, so every partition needs an array of at least 12
                // entries.
                if (part_._arrZone[line._idLine] == 1) return true;
                else return false;
            });
            if (part != null)
                bConvertLine[1] = (byte)part._index;

            // Byte 1 is set in this order: partition number first, then the 24-hour bit at
            // position 7. Reversing the two steps would lose the bit.
            bConvertLine[1] = Func.getByteFromInt(bConvertLine[1], line._notm, 7);
            return bConvertLine;
        }

        // Упаковка для полей "Питание"
        private byte[] arrByteInPriborGen()
        {
            // The bits are laid out as arrPriborInByteGen reads them. Byte 3 is written as 0.
            byte[] bConvertGen = new byte[4];

            // Режи работы РЕЛЕ ПЦН1
            bConvertGen[0] = Func.getByteFromInt(bConvertGen[0], pcn1mode, 0);

            // Режи работы РЕЛЕ ПЦН2
            bConvertGen[0] = Func.getByteFromInt(bConvertGen[0], pcn2mode, 2);

            // Неиспр при убоите ПЦН1
            bConvertGen[1] = Func.getByteFromInt(bConvertGen[1], numFaultPcn, 0);

            // Неиспр при пропадании 220В
            bConvertGen[1] = Func.getByteFromInt(bConvertGen[1], fault220, 1);

            // бит 2

            // Проверка подключения сирены 0 - НЕТ, 1 - ДА
            bConvertGen[1] = Func.getByteFromInt(bConvertGen[1], faultSir, 2);   //  опрашивать выход реле пцн1 (ключ сирены сработал) на отсутсвие цепи

            // ЗВУК при взятии/снятии 0 - НЕТ, 1 - ДА
            bConvertGen[1] = Func.getByteFromInt(bConvertGen[1], zv, 3);

            // сирена при пожаре 1 - НЕТ, вкл. 10 минут 
            bConvertGen[1] = Func.getByteFromInt(bConvertGen[1], fireZv, 4);

            // автовозврат для охранных зон 0 - НЕТ, 1 - ДА
            bConvertGen[1] = Func.getByteFromInt(bConvertGen[1], autoSet, 5);

            // запретить выдачу сигнала ВНИМАНИЕ на ПЦН 0 - ДА, 1 - НЕТ 
            bConvertGen[1] = Func.getByteFromInt(bConvertGen[1], fireNoGet == 0 ? 1 : 0, 6);

            // крайние 7 бит
            bConvertGen[1] = Func.getByteFromInt(bConvertGen[1], 0, 7);

            // Режи работы РЕЛЕ ПЦН3
            bConvertGen[2] = Func.getByteFromInt(bConvertGen[2], pcn3, 0);

            bConvertGen[3] = 0;

            return bConvertGen;
        }

        // упаковка для полей "Модем"
        private byte[] arrByteInPriborKomm(Modem modem)
        {
            // Starts from a zeroed 1024-byte block. Every offset not written here, including the
            // user area 120..631, leaves as 0.
            byte[] bConvertKomm = new byte[1024];

            // режим набора ГТС
            bConvertKomm[48] = (byte)((ModemGSM)modem)._dialNummGTS;

            // задержка на ожидание ответа ГТС
            bConvertKomm[49] = (byte)((ModemGSM)modem)._WaitAnswer;

            // кол-во SIM
            bConvertKomm[50] = (byte)((ModemGSM)modem)._CountSIM;

            // время для переключения симки
            bConvertKomm[51] = (byte)((ModemGSM)modem)._TimeSwitchSIM;

            // номер объекта для лавины
            bConvertKomm[52] = (byte)((ModemGSM)modem)._NummObject;

            // запрос пароля
            bConvertKomm[53] = (byte)((ModemGSM)modem)._QueryPass;

            // разрешить удаленное управление
            bConvertKomm[55] = (byte)((ModemGSM)modem)._RemoutControl;

            // чувствительность микрофона
            bConvertKomm[56] = (byte)((ModemGSM)modem)._Mikr;

            // разрешить запрос по ГТС линии
            bConvertKomm[57] = (byte)((ModemGSM)modem)._ZaprosGTS;

            // зоны для которых запрещены ответы по ГТС линии
            byte[] zoneBytes = BitConverter.GetBytes(((ModemGSM)modem)._ZoneDisableGTS);
            // Only the two low bytes of the mask are written, so bits above 15 are dropped.
            // Example: 0x10103 writes 03 01.
            bConvertKomm[58] = zoneBytes[0];
            bConvertKomm[59] = zoneBytes[1];

            // зоны для удаленного снятия/постановки
            zoneBytes = BitConverter.GetBytes(((ModemGSM)modem)._ZoneRemoutControl);
            bConvertKomm[118] = zoneBytes[0];
            bConvertKomm[119] = zoneBytes[1];

            // для sim1 запрос баланса
            byte[] balansBytes = Func.ToAsciiArray(((ModemGSM)modem)._NummBalans1);
            // Pads or cuts the string bytes to 10, so any text past ten bytes is lost.
            Array.Resize(ref balansBytes, 10);

            if (((ModemGSM)modem)._NummBalans1 != "")
            {
                balansBytes.CopyTo(bConvertKomm, 60);
            }
            else
            {
                // An empty string writes only the 0xFF marker in the first byte, and the unpacking
                // keeps the field unchanged when it sees it.
                bConvertKomm[60] = 0xFF;
            }

            // для sim2 запрос баланса
            balansBytes = Func.ToAsciiArray(((ModemGSM)modem)._NummBalans2);
            // SIM 2 uses the same padding and marker rules as SIM 1, at offset 91.
            Array.Resize(ref balansBytes, 10);
            if (((ModemGSM)modem)._NummBalans2 != "")
            {
                balansBytes.CopyTo(bConvertKomm, 91);
            }
            else
            {
                bConvertKomm[91] = 0xFF;
            }

            // нижний порог баланса sim1
            bConvertKomm[110] = (byte)((ModemGSM)modem)._LastLimitBalans1;

            // нижний порог баланса sim2
            bConvertKomm[111] = (byte)((ModemGSM)modem)._LastLimitBalans2;

            // Максимальное значение температуры датчика 1
            bConvertKomm[103] = Func.convertTemperatureInByte(((ModemGSM)modem)._TopTemperature1);

            // Максимальное значение температуры датчика 2
            bConvertKomm[107] = Func.convertTemperatureInByte(((ModemGSM)modem)._TopTemperature2);

            // Минимальное значение температуры датчика 1
            bConvertKomm[102] = Func.convertTemperatureInByte(((ModemGSM)modem)._BottomTemperature1);

            // Минимальное значение температуры датчика 2
            bConvertKomm[106] = Func.convertTemperatureInByte(((ModemGSM)modem)._BottomTemperature2);

            // проверка баланса и температуры после восстановления
            bConvertKomm[90] = (byte)((ModemGSM)modem)._KontrAfterFailure;

            // время жизни голосового извещения 
            bConvertKomm[101] = (byte)((ModemGSM)modem)._TimeToLive;

            // выключение уведомления о пропадании GSM
            int failtGSM = 0;
            // i numbers users from 0 in list order, which is also the bit order the unpacking
            // uses.
            int i = 0;
            foreach (Users _user in _arrUsers)
            {
                // Packs the flags in the same bit order as the unpacking: user i goes to bit i.
                // Only the low 16 bits are kept.
                failtGSM += _user._FailtGSM << i;
                i++;
            }
            byte[] failtGSMBytes = BitConverter.GetBytes(failtGSM);
            Array.Copy(failtGSMBytes, 0, bConvertKomm, 114, 2);

            // Заполнение имен шлейфов

            if (isDBLavina == 0)
            {
                // обычное заполнение зон
                for (i = 0; i < countZone; i++)
                {
                    // arrLineIn must hold at least countZone entries. Example: the zone at index 2
                    // starts at 632 + 28 = 660.
                    byte[] nameArr = Func.ToAsciiArray(arrLineIn[i]._nameZone);
                    Array.Resize(ref nameArr, 14);
                    nameArr.CopyTo(bConvertKomm, 632 + i * 14);
                }
            }
            else if (isDBLavina == 1)
            {
                // для лавины
                for (i = 0; i < countZone; i++)
                {
                    // Example: index 4 writes "5" at 632 + 56 = 688, and the rest of its 14 bytes
                    // are zero.
                    byte[] nameArr = Func.ToAsciiArray((i + 1).ToString());
                    Array.Resize(ref nameArr, 14);
                    nameArr.CopyTo(bConvertKomm, 632 + i * 14);
                }
            }

            return bConvertKomm;
        }

        // Упаковка для полей "Пользователи"
        private byte[] arrByteInPriborUsers(Users user, OleDbConnection connIntegr)
        {
            // Bytes the code below does not write stay 0. An empty record, with a phone that is
            // empty or starts with 'я', carries only the 0xFF phone bytes.
            byte[] bConvertUser = new byte[32];
            // Unused phone digit positions stay 0xFF, which the unpacking skips. An empty phone
            // leaves the record empty, with first byte 0xFF.
            byte[] bConvert = Func.fillArrayByte(new byte[15], 0xFF);
            Array.Copy(bConvert, 0, bConvertUser, 0, 15);
            if (user._NumberPhone.Length != 0)
            {
                if (user._NumberPhone[0] != 'я')
                {
                    // Each character fills the byte at its own position. Digits go through
                    // byte.Parse, so any other character except '+', 'w', 'W' and 'я' throws
                    // FormatException.
                    for (int i = 0; i < user._NumberPhone.Length; i++)
                    {
                        if (user._NumberPhone[i].ToString() == "+" || user._NumberPhone[i].ToString() == "w" || user._NumberPhone[i].ToString() == "W")
                        {
                            // '+', 'w' and 'W' all map to 0xFB. On reading back, the channel byte
                            // decides which of '+' or 'w' is shown.
                            bConvertUser[i] = 0xFB;
                            continue;
                        }
                        // 'я' writes 0xFF at its position, the byte value the reader skips.
                        if (user._NumberPhone[i] == 'я')
                            bConvertUser[i] = 0xFF;
                        else
                            bConvertUser[i] = (byte.Parse(user._NumberPhone[i].ToString()));
                    }

                    // The password's ASCII bytes start at 24. A six-byte password fills 24..29,
                    // and 30 and 31 are set further down.
                    Func.ToAsciiArray(user._Password).CopyTo(bConvertUser, 24);

                    // канал дозвона
                    bConvertUser[15] = (byte)user._Canal;

                    // время дозвона
                    bConvertUser[16] = (byte)(user._TimeDialing - 1);

                    // события если пульт
                    if (_isDBLavina == 1)
                    {
                        // With the Lavina option on, a number found among the station numbers gets
                        // all events, as the byte pattern 0x55 repeated four times.
                        if (isPult(user._NumberPhone, connIntegr))
                        {
                            bConvert = new byte[4];
                            bConvert[0] = 0x55;
                            bConvert[1] = 0x55;
                            bConvert[2] = 0x55;
                            bConvert[3] = 0x55;
                        }
                        else
                        {
                            bConvert = BitConverter.GetBytes(user._Event);
                        }
                    }
                    else
                    {
                        bConvert = BitConverter.GetBytes(user._Event);
                    }
                    // The four event bytes go to 17..20. Example: a station number under the
                    // Lavina option stores 55 55 55 55.
                    Array.Copy(bConvert, 0, bConvertUser, 17, 4);

                    // номер шлейфа
                    bConvert = BitConverter.GetBytes(user._IdLine);
                    // Only the low 2 bytes of the zone mask are stored.
                    Array.Copy(bConvert, 0, bConvertUser, 21, 2);

                    // настройка СМС
                    bConvertUser[31] = (byte)user._SettingSMS;

                    // выбор ключа
                    bConvertUser[23] = (byte)(user._IdKey + 1);

                    //Запрос ключа
                    bConvertUser[30] = (byte)user._NotSendTM;
                }
            }
            // The record is 32 bytes, laid out the way arrPriborInByteUser reads it.
            return bConvertUser;
        }
        #endregion

        #region Метод создающий запись Прибор в БД Integr
        /// <summary>
        /// Returns the largest existing ПРИБОР key, or 1 if the table is empty. Right after an
        /// insert this is taken to be the new row.
        /// </summary>
        public int getNewIdPribor(OleDbConnection connIntegr)
        {
            int idIntegrPribor = 1;

            DataView dv = Func.getSelectDb(connIntegr, "Select Max(КОД_ПРИБОРА) from ПРИБОР");
            // Max over an empty table returns DBNull, and the default 1 is then kept.
            if (dv[0][0] != System.DBNull.Value)
            {
                idIntegrPribor = Convert.ToInt32(dv[0][0]);
            }
            return idIntegrPribor;
        }

        // Экранирование строкового значения для SQL
        private static string sqlText(string value)
        {
            // Doubles single quotes so text can be placed inside a quoted SQL literal. null
            // becomes an empty string.
            return value == null ? "" : value.Replace("'", "''");
        }

        // Метод создающий запись Прибор в БД Integr
        public int createPriborDB(string name, OleDbConnection connIntegr, OleDbConnection connGraph, OleDbConnection connArchiv, byte[] dataSettings)
        {
            #region Подготовка
            string typePribor = "";    // Код ТП для прибора
            // Only zone counts 3, 5, 8 and 12 have a device type code. The same codes are mapped
            // back in fillFieldInDB.
            switch (countZone)
            {
                case 3:
                    typePribor = "24";  // Прибор на 3 зоны
                    break;
                case 5:
                    typePribor = "25";  // Прибор на 5 зон
                    break;
                case 8:
                    typePribor = "26";  // Прибор на 8 зон
                    break;
                case 12:
                    typePribor = "27";  // Прибор на 12 зон
                    break;
            }

            // The stored ПРИБОР.ДАННЫЕ copy uses its own offsets, separate from the device image.
            // fillFieldInDB reads the same offsets back.
            byte[] dataPribor = new byte[1204];

            // выдача ИЗ при ЗВ 0 - да, 1 - нет
            dataPribor[8] = fireZv == 0 ? (byte)1 : (byte)0;

            // Byte 8 above stores fireZv inverted, so fireZv 0 writes 1. The next bytes store
            // plain 0/1 values at the offsets fillFieldInDB reads: 10 autoSet, 13 zv and 1195
            // numFaultPcn.
            dataPribor[10] = (byte)autoSet;
            dataPribor[1195] = (byte)numFaultPcn;
            dataPribor[13] = (byte)zv;
            // fireNoGet is inverted the same way as fireZv, and fillFieldInDB turns a stored 1
            // back into 0.
            dataPribor[11] = fireNoGet == 0 ? (byte)1 : (byte)0;
            dataPribor[1196] = (byte)fault220; // Неиспр. при пропадании 220В
            dataPribor[1198] = 1; // ИЗ кратковременное
            dataPribor[1199] = 1; // ИЗ В включение сирены отмена.

            #endregion
            // Узнаём КОД_ПРЕДПРИЯТИЯ
            int prpName = 0;
            // Enterprise key of the object, or 0 when the object row is not found. It is stored on
            // the partition and zone rows below.
            DataView dvPrp = Func.getSelectDb(connIntegr, "select КОД_ПРЕДПРИЯТИЯ from ОБЪЕКТ where КОД_ОБЪЕКТА = " + nummObj);
            if (dvPrp != null && dvPrp.Count != 0)
                prpName = Convert.ToInt32(dvPrp[0][0]);

            #region Вставка в таблицу "Прибор"
            
            // Подготовка
            DataView dvPribor = Func.getSelectDb(connIntegr, "select КОД_ПРИБОРА from ПРИБОР where ЗАВОДСКОЙ_НОМЕР = '" + identifPribor + "' and УДАЛЕН = false");
            // An existing device is found by serial number, ignoring deleted ones. If one is found
            // its rows are updated; otherwise new rows are inserted.
            if (dvPribor != null && dvPribor.Count != 0)
            {
                this.idPribor = Convert.ToInt32(dvPribor[0][0]);
                idPribor = Convert.ToInt32(dvPribor[0][0]);
            }
            else
            {
                // -1 means no undeleted device carries this serial number, which selects the
                // insert branch below.
                this.idPribor = -1;
                idPribor = -1;
            }

            if (idPribor == -1)
            {
                // Вставка новой записи

                #region Вычесление номера прибора
                int numPribor = -1;
                // A new device number is one more than the current maximum, or 1 for an empty
                // table.
                DataView dvNumPribor = Func.getSelectDb(connIntegr, "select Max(НОМЕР_ПРИБОРА) from ПРИБОР");
                numPribor = 1;
                if (dvNumPribor != null && dvNumPribor.Count != 0 && dvNumPribor[0][0] != System.DBNull.Value)
                    numPribor = Convert.ToInt32(dvNumPribor[0][0]) + 1;
                #endregion

                #region Определяем рабочее место
                // Workplace of the object, or 0 when the object row is missing. It is written as
                // ПРИБОР.КОД_РМ on insert only.
                int idRM = 0;
                DataView dvRM = Func.getSelectDb(connIntegr, "select КОД_РМ from ОБЪЕКТ where КОД_ОБЪЕКТА = " + nummObj);
                if (dvRM != null && dvRM.Count != 0)
                    idRM = Convert.ToInt32(dvRM[0][0]);
                #endregion

                #region Вставка в прибор
                OleDbCommand command = connIntegr.CreateCommand();
                // Numbers go into the text as they are, the name goes through sqlText, and the
                // 1204-byte settings copy goes in as the @Data parameter. The three time columns
                // get Now.
                command.CommandText = "insert into ПРИБОР(КОД_ТП, ХАРАКТЕРИСТИКА, ДАННЫЕ, ИНТЕРВАЛ_ТЕСТОВЫХ_СООБЩЕНИЙ, ID, ЗАВОДСКОЙ_НОМЕР, ВРЕМЯ_ИЗМЕНЕНИЯ, ВРЕМЯ_ВЫГРУЗКИ, ВРЕМЯ_ПРОГРАММИРОВАНИЯ, РЕЖИМ, НОМЕР_ПРИБОРА, КОД_РМ, PermanentTest, ЗАПИСЬ, ConfigCode, PermitCode) values (" + typePribor + ", '" + sqlText(name) + "', @Data, 0, 0, " + identifPribor + ", Now, Now, Now, " + (typeRRPribor ? 1 : 0) + ", " + numPribor + ", " + idRM + ", 0, 0, 0, 0)";
                OleDbParameter parData = new OleDbParameter("@Data", OleDbType.VarBinary);
                parData.Value = dataPribor;
                command.Parameters.Add(parData);
                command.ExecuteNonQuery();
                #endregion

                this.idPribor = getNewIdPribor(connIntegr);
                // Each device gets one БЛОК with number 1. Its key is read back for the output,
                // partition and zone rows.
                Func.getInsertDb(connIntegr, "insert into БЛОК(КОД_ПРИБОРА, КОД_ТБ, КОД_ОБЪЕКТА, НОМЕР_БЛОКА) values (" + this.idPribor + ", " + typePribor + ", " + nummObj + ", 1)");
                // Reads the block key back by device key, with no check for an empty result. The
                // first row is taken as this device's block.
                DataView dvBlock = Func.getSelectDb(connIntegr, "Select КОД_БЛОКА from БЛОК where КОД_ПРИБОРА = " + this.idPribor);
                idBlock = Convert.ToInt32(dvBlock[0][0]);

                // Создание записи в Archiv
                Func.getInsertDb(connArchiv, "insert into Journal(B, D, C, E, G) values (1, 2, " + this.idPribor + ", Now, 'Прибор')");

                // Вставка записи в ВЫХОД
                Func.getInsertDb(connIntegr, "insert into ВЫХОД(КОД_ПРИБОРА, КОД_БЛОКА, КОД_ТИПА_ВЫХОДА, НОМЕР_ВЫХОДА, КОД_РЕЖИМА) values (" + this.idPribor + ", " + idBlock + ", 1, 1, " + pcn1mode + ")");
                Func.getInsertDb(connIntegr, "insert into ВЫХОД(КОД_ПРИБОРА, КОД_БЛОКА, КОД_ТИПА_ВЫХОДА, НОМЕР_ВЫХОДА, КОД_РЕЖИМА) values (" + this.idPribor + ", " + idBlock + ", 1, 2, " + pcn2mode + ")");
                Func.getInsertDb(connIntegr, "insert into ВЫХОД(КОД_ПРИБОРА, КОД_БЛОКА, КОД_ТИПА_ВЫХОДА, НОМЕР_ВЫХОДА, КОД_РЕЖИМА) values (" + this.idPribor + ", " + idBlock + ", 8, 0, " + pcn3 + ")");

                // Вставка записей в Раздел и Зоны
                int ind = 1;
                // ind is the 1-based zone number. It becomes НОМЕР_ЗОНЫ, the key for matching
                // sensors, and the fallback zone name.
                foreach (LinesIN line in arrLineIn)
                {
                    #region Создание записи в РАЗДЕЛ
                    // Partition rows are created on first use, so several zones in one partition
                    // share one row.
                    DataView dTablePart = Func.getSelectDb(connIntegr, "select Count(*) from РАЗДЕЛ where КОД_ПРИБОРА = " + idPribor + " and НОМЕР_РАЗДЕЛА = " + line._partition);
                    // Count(*) returns one row, so [0][0] is safe to read. A partition number
                    // shared by several zones is inserted once.
                    if (Convert.ToInt32(dTablePart[0][0]) == 0)
                    {
                        Func.getInsertDb(connIntegr, "insert into РАЗДЕЛ(КОД_ПРИБОРА, КОД_БЛОКА, НОМЕР_РАЗДЕЛА, КОД_ОБЪЕКТА, КОД_ПРЕДПРИЯТИЯ, НАИМЕНОВАНИЕ) values (" + this.idPribor + ", " + idBlock + ", " + line._partition + ", " + nummObj + ", " + prpName + ", 'Раздел № " + line._partition + "')");
                    }
                    #endregion
                    #region Создание записи в ЗОНЫ
                    // Zone ДАННЫЕ is 9 bytes. Bytes 5 and 7 stay 0, and byte 6 repeats delSet.
                    // fillFieldInDB reads back bytes 0..4 and 8.
                    byte[] byteDataZone = new byte[9];
                    byteDataZone[0] = (byte)line._mode;
                    byteDataZone[1] = (byte)line._delSet;
                    byteDataZone[2] = (byte)line._silent;
                    byteDataZone[3] = (byte)line._delSir;
                    byteDataZone[4] = (byte)line._numPcnFault;
                    byteDataZone[6] = (byte)line._delSet; //время автостановки
                    byteDataZone[8] = (byte)line._delSiriZv;

                    // Reads the partition's key by device and partition number. The row is
                    // guaranteed to exist by the step just above.
                    int idPart = Convert.ToInt32(Func.getSelectDb(connIntegr, "select КОД_РАЗДЕЛА from РАЗДЕЛ where КОД_ПРИБОРА = " + this.idPribor + " and НОМЕР_РАЗДЕЛА = " + line._partition)[0][0]);
                    // Zone type to КОД_ТЗ: 0 gives 2, 1 gives 1, 4 gives 4, and any other type
                    // gives 0. fillFieldInDB maps 1, 2 and 4 back.
                    int codeTZZone = 0;
                    if (line._typeLine == 0)
                    {
                        codeTZZone = 2;     // охранный шлейф
                    }
                    else if (line._typeLine == 1)
                    {
                        codeTZZone = 1;     // пожарный шлейф
                    }
                    else if (line._typeLine == 4)
                    {
                        codeTZZone = 4;     // Автостоп
                    }

                    command = connIntegr.CreateCommand();
                    // Without the Lavina option, the trimmed name with '\0' removed is stored, or
                    // the zone number when that is empty. Example: zone 3 with a blank name is
                    // stored as "3".
                    command.CommandText = "insert into ЗОНА(КОД_ПРИБОРА, КОД_БЛОКА, КОД_РАЗДЕЛА, КОД_ТЗ, НОМЕР_ЗОНЫ, ХАРАКТЕРИСТИКА, ДАННЫЕ, КРУГЛОСУТОЧНАЯ, КОД_ОБЪЕКТА, КОД_ПРЕДПРИЯТИЯ) values (" + this.idPribor + ", " + idBlock + ", " + idPart + "," + codeTZZone + ", " + ind + ", '" + sqlText(isDBLavina == 0 ? (line._nameZone.Trim().Replace("\0", "") == "" ? ind.ToString() : line._nameZone.Trim().Replace("\0", "")) : ind.ToString()) + "', @Data, " + line._notm + ", " + nummObj + ", " + prpName + ")";
                    OleDbParameter zoneData = new OleDbParameter("@Data", byteDataZone);
                    command.Parameters.Add(zoneData);
                    command.ExecuteNonQuery();
                    #endregion
                    #region Создание записи в Датчики
                    // Takes the largest zone key as the zone just inserted.
                    DataView dvZone = Func.getSelectDb(connIntegr, "select Max(КОД_ЗОНЫ) from ЗОНА");
                    // Selects the radio slots assigned to this zone, since _nummLine holds the
                    // same 1-based number as ind.
                    List<RR> lrr = arrRR.FindAll(delegate(RR rr)
                    {
                        if (rr._nummLine == ind) return true; else return false;
                    });
                    foreach (RR rr in lrr)
                    {
                        // Device type -1 means an empty radio slot, and 34 is never stored as a
                        // sensor row.
                        if (rr._typeDevice != -1 && rr._typeDevice != 34)
                        {
                            // dvZone[0][0] goes into the text as the zone key, and the slot
                            // address becomes НОМЕР_ДАТЧИКА.
                            Func.getInsertDb(connIntegr, "insert into ДАТЧИК(КОД_ТИПА_ДАТЧИКА, КОД_ЗОНЫ, НОМЕР_ДАТЧИКА, КОД_ПРИБОРА) values (" + rr._typeDevice + ", " + dvZone[0][0] + ", " + rr._addressDevice + ", " + this.idPribor + ")");
                        }
                    }
                    #endregion

                    ind++;
                }

                // Вставка записей в КЛЮЧИ
                ind = 1;
                // ind runs with the slot order from 1 to 64, matching the НОМЕР_КЛЮЧА used by the
                // update branch and by fillFieldInDB.
                foreach (Key key in arrKey)
                {
                    int idIndef = -1;
                    if (key._tma != -1)
                    {
                        #region Создание записи в Идентификаторы

                        // Example: a type-2 identifier "0123456789ABCD" is stored as
                        // "XX0123456789ABCD". Any 'X' already in it is removed first.
                        string number = "";
                        // Identifiers other than type 3 are stored with an "XX" prefix.
                        // fillFieldInDB strips all 'X' characters when reading back.
                        if (key._typeKey != 3)
                        {
                            number = "XX" + key._tmk.Replace("X", "");
                        }
                        else
                        {
                            number = key._tmk;
                        }

                        // Identifiers are matched by their text across the whole table, whichever
                        // device or owner they belong to.
                        DataView dInd = Func.getSelectDb(connIntegr, "select КОД_ИДЕНТИФИКАТОРА  from ИДЕНТИФИКАТОР where ИДЕНТИФИКАТОР ='" + sqlText(number) + "'");
                        // An identifier that already exists is reused. Otherwise a new one is
                        // numbered one past the current maximum among undeleted rows.
                        if (dInd == null || dInd.Count == 0)
                        {
                            DataView dvNumInd = Func.getSelectDb(connIntegr, "select Max(НОМЕР_ИДЕНТИФИКАТОРА)  from ИДЕНТИФИКАТОР where УДАЛЕН = false");
                            int nummInd = 1;
                            if (dvNumInd[0][0] != System.DBNull.Value)
                            {
                                nummInd = Convert.ToInt32(dvNumInd[0][0]) + 1;
                            }
                            // A new identifier gets personnel key 1 and status 1, and its type is
                            // the key's _typeKey. Its key is then read back as the maximum among
                            // undeleted rows.
                            Func.getInsertDb(connIntegr, "insert into ИДЕНТИФИКАТОР(ИДЕНТИФИКАТОР, КОД_ПЕРСОНАЛА, НОМЕР_ИДЕНТИФИКАТОРА, СТАТУС, КОД_ТИПА_ИДЕНТИФИКАТОРА) values ('" + sqlText(number) + "', 1, " + nummInd + ",1, " + key._typeKey + ")");
                            dInd = Func.getSelectDb(connIntegr, "select Max(КОД_ИДЕНТИФИКАТОРА) from ИДЕНТИФИКАТОР where УДАЛЕН = false");
                        }
                        idIndef = Convert.ToInt32(dInd[0][0]);
                        #endregion

                        #region преобразование атрибута
                        int attribute = 0;
                        // Key attribute to database key type: 1 maps to 2, 2 maps to 4, 3 maps
                        // to 1. Other attributes give 0. fillFieldInDB applies the reverse
                        // mapping.
                        switch (key._tma)
                        {
                            case 1:
                                attribute = 2;  // Ключ охраны
                                break;
                            case 2:
                                attribute = 4;  // Ключ отдела
                                break;
                            case 3:
                                attribute = 1;  // Мастер ключ
                                break;
                        }
                        #endregion

                        #region Вставка записи под атрибут

                        // байт данных
                        byte[] bQRData = new byte[2];
                        // ДАННЫЕ gets two zero bytes. No method in this class reads that column
                        // back.
                        command = connIntegr.CreateCommand();
                        command.CommandText = "insert into КЛЮЧИ(КОД_ПРИБОРА, КОД_ИДЕНТИФИКАТОРА, КОД_ТИПА_КЛЮЧА, НОМЕР_КЛЮЧА, ХАРАКТЕРИСТИКА, ДАННЫЕ) values (" + this.idPribor + ", '" + idIndef + "', " + attribute + ", " + ind + ", '" + sqlText(key._def) + "', @Data)";
                        OleDbParameter parQRData = new OleDbParameter("@Data", OleDbType.VarBinary);
                        parQRData.Value = bQRData;
                        command.Parameters.Add(parQRData);
                        command.ExecuteNonQuery();
                        #endregion
                        #region Создание записи в РАЗДЕЛЫ
                        // A key's partition row is created the same way as a zone's. A master
                        // key's partition 0 also gets a row, which fillFieldInDB skips because it
                        // only loads numbers above 0.
                        DataView dTablePart = Func.getSelectDb(connIntegr, "select Count(*) from РАЗДЕЛ where КОД_ПРИБОРА = " + this.idPribor + " and НОМЕР_РАЗДЕЛА = " + key._partition);
                        if (Convert.ToInt32(dTablePart[0][0]) == 0)
                        {
                            Func.getInsertDb(connIntegr, "insert into РАЗДЕЛ(КОД_ПРИБОРА, КОД_БЛОКА, НОМЕР_РАЗДЕЛА, НАИМЕНОВАНИЕ, КОД_ОБЪЕКТА, КОД_ПРЕДПРИЯТИЯ) values (" + this.idPribor + ", " + idBlock + ", " + key._partition + ", 'Раздел № " + key._partition + "', " + nummObj + ", " + prpName + ")");
                        }
                        #endregion
                        #region Выборка КОДА_РАЗДЕЛА 

                        DataView dvIdPart = Func.getSelectDb(connIntegr, "select КОД_РАЗДЕЛА from РАЗДЕЛ where КОД_ПРИБОРА = " + this.idPribor + " and НОМЕР_РАЗДЕЛА =" + key._partition);

                        #endregion
                        #region Создание записи в РАЗДЕЛ-КЛЮЧИ
                        // Takes the largest key id as the key just inserted when linking it to its
                        // partition.
                        DataView dvMaxKey = Func.getSelectDb(connIntegr, "select Max(КОД_КЛЮЧА) from КЛЮЧИ");

                        // The link row is written only when the partition row exists, the slot is
                        // programmed and some key row exists.
                        if (dvIdPart != null && dvIdPart.Count != 0 && key._tma != -1 && dvMaxKey[0][0] != System.DBNull.Value)
                        {
                            Func.getInsertDb(connIntegr, "insert into [Р-К](КОД_РАЗДЕЛА, КОД_КЛЮЧА) values (" + Convert.ToInt32(dvIdPart[0][0]) + ", " + Convert.ToInt32(dvMaxKey[0][0]) + ")");
                        }
                        #endregion
                    }
                    ind++;
                }

                // Запись в таблицу модем
                DataView dvModem = Func.getSelectDb(connIntegr, "Select Max(НОМЕР_МОДЕМА) from МОДЕМ where КОД_ПРИБОРА = " + idPribor);
                if (dvModem[0][0] != System.DBNull.Value)
                {
                    int nummModem = Convert.ToInt32(dvModem[0][0]);
                }
                // dvCity[0][0] is read below without checks, so a ГОРОД row marked as default must
                // exist.
                DataView dvCity = Func.getSelectDb(connIntegr, "select КОД_ГОРОДА from ГОРОД WHERE Default = true");
                
                // dataMod has the same layout as the device's communicator block, with user
                // records laid in at 120 as in convertFieldInByte. It becomes ДАННЫЕ2.
                byte[] dataMod = new byte[1024 + 1];
                Array.Copy(arrByteInPriborKomm(arrModem[0]), 0, dataMod, 0, 1024);

                int positionByte = 120;
                foreach (Users _users in arrUsers)
                {
                    Array.Copy(arrByteInPriborUsers(_users, connIntegr), 0, dataMod, positionByte, 32);
                    positionByte += 32;
                }

                // The byte after the 1024-byte block records the Lavina flag.
                dataMod[1024] = (byte)isDBLavina;

                byte[] dataModem = new byte[323];

                // Only the SIM count is stored here (byte 2). fillFieldInDB reads it from the same
                // byte.
                dataModem[2] = (byte)((ModemGSM)arrModem[0])._CountSIM;

                // One command serves both versions. Only the column list and the number of
                // parameters differ.
                command = connIntegr.CreateCommand();
                // Database versions 630 and 631 have no ДАННЫЕ2 column, so the full block is
                // stored only when the version is above 631. Other versions leave the command
                // without text.
                if (verDB == 630 || verDB == 631)
                {
                    command.CommandText = "insert into МОДЕМ(КОД_ПРИБОРА, КОД_ТИПА_МОДЕМА, НОМЕР_МОДЕМА, КОД_ГОРОДА, ДАННЫЕ) values (" + this.idPribor + ", 8, 1, " + dvCity[0][0].ToString() + ", @Data)";
                }
                else if (verDB > 631)
                {
                    command.CommandText = "insert into МОДЕМ(КОД_ПРИБОРА, КОД_ТИПА_МОДЕМА, НОМЕР_МОДЕМА, КОД_ГОРОДА, ДАННЫЕ, ДАННЫЕ2) values (" + this.idPribor + ", 8, 1, " + dvCity[0][0].ToString() + ", @Data, @Data2)";
                }
                parData = new OleDbParameter("@Data", OleDbType.VarBinary);
                parData.Value = dataModem;
                command.Parameters.Add(parData);
                if (verDB > 631)
                {
                    parData = new OleDbParameter("@Data2", OleDbType.VarBinary);
                    parData.Value = dataMod;
                    command.Parameters.Add(parData);
                }
                command.ExecuteNonQuery();
                // The newest modem key of this device becomes КОД_МОДЕМА for the channel rows
                // below.
                DataView dvMod = Func.getSelectDb(connIntegr, "select Max(КОД_МОДЕМА) from МОДЕМ WHERE КОД_ПРИБОРА = " + idPribor);

                // Создание записи в ARCHIV
                Func.getInsertDb(connArchiv, "insert into Journal(B, D, C, E, G) values (1, 6, 1, Now, 'Модем')");

                #region Запись в таблицу КАНАЛ
                int nummKan = 1;
                if (((ModemGSM)arrModem[0])._CountSIM == 1)
                {
                    // If a SIM number is already on some channel, the new channel gets an empty
                    // phone, so the same number is not stored twice.
                    DataView dvSearchKan = Func.getSelectDb(connIntegr, "select Count(*) from КАНАЛ WHERE ТЕЛЕФОН = '" + sqlText(nummSim1) + "'");
                    if (Convert.ToInt32(dvSearchKan[0][0]) > 0)
                    {
                        Func.getInsertDb(connIntegr, "insert into КАНАЛ(КОД_МОДЕМА, КОД_ТИПА_КАНАЛА, ТЕЛЕФОН, НОМЕР) values (" + dvMod[0][0] + ", 2, '', " + nummKan + ")");
                    }
                    else
                    {
                        Func.getInsertDb(connIntegr, "insert into КАНАЛ(КОД_МОДЕМА, КОД_ТИПА_КАНАЛА, ТЕЛЕФОН, НОМЕР) values (" + dvMod[0][0] + ", 2, '" + sqlText(nummSim1) + "', " + nummKan + ")");
                    }
                    nummKan++;
                }
                // With two SIMs, channel 1 gets SIM 1 and channel 2 gets SIM 2, and each number is
                // checked for duplicates separately. Example: if nummSim2 is already on some
                // channel, channel 2 gets an empty phone.
                if (((ModemGSM)arrModem[0])._CountSIM == 2)
                {
                    DataView dvSearchKan = Func.getSelectDb(connIntegr, "select Count(*) from КАНАЛ WHERE ТЕЛЕФОН = '" + sqlText(nummSim1) + "'");
                    if (Convert.ToInt32(dvSearchKan[0][0]) > 0)
                    {
                        Func.getInsertDb(connIntegr, "insert into КАНАЛ(КОД_МОДЕМА, КОД_ТИПА_КАНАЛА, ТЕЛЕФОН, НОМЕР) values (" + dvMod[0][0] + ", 2, '', " + nummKan + ")");
                    }
                    else
                    {
                        Func.getInsertDb(connIntegr, "insert into КАНАЛ(КОД_МОДЕМА, КОД_ТИПА_КАНАЛА, ТЕЛЕФОН, НОМЕР) values (" + dvMod[0][0] + ", 2, '" + sqlText(nummSim1) + "', " + nummKan + ")");
                    }
                    nummKan++;
                    dvSearchKan = Func.getSelectDb(connIntegr, "select Count(*) from КАНАЛ WHERE ТЕЛЕФОН = '" + sqlText(nummSim2) + "'");
                    if (Convert.ToInt32(dvSearchKan[0][0]) > 0)
                    {
                        Func.getInsertDb(connIntegr, "insert into КАНАЛ(КОД_МОДЕМА, КОД_ТИПА_КАНАЛА, ТЕЛЕФОН, НОМЕР) values (" + dvMod[0][0] + ", 2, '', " + nummKan + ")");
                    }
                    else
                    {
                        Func.getInsertDb(connIntegr, "insert into КАНАЛ(КОД_МОДЕМА, КОД_ТИПА_КАНАЛА, ТЕЛЕФОН, НОМЕР) values (" + dvMod[0][0] + ", 2, '" + sqlText(nummSim2) + "', " + nummKan + ")");
                    }
                }
                #endregion
            }
            else
            {
                #region Обновление сущесвтующей записи
                // Обновление записи в ПРИБОР
                OleDbCommand command = connIntegr.CreateCommand();
                // КОД_ТП, НОМЕР_ПРИБОРА and КОД_РМ are not in the update list, so they keep their
                // values from the first insert.
                command.CommandText = "update ПРИБОР set ХАРАКТЕРИСТИКА = '" + sqlText(name) + "', ДАННЫЕ = @Data, ИНТЕРВАЛ_ТЕСТОВЫХ_СООБЩЕНИЙ = 0, ID = 0, ЗАВОДСКОЙ_НОМЕР= " + identifPribor + ", ВРЕМЯ_ИЗМЕНЕНИЯ = Now, ВРЕМЯ_ВЫГРУЗКИ = Now, ВРЕМЯ_ПРОГРАММИРОВАНИЯ = Now, РЕЖИМ = " + (typeRRPribor ? 1 : 0) + " where КОД_ПРИБОРА = " + idPribor;
                OleDbParameter parData = new OleDbParameter("@Data", OleDbType.VarBinary);
                parData.Value = dataPribor;
                command.Parameters.Add(parData);
                command.ExecuteNonQuery();

                // Обновление записи ТБ и ОБЪЕКТА в ТАБЛ БЛОК
                Func.getInsertDb(connIntegr, "update БЛОК set КОД_ТБ = " + typePribor + ", КОД_ОБЪЕКТА = " + nummObj + " where КОД_ПРИБОРА = " + this.idPribor);
                // Reads the block key again so that the output, partition and zone statements
                // below use the stored block.
                DataView dvBlock = Func.getSelectDb(connIntegr, "Select КОД_БЛОКА from БЛОК where КОД_ПРИБОРА = " + this.idPribor);
                idBlock = Convert.ToInt32(dvBlock[0][0]);

                // Обновление записей в ВЫХОД
                Func.getInsertDb(connIntegr, "update ВЫХОД set КОД_РЕЖИМА=" + pcn1mode + " where КОД_ПРИБОРА=" + idPribor + " and КОД_БЛОКА=" + idBlock + " and НОМЕР_ВЫХОДА=1 and КОД_ТИПА_ВЫХОДА=1");
                Func.getInsertDb(connIntegr, "update ВЫХОД set КОД_РЕЖИМА=" + pcn2mode + " where КОД_ПРИБОРА=" + idPribor + " and КОД_БЛОКА=" + idBlock + " and НОМЕР_ВЫХОДА=2 and КОД_ТИПА_ВЫХОДА=1");
                Func.getInsertDb(connIntegr, "update ВЫХОД set КОД_РЕЖИМА=" + pcn3 + " where КОД_ПРИБОРА=" + idPribor + " and КОД_БЛОКА=" + idBlock + " and НОМЕР_ВЫХОДА=0 and КОД_ТИПА_ВЫХОДА=8");

                // Обновление записей в РАЗДЕЛЫ и ЗОНЫ
                int ind = 1;
                foreach (LinesIN line in arrLineIn)
                {
                    #region Запись в ЗОНЫ
                    // The same 9-byte zone data as on insert, so fillFieldInDB reads both paths
                    // alike.
                    byte[] byteDataZone = new byte[9];
                    byteDataZone[0] = (byte)line._mode;
                    byteDataZone[1] = (byte)line._delSet;
                    byteDataZone[2] = (byte)line._silent;
                    byteDataZone[3] = (byte)line._delSir;
                    byteDataZone[4] = (byte)line._numPcnFault;
                    byteDataZone[6] = (byte)line._delSet; //время автостановки
                    byteDataZone[8] = (byte)line._delSiriZv;

                    // Each branch below sets idPart: to the key of the found row, or to the newest
                    // РАЗДЕЛ key after an insert.
                    int idPart = -1;
                    DataView dvPart = Func.getSelectDb(connIntegr, "select КОД_РАЗДЕЛА from РАЗДЕЛ where КОД_ПРИБОРА = " + this.idPribor + " and НОМЕР_РАЗДЕЛА = " + line._partition);
                    if (dvPart != null && dvPart.Count != 0)
                    {
                        idPart = Convert.ToInt32(dvPart[0][0]);
                        Func.getInsertDb(connIntegr, "update РАЗДЕЛ set КОД_ОБЪЕКТА = " + nummObj + ", КОД_ПРЕДПРИЯТИЯ = " + prpName + " where КОД_РАЗДЕЛА = " + idPart);
                    }
                    else
                    {
                        Func.getInsertDb(connIntegr, "insert into РАЗДЕЛ(КОД_ПРИБОРА, КОД_БЛОКА, НОМЕР_РАЗДЕЛА, КОД_ОБЪЕКТА, КОД_ПРЕДПРИЯТИЯ, НАИМЕНОВАНИЕ) values (" + this.idPribor + ", " + idBlock + ", " + line._partition + ", " + nummObj + ", " + prpName + ", 'Раздел № " + line._partition + "')");
                        // The largest partition key in the table is taken as the row just
                        // inserted.
                        DataView dvInsPart = Func.getSelectDb(connIntegr, "select Max(КОД_РАЗДЕЛА) from РАЗДЕЛ");
                        idPart = Convert.ToInt32(dvInsPart[0][0]);
                    }


                    // The type mapping is the same as on insert.
                    int codeTZZone = 0;
                    if (line._typeLine == 0)
                    {
                        codeTZZone = 2;     // охранный шлейф
                    }
                    else if (line._typeLine == 1)
                    {
                        codeTZZone = 1;     // пожарный шлейф
                    }
                    else if (line._typeLine == 4)
                    {
                        codeTZZone = 4;     // Автостоп
                    }
                    // The zone row is matched by device and НОМЕР_ЗОНЫ. A zone number with no row
                    // is left without a row by this statement.
                    command = connIntegr.CreateCommand();
                    command.CommandText = "update ЗОНА set КОД_РАЗДЕЛА = " + idPart + ", КОД_ТЗ= " + codeTZZone + ", ХАРАКТЕРИСТИКА = '" + sqlText(isDBLavina == 0 ? (line._nameZone.Trim().Replace("\0", "") == "" ? ind.ToString() : line._nameZone.Replace("\0", "")) : ind.ToString()) + "', ДАННЫЕ = @Data, КРУГЛОСУТОЧНАЯ = " + line._notm + ", КОД_ОБЪЕКТА = " + nummObj + ", КОД_ПРЕДПРИЯТИЯ = " + prpName + " where КОД_ПРИБОРА = " + this.idPribor + " and НОМЕР_ЗОНЫ = " + ind;
                    OleDbParameter zoneData = new OleDbParameter("@Data", OleDbType.VarBinary);
                    zoneData.Value = byteDataZone;
                    command.Parameters.Add(zoneData);
                    command.ExecuteNonQuery();
                    #endregion
                    #region Запись в ДАТЧИКИ
                    // Zone key for this zone number, used as КОД_ЗОНЫ when sensor rows are
                    // inserted below.
                    DataView dvZone = Func.getSelectDb(connIntegr, "select КОД_ЗОНЫ from ЗОНА where КОД_ПРИБОРА = " + this.idPribor + " and НОМЕР_ЗОНЫ = " + ind);
                    List<RR> lrr = arrRR.FindAll(delegate(RR rr)
                    {
                        if (rr._nummLine == ind) return true; else return false;
                    });
                    foreach (RR rr in lrr)
                    {
                        // Sensors are matched by address on this device. Type -1 deletes the
                        // sensor and its map element. A changed type replaces the row, and a
                        // missing row is inserted.
                        DataView dvDevice = Func.getSelectDb(connIntegr, "select КОД_ДАТЧИКА, КОД_ТИПА_ДАТЧИКА from ДАТЧИК where НОМЕР_ДАТЧИКА = " + rr._addressDevice + " and КОД_ПРИБОРА = " + idPribor);
                        // Only the first row found for the address is considered.
                        if (dvDevice != null && dvDevice.Count != 0 && rr._typeDevice == -1)
                        {
                            Func.getInsertDb(connIntegr, "delete from ДАТЧИК where КОД_ДАТЧИКА = " + Convert.ToInt32(dvDevice[0]["КОД_ДАТЧИКА"]));
                            Func.getInsertDb(connIntegr, "delete from ЭЛЕМЕНТЫ_КАРТЫ where ССЫЛКА = " + Convert.ToInt32(dvDevice[0]["КОД_ДАТЧИКА"]));
                        }
                        else if (dvDevice != null && dvDevice.Count != 0 && rr._typeDevice != -1)
                        {
                            // A row with the same type, or a new type of 34, is left untouched.
                            if (rr._typeDevice != Convert.ToInt32(dvDevice[0]["КОД_ТИПА_ДАТЧИКА"]) && rr._typeDevice != 34)
                            {
                                Func.getInsertDb(connIntegr, "delete from ДАТЧИК where КОД_ДАТЧИКА = " + Convert.ToInt32(dvDevice[0]["КОД_ДАТЧИКА"]));
                                Func.getInsertDb(connIntegr, "insert into ДАТЧИК(КОД_ТИПА_ДАТЧИКА, КОД_ЗОНЫ, НОМЕР_ДАТЧИКА, КОД_ПРИБОРА) values (" + rr._typeDevice + ", " + dvZone[0][0] + ", " + rr._addressDevice + ", " + idPribor + ")");
                            }
                        }
                        else if (dvDevice == null || dvDevice.Count == 0)
                        {
                            // A missing row gets inserted unless the slot is empty (-1) or its
                            // type is 34.
                            if (rr._typeDevice != -1 && rr._typeDevice != 34)
                            {
                                Func.getInsertDb(connIntegr, "insert into ДАТЧИК(КОД_ТИПА_ДАТЧИКА, КОД_ЗОНЫ, НОМЕР_ДАТЧИКА, КОД_ПРИБОРА) values (" + rr._typeDevice + ", " + dvZone[0][0] + ", " + rr._addressDevice + ", " + idPribor + ")");
                            }
                        }
                    }
                    #endregion

                    ind++;
                }

                // Обновление записей в КЛЮЧИ
                Func.getUpdateDb(connIntegr, "update КЛЮЧИ set УДАЛЕН = true where КОД_ПРИБОРА = " + idPribor);

                ind = 1;
                // The update above marked every key of the device deleted. Each programmed slot
                // below clears the flag again, so slots that are now empty stay deleted.
                foreach (Key key in arrKey)
                {
                    int idIndef = -1;
                    if (key._tma != -1)
                    {
                        string number = "";
                        if (key._typeKey != 3)
                        {
                            number = "XX" + key._tmk.Replace("X", "");
                        }
                        else
                        {
                            number = key._tmk;
                        }

                        DataView dvDepPrp = Func.getSelectDb(connIntegr, "select КОД_ПОДРАЗДЕЛЕНИЯ, КОД_ПРЕДПРИЯТИЯ from ПЕРСОНАЛ where КОД_ПЕРСОНАЛА =" + key._idPerson);

                        DataView dvIndef = Func.getSelectDb(connIntegr, "select КОД_ИДЕНТИФИКАТОРА  from ИДЕНТИФИКАТОР where ИДЕНТИФИКАТОР ='" + sqlText(number) + "'");
                        // An existing identifier is reused and undeleted. Its owner fields come
                        // from the personnel row, or become 0, 0 and 1 when that row is missing.
                        if (dvIndef != null && dvIndef.Count != 0)
                        {
                            #region Обновление записей в ИДЕНТИФИКАТОРАХ
                            idIndef = Convert.ToInt32(dvIndef[0][0]);
                            if (dvDepPrp != null && dvDepPrp.Count != 0)
                            {
                                Func.getInsertDb(connIntegr, "update ИДЕНТИФИКАТОР set КОД_ПОДРАЗДЕЛЕНИЯ = " + dvDepPrp[0]["КОД_ПОДРАЗДЕЛЕНИЯ"] + ", КОД_ПРЕДПРИЯТИЯ = " + dvDepPrp[0]["КОД_ПРЕДПРИЯТИЯ"] + ", КОД_ПЕРСОНАЛА = " + key._idPerson + ", УДАЛЕН = false where КОД_ИДЕНТИФИКАТОРА=" + dvIndef[0][0]);
                            }
                            else
                            {
                                Func.getInsertDb(connIntegr, "update ИДЕНТИФИКАТОР set КОД_ПОДРАЗДЕЛЕНИЯ = 0, КОД_ПРЕДПРИЯТИЯ = 0, КОД_ПЕРСОНАЛА = 1, УДАЛЕН = false where КОД_ИДЕНТИФИКАТОРА=" + dvIndef[0][0]);
                            }
                            #endregion
                        }
                        else
                        {
                            #region Вставка записей в ИДЕНТИФИКАТОРЫ
                            if (dvDepPrp != null && dvDepPrp.Count != 0)
                            {
                                Func.getInsertDb(connIntegr, "insert into ИДЕНТИФИКАТОР(ИДЕНТИФИКАТОР, КОД_ПОДРАЗДЕЛЕНИЯ, КОД_ПРЕДПРИЯТИЯ, КОД_ПЕРСОНАЛА, КОД_ТИПА_ИДЕНТИФИКАТОРА) values ('" + sqlText(number) + "', " + dvDepPrp[0]["КОД_ПОДРАЗДЕЛЕНИЯ"] + ", " + dvDepPrp[0]["КОД_ПРЕДПРИЯТИЯ"] + ", " + key._idPerson + ", " + key._typeKey + ")");
                            }
                            else
                            {
                                Func.getInsertDb(connIntegr, "insert into ИДЕНТИФИКАТОР(ИДЕНТИФИКАТОР, КОД_ПОДРАЗДЕЛЕНИЯ, КОД_ПРЕДПРИЯТИЯ, КОД_ПЕРСОНАЛА, КОД_ТИПА_ИДЕНТИФИКАТОРА) values ('" + sqlText(number) + "', 0, 0, 1, " + key._typeKey + ")");
                            }

                            // The new identifier's key is taken as the largest key among rows with
                            // the same text.
                            idIndef = Convert.ToInt32(Func.getSelectDb(connIntegr, "select Max(КОД_ИДЕНТИФИКАТОРА) from ИДЕНТИФИКАТОР where ИДЕНТИФИКАТОР ='" + sqlText(number) + "'")[0][0]);
                            #endregion
                        }

                        #region преобразование атрибута
                        int attribute = 0;
                        switch (key._tma)
                        {
                            case 1:
                                attribute = 2;  // Ключ охраны
                                break;
                            case 2:
                                attribute = 4;  // Ключ отдела
                                break;
                            case 3:
                                attribute = 1;  // Мастер ключ
                                break;
                        }
                        #endregion

                        #region Создание записи в КЛЮЧИ и РАЗДЕЛЫ
                        int idPartition = 0;
                        // Partitions are found by device and number. When none exists, one is
                        // inserted and the four-argument getInsertDb returns its key.
                        DataView dTablePart = Func.getSelectDb(connIntegr, "select КОД_РАЗДЕЛА from РАЗДЕЛ where КОД_ПРИБОРА = " + this.idPribor + " and НОМЕР_РАЗДЕЛА =" + key._partition);
                        if (dTablePart == null || dTablePart.Count == 0)
                        {
                            idPartition = Func.getInsertDb(connIntegr, "insert into РАЗДЕЛ(КОД_ПРИБОРА, КОД_БЛОКА, НОМЕР_РАЗДЕЛА, НАИМЕНОВАНИЕ, КОД_ОБЪЕКТА) values (" + this.idPribor + ", " + idBlock + ", " + key._partition + ", 'Раздел № " + key._partition + "', " + nummObj + ")", "РАЗДЕЛ", "КОД_РАЗДЕЛА");
                        }
                        else
                        {
                            idPartition = Convert.ToInt32(dTablePart[0][0]);
                        }
                        // Keys are matched by slot number within the device. An existing row is
                        // updated and re-linked to its partition; otherwise a new row and link are
                        // added.
                        DataView dvKeys = Func.getSelectDb(connIntegr, "select КОД_КЛЮЧА from КЛЮЧИ where НОМЕР_КЛЮЧА = " + ind + " and КОД_ПРИБОРА = " + idPribor);
                        int idKey = -1;
                        if (dvKeys != null && dvKeys.Count != 0)
                        {
                            idKey = Convert.ToInt32(dvKeys[0][0]);
                            // The existing key row gets the new identifier, type and name, and is
                            // undeleted.
                            Func.getUpdateDb(connIntegr, "update КЛЮЧИ set КОД_ИДЕНТИФИКАТОРА = '" + idIndef + "', КОД_ТИПА_КЛЮЧА = " + attribute + ", ХАРАКТЕРИСТИКА = '" + sqlText(key._def) + "', УДАЛЕН = false where КОД_КЛЮЧА = " + idKey);
                            // Finds this key's link row. When _partition is -1, the first link
                            // found is deleted.
                            DataView dRK = Func.getSelectDb(connIntegr, "select КОД_ЗАПИСИ from [Р-К] inner join КЛЮЧИ on КЛЮЧИ.КОД_КЛЮЧА = [Р-К].КОД_КЛЮЧА where КЛЮЧИ.КОД_КЛЮЧА = " + idKey + " and КЛЮЧИ.КОД_ПРИБОРА = " + idPribor);
                            // A partition of -1 removes the key's partition link.
                            if (key._partition != -1)
                            {
                                if (dRK != null && dRK.Count != 0)
                                {
                                    Func.getUpdateDb(connIntegr, "update [Р-К] set КОД_РАЗДЕЛА = " + idPartition + " where КОД_ЗАПИСИ = " + Convert.ToInt32(dRK[0][0]));
                                }
                                else
                                {
                                    Func.getInsertDb(connIntegr, "insert into [Р-К](КОД_РАЗДЕЛА, КОД_КЛЮЧА) values (" + idPartition + ", " + idKey + ")");
                                }
                            }
                            else
                                Func.getInsertDb(connIntegr, "delete from [Р-К] where КОД_ЗАПИСИ = " + Convert.ToInt32(dRK[0][0]));
                        }
                        else
                        {
                            Func.getInsertDb(connIntegr, "insert into КЛЮЧИ(КОД_ПРИБОРА, КОД_ИДЕНТИФИКАТОРА, КОД_ТИПА_КЛЮЧА, НОМЕР_КЛЮЧА, ХАРАКТЕРИСТИКА) values (" + this.idPribor + ", '" + idIndef + "', " + attribute + ", " + ind + ", '" + sqlText(key._def) + "')");
                            DataView dvSelKeys = Func.getSelectDb(connIntegr, "select Max(КОД_КЛЮЧА) from КЛЮЧИ");
                            idKey = Convert.ToInt32(dvSelKeys[0][0]);
                            Func.getInsertDb(connIntegr, "insert into [Р-К](КОД_РАЗДЕЛА, КОД_КЛЮЧА) values (" + idPartition + ", " + idKey + ")");
                        }
                        #endregion
                    }
                    ind++;
                }
                #endregion
                DataView dvCity = Func.getSelectDb(connIntegr, "select КОД_ГОРОДА from ГОРОД WHERE Default = true");

                // The communicator block and user records are rebuilt the same way as on insert.
                byte[] dataMod = new byte[1024 + 1];
                Array.Copy(arrByteInPriborKomm(arrModem[0]), 0, dataMod, 0, 1024);

                int positionByte = 120;
                foreach (Users _users in arrUsers)
                {
                    Array.Copy(arrByteInPriborUsers(_users, connIntegr), 0, dataMod, positionByte, 32);
                    positionByte += 32;
                }

                #region Запись в БД MODEM

                // The communicator is found by device and modem type 8, the type the insert path
                // writes.
                DataView dvModem = Func.getSelectDb(connIntegr, "Select КОД_МОДЕМА, НОМЕР_МОДЕМА from МОДЕМ where КОД_ПРИБОРА = " + idPribor + " and КОД_ТИПА_МОДЕМА = 8");
                int nummModem = 1;
                int codeModem = 1;
                // With a row found, its number and key are kept and its data is rewritten.
                // Otherwise a new row is inserted with number 1.
                if (dvModem != null && dvModem.Count != 0)
                {
                    nummModem = Convert.ToInt32(dvModem[0]["НОМЕР_МОДЕМА"]);
                    codeModem = Convert.ToInt32(dvModem[0]["КОД_МОДЕМА"]);

                    // Only the SIM count at byte 2 is set, as on insert.
                    byte[] dataModem = new byte[323];

                    dataModem[2] = (byte)((ModemGSM)arrModem[0])._CountSIM;

                    command = connIntegr.CreateCommand();
                    if (verDB == 630 || verDB == 631)
                    {
                        command.CommandText = "update МОДЕМ set НОМЕР_МОДЕМА = " + nummModem + ", КОД_ГОРОДА = " + dvCity[0][0].ToString() + ", ДАННЫЕ = @Data where КОД_МОДЕМА = " + codeModem;
                    }
                    else if (verDB > 631)
                    {
                        command.CommandText = "update МОДЕМ set НОМЕР_МОДЕМА = " + nummModem + ", КОД_ГОРОДА = " + dvCity[0][0].ToString() + ", ДАННЫЕ = @Data, ДАННЫЕ2 = @Data2 where КОД_МОДЕМА = " + codeModem;
                    }
                    parData = new OleDbParameter("@Data", OleDbType.VarBinary);
                    parData.Value = dataModem;
                    command.Parameters.Add(parData);
                    if (verDB > 631)
                    {
                        parData = new OleDbParameter("@Data2", OleDbType.VarBinary);
                        parData.Value = dataMod;
                        command.Parameters.Add(parData);
                    }
                    command.ExecuteNonQuery();

                    // Обновление данных в КАНАЛ для данного модема
                    int nummChanal = 1;
                    // With one SIM, channel 1 gets SIM 1 and any channel 2 is deleted. With two
                    // SIMs, channels 1 and 2 get SIM 1 and SIM 2.
                    if (((ModemGSM)arrModem[0])._CountSIM == 1)
                    {
                        // Channel 1 is updated in place when it exists, or inserted with SIM 1.
                        DataView dvChanals = Func.getSelectDb(connIntegr, "select КОД_КАНАЛА from КАНАЛ where КОД_МОДЕМА = " + codeModem + " and НОМЕР= " + nummChanal);
                        if (dvChanals != null && dvChanals.Count != 0)
                        {
                            Func.getInsertDb(connIntegr, "update КАНАЛ set ТЕЛЕФОН = '" + sqlText(nummSim1) + "', НОМЕР = " + nummChanal + " where КОД_КАНАЛА = " + dvChanals[0][0]);
                        }
                        else
                        {
                            Func.getInsertDb(connIntegr, "insert into КАНАЛ(КОД_МОДЕМА, КОД_ТИПА_КАНАЛА, ТЕЛЕФОН, НОМЕР) values (" + codeModem + ", 2, '" + sqlText(nummSim1) + "', " + nummChanal + ")");
                        }
                        nummChanal++;
                    }
                    else
                    {
                        // When the count is not 1, any channel 2 is deleted here. With two SIMs,
                        // the block below then updates channel 1 and inserts channel 2 afresh.
                        DataView dvChanals = Func.getSelectDb(connIntegr, "select КОД_КАНАЛА from КАНАЛ where КОД_МОДЕМА = " + codeModem + " and НОМЕР= 2");
                        if (dvChanals != null && dvChanals.Count != 0)
                        {
                            Func.getInsertDb(connIntegr, "delete from КАНАЛ where КОД_КАНАЛА = " + Convert.ToInt32(dvChanals[0]["КОД_КАНАЛА"]));
                        }
                    }

                    if (((ModemGSM)arrModem[0])._CountSIM == 2)
                    {
                        DataView dvChanals = Func.getSelectDb(connIntegr, "select КОД_КАНАЛА from КАНАЛ where КОД_МОДЕМА = " + codeModem + " and НОМЕР= " + nummChanal);
                        if (dvChanals != null && dvChanals.Count != 0)
                        {
                            Func.getInsertDb(connIntegr, "update КАНАЛ set ТЕЛЕФОН = '" + sqlText(nummSim1) + "', НОМЕР = " + nummChanal + " where КОД_КАНАЛА = " + dvChanals[0][0]);
                        }
                        else
                        {
                            Func.getInsertDb(connIntegr, "insert into КАНАЛ(КОД_МОДЕМА, КОД_ТИПА_КАНАЛА, ТЕЛЕФОН, НОМЕР) values (" + codeModem + ", 2, '" + sqlText(nummSim1) + "', " + nummChanal + ")");
                        }
                        nummChanal++;

                        dvChanals = Func.getSelectDb(connIntegr, "select КОД_КАНАЛА from КАНАЛ where КОД_МОДЕМА = " + codeModem + " and НОМЕР= " + nummChanal);
                        if (dvChanals != null && dvChanals.Count != 0)
                        {
                            Func.getInsertDb(connIntegr, "update КАНАЛ set ТЕЛЕФОН = '" + sqlText(nummSim2) + "', НОМЕР = " + nummChanal + " where КОД_КАНАЛА = " + dvChanals[0][0]);
                        }
                        else
                        {
                            Func.getInsertDb(connIntegr, "insert into КАНАЛ(КОД_МОДЕМА, КОД_ТИПА_КАНАЛА, ТЕЛЕФОН, НОМЕР) values (" + codeModem + ", 2, '" + sqlText(nummSim2) + "', " + nummChanal + ")");
                        }
                        nummChanal++;
                    }
                }
                else
                {
                    command = connIntegr.CreateCommand();
                    // With no communicator row yet, one is inserted as in createPriborDB: the SIM
                    // count in ДАННЫЕ and, above version 631, the full block in ДАННЫЕ2. Its key is
                    // read back for the channel rows.
                    byte[] dataModem = new byte[323];
                    dataModem[2] = (byte)((ModemGSM)arrModem[0])._CountSIM;
                    command.CommandText = "insert into МОДЕМ(КОД_ПРИБОРА, КОД_ТИПА_МОДЕМА, НОМЕР_МОДЕМА, КОД_ГОРОДА, ДАННЫЕ" + (verDB > 631 ? ", ДАННЫЕ2" : "") + ") values (" + idPribor + ", 8, " + nummModem + ", " + dvCity[0][0].ToString() + ", @Data" + (verDB > 631 ? ", @Data2" : "") + ")";
                    parData = new OleDbParameter("@Data", OleDbType.VarBinary);
                    parData.Value = dataModem;
                    command.Parameters.Add(parData);
                    if (verDB > 631)
                    {
                        parData = new OleDbParameter("@Data2", OleDbType.VarBinary);
                        parData.Value = dataMod;
                        command.Parameters.Add(parData);
                    }
                    command.ExecuteNonQuery();

                    // The number and key of the newest modem of this device are read back. The
                    // channel rows below are linked to codeModem.
                    DataView dvMod = Func.getSelectDb(connIntegr, "Select Max(НОМЕР_МОДЕМА) from МОДЕМ where КОД_ПРИБОРА = " + idPribor);
                    if (dvMod[0][0] != System.DBNull.Value)
                    {
                        nummModem = Convert.ToInt32(dvMod[0][0]);
                    }
                    DataView dvModem1 = Func.getSelectDb(connIntegr, "Select Max(КОД_МОДЕМА) from МОДЕМ where КОД_ПРИБОРА = " + idPribor);
                    if (dvModem1[0][0] != System.DBNull.Value)
                    {
                        codeModem = Convert.ToInt32(dvModem1[0][0]);
                    }

                    if (dvMod[0][0] != System.DBNull.Value)
                    {
                        nummModem = Convert.ToInt32(dvMod[0][0]);
                    }

                    // Запись в Канал
                    int chanals = 1;
                    // New channels are numbered from 1 in SIM order.
                    if (((ModemGSM)arrModem[0])._CountSIM == 1)
                    {
                        Func.getInsertDb(connIntegr, "insert into КАНАЛ(КОД_МОДЕМА, КОД_ТИПА_КАНАЛА, ТЕЛЕФОН, НОМЕР) values (" + codeModem + ", 2, '" + sqlText(nummSim1) + "', " + chanals + ")");
                        chanals++;
                    }

                    if (((ModemGSM)arrModem[0])._CountSIM == 2)
                    {
                        Func.getInsertDb(connIntegr, "insert into КАНАЛ(КОД_МОДЕМА, КОД_ТИПА_КАНАЛА, ТЕЛЕФОН, НОМЕР) values (" + codeModem + ", 2, '" + sqlText(nummSim1) + "', " + chanals + ")");
                        chanals++;
                        Func.getInsertDb(connIntegr, "insert into КАНАЛ(КОД_МОДЕМА, КОД_ТИПА_КАНАЛА, ТЕЛЕФОН, НОМЕР) values (" + codeModem + ", 2, '" + sqlText(nummSim2) + "', " + chanals + ")");
                    }
                }
                #endregion
            }
            #endregion

            // Returns the device key, either the one found by serial number or the one just
            // inserted.
            return idPribor;
        }


        private void kommInDB(OleDbConnection connIntegr, int nummKomm, string typeKomm, byte[] b)
        {
        }
        private void kommInDBUpdate(OleDbConnection connIntegr, int nummKomm, string typeKomm, byte[] b)
        {
        }
        #endregion

        #region Метод создающий записи в DataGridView Программирования в БД Integr
        /// <summary>
        /// Loads all fields of the device with the given key from the database. The lists must
        /// already be created with the right sizes, since entries are filled by index.
        /// </summary>
        public void fillFieldInDB(OleDbConnection connIntegr, OleDbConnection connGraph, int idPribor)
        {
            #region Поля для зон
            // The ПРИБОР row must exist, since d[0] is read without a check.
            DataView d = Func.getSelectDb(connIntegr, "select КОД_ТП, ДАННЫЕ, ИНТЕРВАЛ_ТЕСТОВЫХ_СООБЩЕНИЙ, КОД_ОБЪЕКТА from ПРИБОР where КОД_ПРИБОРА = " + idPribor);

            // The type code decides countZone. Codes other than 24..27 leave it as it was.
            int idType = Convert.ToInt32(d[0]["КОД_ТП"]);
            this.nummObj = Convert.ToInt32(d[0]["КОД_ОБЪЕКТА"]);

            // Reverse of the zone count to type code mapping in createPriborDB.
            switch (idType)
            {
                case 24:
                    countZone = 3;      // 3 зоны
                    break;
                case 25:
                    countZone = 5;      // 5 зон
                    break;
                case 26:
                    countZone = 8;      // 8 зон
                    break;
                case 27:
                    countZone = 12;     // 12 зон
                    break;
            }

            // The 1204-byte copy written by createPriborDB. Byte 8 holds fireZv inverted, so a
            // stored 0 gives fireZv 1.
            byte[] byteDateFromPribor = (byte[])d[0]["ДАННЫЕ"];

            // Питание паре параметров
            this.fireZv = byteDateFromPribor[8] == 0 ? 1 : 0;
            // autoSet, numFaultPcn, zv and fault220 are read as plain bytes from the same offsets
            // createPriborDB writes.
            this.autoSet = byteDateFromPribor[10];
            this.numFaultPcn = byteDateFromPribor[1195];
            this.zv = byteDateFromPribor[13];
            // Inverted back: a stored 1 gives fireNoGet 0.
            this.fireNoGet = byteDateFromPribor[11] == 0 ? 1 : 0;
            this.fault220 = byteDateFromPribor[1196];

            // Определяем ID для создания нового прибора в БД для МФМ
            Random rnd = new Random();
            bool isRandom = true;
            int tmpIdPribor;
            while (isRandom)
            {
                tmpIdPribor = rnd.Next(0, 2000000000);
                DataView dvRand = Func.getSelectDb(connIntegr, "select Count(*) from ПРИБОР where ID = " + tmpIdPribor);
                if (Convert.ToInt32(dvRand[0][0]) == 0)
                {
                    isRandom = false;
                }
            }

            // Relay modes are read from the outputs by type and number. Each query must return a
            // row.
            DataView dvPCNmode = Func.getSelectDb(connIntegr, "select КОД_РЕЖИМА from ВЫХОД where КОД_ТИПА_ВЫХОДА = 1 and НОМЕР_ВЫХОДА = 1 and КОД_ПРИБОРА = " + idPribor);
            this.pcn1mode = Convert.ToInt32(dvPCNmode[0][0]);
            dvPCNmode = Func.getSelectDb(connIntegr, "select КОД_РЕЖИМА from ВЫХОД where КОД_ТИПА_ВЫХОДА = 1 and НОМЕР_ВЫХОДА = 2 and КОД_ПРИБОРА = " + idPribor);
            this.pcn2mode = Convert.ToInt32(dvPCNmode[0][0]);
            // ПЦН3 is matched by output type 8 alone, with no output number.
            dvPCNmode = Func.getSelectDb(connIntegr, "select КОД_РЕЖИМА from ВЫХОД where КОД_ТИПА_ВЫХОДА = 8 and КОД_ПРИБОРА = " + idPribor);
            this.pcn3 = Convert.ToInt32(dvPCNmode[0][0]);

            // Заполнение DataGridView полей для зон
            int i = 0;
            // Zones are filled in returned row order, with i as the list index.
            DataView dvZones = Func.getSelectDb(connIntegr, "select КОД_ЗОНЫ, КОД_ПРИБОРА, КОД_БЛОКА, КОД_РАЗДЕЛА, КОД_ТЗ, НОМЕР_ЗОНЫ, ХАРАКТЕРИСТИКА, ДАННЫЕ, КРУГЛОСУТОЧНАЯ from ЗОНА where КОД_ПРИБОРА = " + idPribor);
            // Zones are filled in row order, which assumes the rows come back in zone number
            // order.
            foreach (DataRowView dataZone in dvZones)
            {
                byte[] zoneField = (byte[])dataZone["ДАННЫЕ"];
                // Zone data shorter than 9 bytes leaves the remaining fields unchanged.
                try
                {
                    arrLineIn[i]._mode = zoneField[0];
                    arrLineIn[i]._delSet = zoneField[1];
                    arrLineIn[i]._silent = zoneField[2];
                    arrLineIn[i]._delSir = zoneField[3];
                    arrLineIn[i]._numPcnFault = zoneField[4];
                    arrLineIn[i]._delSiriZv = zoneField[8];
                }
                catch
                {

                }
                // Reverse of the insert mapping. КОД_ТЗ values other than 1, 2 and 4 leave
                // _typeLine as it was.
                int codeTZZone = Convert.ToInt32(dataZone["КОД_ТЗ"]);
                switch (codeTZZone)
                {
                    case 4:         // Автостоп
                        arrLineIn[i]._typeLine = 4;
                        break;
                    case 1:         // Пожарный шлейф
                        arrLineIn[i]._typeLine = 1;
                        break;
                    case 2:         // Охранный шлейф
                        arrLineIn[i]._typeLine = 0;
                        break;
                }
                // The 24-hour flag is read straight from the КРУГЛОСУТОЧНАЯ column.
                arrLineIn[i]._notm = Convert.ToInt32(dataZone["КРУГЛОСУТОЧНАЯ"]);
                // The zone row holds the partition key, and this lookup turns it into the 1-based
                // partition number.
                DataView dvPartLine = Func.getSelectDb(connIntegr, "select НОМЕР_РАЗДЕЛА from РАЗДЕЛ where КОД_РАЗДЕЛА = " + dataZone["КОД_РАЗДЕЛА"].ToString());
                arrLineIn[i]._partition = Convert.ToInt32(dvPartLine[0]["НОМЕР_РАЗДЕЛА"]);
                arrLineIn[i]._nameZone = dataZone["ХАРАКТЕРИСТИКА"].ToString();
                DataView dvDevices = Func.getSelectDb(connIntegr, "select КОД_ТИПА_ДАТЧИКА, КОД_ЗОНЫ, НОМЕР_ДАТЧИКА from ДАТЧИК where КОД_ЗОНЫ = " + dataZone["КОД_ЗОНЫ"].ToString());
                foreach (DataRowView dataDevice in dvDevices)
                {
                    // The sensor number selects the arrRR slot and is also stored as the slot's
                    // address.
                    int nummDev = Convert.ToInt32(dataDevice["НОМЕР_ДАТЧИКА"]);
                    // The sensor number is used as the index into arrRR, so it must be below 32.
                    arrRR[nummDev]._typeDevice = Convert.ToInt32(dataDevice["КОД_ТИПА_ДАТЧИКА"]);
                    // Find returns null for a type that is not listed, and reading _nameDevice
                    // then throws. Every stored type must be in arrTypeDevice, which lists only
                    // codes below 1000.
                    TypeDevice td = arrTypeDevice.Find(delegate(TypeDevice typeR)
                    {
                        if (arrRR[nummDev]._typeDevice == typeR._typeDevice) return true; else return false;
                    });
                    arrRR[nummDev]._nameDevice = td._nameDevice;
                    // The slot gets the 1-based zone number, the same value createPriborDB uses to
                    // group sensors by zone.
                    DataView dvNummZones = Func.getSelectDb(connIntegr, "select НОМЕР_ЗОНЫ from ЗОНА where КОД_ЗОНЫ = " + dataDevice["КОД_ЗОНЫ"].ToString());
                    arrRR[nummDev]._nummLine = Convert.ToInt32(dvNummZones[0]["НОМЕР_ЗОНЫ"]);
                    arrRR[nummDev]._addressDevice = Convert.ToInt32(dataDevice["НОМЕР_ДАТЧИКА"]);
                }
                i++;
            }

            // Заполняем ключи на данном приборе
            i = 1;
            foreach (Key key in arrKey)
            {
                // A slot with no undeleted key row keeps its current values, such as _tma -1 from
                // createArrKey.
                DataView dvKey = Func.getSelectDb(connIntegr, "select КОД_КЛЮЧА, ИДЕНТИФИКАТОР, КОД_ТИПА_КЛЮЧА, НОМЕР_КЛЮЧА, ИДЕНТИФИКАТОР.КОД_ПЕРСОНАЛА, КОД_ТИПА_ИДЕНТИФИКАТОРА, ХАРАКТЕРИСТИКА from КЛЮЧИ inner join ИДЕНТИФИКАТОР on КЛЮЧИ.КОД_ИДЕНТИФИКАТОРА = ИДЕНТИФИКАТОР.КОД_ИДЕНТИФИКАТОРА where КОД_ПРИБОРА = " + idPribor + " and НОМЕР_КЛЮЧА = " + i + " and КЛЮЧИ.УДАЛЕН = false");
                if (dvKey != null && dvKey.Count != 0)
                {
                    //идентификатор
                    key._tmk = dvKey[0]["ИДЕНТИФИКАТОР"].ToString().Replace("X", "");
                    // атрибут преобразуем
                    switch (Convert.ToInt32(dvKey[0]["КОД_ТИПА_КЛЮЧА"]))
                    {
                        case 2:
                            key._tma = 1;       // ключ охраны
                            break;
                        case 4:
                            key._tma = 2;       // ключ отдела
                            break;
                        case 1:
                            key._tma = 3;       // мастер ключ
                            break;
                    }
                    // _nummKey is reset to the slot number, the same value createArrKey gave it.
                    key._nummKey = i;
                    // _idPerson comes from the identifier's owner. createPriborDB's update path
                    // uses it to look up the personnel row.
                    key._idPerson = Convert.ToInt32(dvKey[0]["КОД_ПЕРСОНАЛА"]);
                    DataView dvPart = Func.getSelectDb(connIntegr, "select НОМЕР_РАЗДЕЛА from [Р-К] inner join РАЗДЕЛ on [Р-К].КОД_РАЗДЕЛА = РАЗДЕЛ.КОД_РАЗДЕЛА where [Р-К].КОД_КЛЮЧА = " + dvKey[0]["КОД_КЛЮЧА"].ToString());
                    // A key with no partition link (a master key) gets partition 0.
                    key._partition = dvPart.Count != 0 ? Convert.ToInt32(dvPart[0]["НОМЕР_РАЗДЕЛА"]) : 0; // обработка для мастер ключа
                    // The identifier type from the database becomes _typeKey, which decides how
                    // packing lays out the identifier bytes.
                    key._typeKey = Convert.ToInt32(dvKey[0]["КОД_ТИПА_ИДЕНТИФИКАТОРА"]);
                    key._def = dvKey[0]["ХАРАКТЕРИСТИКА"].ToString();
                }
                i++;
            }


            //Заполняем массив раздела
            DataView dvAllPart = Func.getSelectDb(connIntegr, "select КОД_РАЗДЕЛА, НОМЕР_РАЗДЕЛА from РАЗДЕЛ where КОД_ПРИБОРА = " + idPribor);
            // Partitions numbered 0 or less, such as a master key's partition 0, are skipped.
            foreach (DataRowView dataPart in dvAllPart)
            {
                if (Convert.ToInt32(dataPart["НОМЕР_РАЗДЕЛА"]) > 0)
                {
                    // Partition numbers are 1-based, and partition n is stored at index n - 1.
                    arrPartition[Convert.ToInt32(dataPart["НОМЕР_РАЗДЕЛА"]) - 1]._index = Convert.ToInt32(dataPart["НОМЕР_РАЗДЕЛА"]);
                    // Zone numbers are 1-based, so zone n sets index n - 1. Flags are only set
                    // here, never cleared; EmptyPartition clears them.
                    DataView dvZonesPart = Func.getSelectDb(connIntegr, "select НОМЕР_ЗОНЫ from ЗОНА where КОД_ПРИБОРА = " + idPribor + " and КОД_РАЗДЕЛА = " + dataPart["КОД_РАЗДЕЛА"].ToString());
                    foreach (DataRowView dataZoneP in dvZonesPart)
                    {
                        arrPartition[Convert.ToInt32(dataPart["НОМЕР_РАЗДЕЛА"]) - 1]._arrZone[Convert.ToInt32(dataZoneP["НОМЕР_ЗОНЫ"]) - 1] = 1;
                    }
                }
            }
            #endregion
            #region Поля для коммуникатора
            // An empty DataView, so the Count check for SIM numbers finds no rows when neither
            // version branch runs.
            DataView dvModem = new DataView();
            if (verDB > 631)
            {
                // Byte 2 of ДАННЫЕ is the SIM count. ДАННЫЕ2 has the device block layout, so
                // arrPriborInByteKomm decodes it directly.
                dvModem = Func.getSelectDb(connIntegr, "select ДАННЫЕ, ДАННЫЕ2, КОД_МОДЕМА from МОДЕМ where КОД_ПРИБОРА = " + idPribor);
                ((ModemGSM)arrModem[0])._CountSIM = ((byte[])dvModem[0]["ДАННЫЕ"])[2];
                // If ДАННЫЕ2 is null, a zeroed block is decoded instead. Every field then reads as
                // 0, and the balance strings as empty.
                byte[] dataModem = dvModem[0]["ДАННЫЕ2"] != System.DBNull.Value ? (byte[])dvModem[0]["ДАННЫЕ2"] : new byte[1024 + 1];
                arrPriborInByteKomm(dataModem);

                // Users are read from the same offsets as in the device image, 120 + 32*i.
                int positionByte = 120;
                // Each user record is a 32-byte slice from 120 + 32 * i, decoded by the same
                // routine as a device image.
                foreach (Users _users in arrUsers)
                {
                    byte[] bConvertUser = new byte[32];
                    Array.Copy(dataModem, positionByte, bConvertUser, 0, 32);
                    arrPriborInByteUser(bConvertUser, _users);
                    positionByte += 32;
                }

            }
            else if (verDB == 630 || verDB == 631)
            {
                // These versions store only the SIM count. Every other communicator and user field
                // keeps its current value.
                dvModem = Func.getSelectDb(connIntegr, "select ДАННЫЕ, КОД_МОДЕМА from МОДЕМ where КОД_ПРИБОРА = " + idPribor);
                ((ModemGSM)arrModem[0])._CountSIM = ((byte[])dvModem[0]["ДАННЫЕ"])[2];
            }

            // Номера симкарт
            if (this.isDBLavina == 1)
            {
                // SIM numbers come from the channel rows of the first communicator row returned.
                if (dvModem.Count != 0)
                {
                    if (((ModemGSM)arrModem[0])._CountSIM == 1)
                    {
                        DataView dvPhone1 = Func.getSelectDb(connIntegr, "select ТЕЛЕФОН from КАНАЛ where НОМЕР = 1 and КОД_МОДЕМА = " + dvModem[0]["КОД_МОДЕМА"].ToString());
                        if (dvPhone1 != null && dvPhone1.Count != 0)
                        {
                            nummSim1 = dvPhone1[0]["ТЕЛЕФОН"].ToString();
                        }
                    }

                    // With two SIMs, channels 1 and 2 give nummSim1 and nummSim2. A missing
                    // channel leaves its number unchanged.
                    if (((ModemGSM)arrModem[0])._CountSIM == 2)
                    {
                        DataView dvPhone1 = Func.getSelectDb(connIntegr, "select ТЕЛЕФОН from КАНАЛ where НОМЕР = 1 and КОД_МОДЕМА = " + dvModem[0]["КОД_МОДЕМА"].ToString());
                        if (dvPhone1 != null && dvPhone1.Count != 0)
                        {
                            nummSim1 = dvPhone1[0]["ТЕЛЕФОН"].ToString();
                        }
                        dvPhone1 = Func.getSelectDb(connIntegr, "select ТЕЛЕФОН from КАНАЛ where НОМЕР = 2 and КОД_МОДЕМА = " + dvModem[0]["КОД_МОДЕМА"].ToString());
                        if (dvPhone1 != null && dvPhone1.Count != 0)
                        {
                            nummSim2 = dvPhone1[0]["ТЕЛЕФОН"].ToString();
                        }

                    }
                }
            }
            #endregion
        }
        private void kommInField(OleDbConnection connIntegr, int nummKomm, int idP)
        {
        }
        #endregion
    }
}
