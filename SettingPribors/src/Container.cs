/*
 * Holds a full snapshot of device settings as public fields and nested structs, so that a
 * serializer can write and read it by member name without custom code. Scalar device values sit
 * directly on the class. Twelve lists of sArrFieldObj hold field descriptions grouped by area, and
 * further lists hold typed records such as sLinesIN, sKey, sRR and sModemIP. No member has an
 * initializer or logic, so a new Container has every list and string null until the filling code
 * assigns them. Nothing checks consistency between the lists.
 */
using System;
using System.Collections.Generic;

namespace SettingPribors
{
    /// <summary>
    /// Контейнер настроек прибора для сохранения в файл (XmlSerializer): все данные Granit
    /// открытыми полями, списки объектов - в виде структур s...
    /// </summary>
    [Serializable]
    public class Container
    {
        //данные прибора
        public int idBlock;
        /// <summary>
        /// Scalar values are stored exactly as assigned, with no range or format checks. A value
        /// the filling code never sets reads as 0, or as null for strings.
        /// </summary>
        public int isDBLavina;
        /// <summary>
        /// typeControl is text here, as it is in sLinesIN and sKey, while most other settings are
        /// ints. Readers must compare strings and allow for null.
        /// </summary>
        public string typeControl;
        public int countZone;
        public int pcn1mode;
        public int pcn2mode;
        public int pcn3;
        public int numFaultPcn;
        public int fault220;
        public int faultSir;
        public int zv;
        public int fireZv;
        public int autoSet;
        public int fireNoGet;
        public int identifPribor;
        public string komm1;
        public string komm2;
        /// <summary>
        /// kommRR is the only bool among the device values and is false when never assigned.
        /// </summary>
        public bool kommRR;
        public int nummObj;
        public string nummSim1;
        public string nummSim2;
        public string typePribor;

        //наборы полей
        public List<sArrFieldObj> arrFieldGen;
        /// <summary>
        /// Each arrField list holds struct copies. Editing an element read from the list changes
        /// only the copy, so it must be written back by index, e.g. var f = arrFieldKey[i]; f.Value
        /// = "5"; arrFieldKey[i] = f;. Assigning to arrFieldKey[i].Value directly does not compile.
        /// </summary>
        public List<sArrFieldObj> arrFieldLine;
        public List<sArrFieldObj> arrFieldKey;
        public List<sArrFieldObj> arrFieldModemIP;
        public List<sArrFieldObj> arrFieldModemGen;
        public List<sArrFieldObj> arrFieldModemBalans;
        public List<sArrFieldObj> arrFieldModemTemper;
        public List<sArrFieldObj> arrFieldUsers;
        public List<sArrFieldObj> arrFieldStateLine;
        public List<sArrFieldObj> arrFieldStateKomm;
        public List<sArrFieldObj> arrFieldStateFailure;
        public List<sArrFieldObj> arrFieldStateDevice;

        //списки объектов
        public List<sTypeDevice> arrTypeDevice;
        /// <summary>
        /// Each sLinesIN entry carries its own nv list. That list is unrelated to the class-level
        /// nv below unless the filling code passes the same List instance to both.
        /// </summary>
        public List<sLinesIN> arrLineIn;
        public List<sRR> arrRR;
        public List<sKey> arrKey;
        public List<sPartition> arrPartition;
        public List<sUsers> arrUsers;
        /// <summary>
        /// Members are matched to saved data by name, so renaming or retyping any public field here
        /// or in a struct changes the serialized form of saved settings.
        /// </summary>
        public List<sNV> nv;
        public List<sModemIP> arrModemIP;
        public List<sModemGSM> arrModemGSM;

        /// <summary>
        /// Поле с описанием (arrFieldObj)
        /// </summary>
        [Serializable]
        public struct sArrFieldObj
        {
            /// <summary>
            /// Value is a string while MinValue, MaxValue and StepValue are ints. The struct never
            /// compares them, so any range or step check happens where Value is edited or parsed.
            /// default(sArrFieldObj) has isEdit false, all numbers zero and all strings null.
            /// </summary>
            public bool isEdit;
            public int idParamm;
            public int TypeValue;
            public int MinValue;
            public int MaxValue;
            public int StepValue;
            public int SizeValuel;
            public int classId;
            public string nameField;
            public string Name;
            public string Value;
            public string TypeControl;
            public string MinValueAlias;
            public string MaxValueAlias;
            public string Query;
            public string Comment;

            /// <summary>
            /// The parameters follow the field declaration order one to one. Many adjacent ones
            /// share a type, so two swapped positional arguments still compile, and named arguments
            /// keep calls readable.
            /// </summary>
            public sArrFieldObj(bool isEdit, int idParamm, int TypeValue, int MinValue, int MaxValue, int StepValue, int SizeValuel, int classId, string nameField, string Name, string Value, string TypeControl, string MinValueAlias, string MaxValueAlias, string Query, string Comment)
            {
                this.isEdit = isEdit;
                this.idParamm = idParamm;
                this.TypeValue = TypeValue;
                this.MinValue = MinValue;
                this.MaxValue = MaxValue;
                this.StepValue = StepValue;
                this.SizeValuel = SizeValuel;
                this.classId = classId;
                this.nameField = nameField;
                this.Name = Name;
                this.Value = Value;
                this.TypeControl = TypeControl;
                this.MinValueAlias = MinValueAlias;
                this.MaxValueAlias = MaxValueAlias;
                this.Query = Query;
                this.Comment = Comment;
            }
        }

        /// <summary>
        /// Радиоустройство (RR)
        /// </summary>
        [Serializable]
        public struct sRR
        {
            /// <summary>
            /// sRR repeats typeDevice, nameDevice and subType from sTypeDevice. It holds its own
            /// values rather than a link to an arrTypeDevice entry, so changing one does not change
            /// the other.
            /// </summary>
            public int nummDevice;
            public int typeDevice;
            public int nummLine;
            public int addressDevice;
            public string nameDevice;
            public int subType;

            /// <summary>
            /// Assigns the six fields in declaration order.
            /// </summary>
            public sRR(int nummDevice, int typeDevice, int nummLine, int addressDevice, string nameDevice, int subType)
            {
                this.nummDevice = nummDevice;
                this.typeDevice = typeDevice;
                this.nummLine = nummLine;
                this.addressDevice = addressDevice;
                this.nameDevice = nameDevice;
                this.subType = subType;
            }
        }

        /// <summary>
        /// Шлейф (LinesIN)
        /// </summary>
        [Serializable]
        public struct sLinesIN
        {
            /// <summary>
            /// nv is a reference. The constructor stores the List passed in, not a copy, so two
            /// sLinesIN built from one list share it, and copying a sLinesIN value shares it too.
            /// An Add through one copy is seen by all of them.
            /// </summary>
            public List<sNV> nv;
            public int idLine;
            public int typeLine;
            public int delSet;
            public int delSir;
            public int silent;
            public int mode;
            public int numPcnFault;
            public int notm;
            public int delSiriZv;
            public int partition;
            public string nameZone;
            public string typeControl;

            /// <summary>
            /// Takes thirteen parameters in field order. nv may be null and is stored as given.
            /// </summary>
            public sLinesIN(List<sNV> nv, int idLine, int typeLine, int delSet, int delSir, int silent, int mode, int numPcnFault, int notm, int delSiriZv, int partition, string nameZone, string typeControl)
            {
                this.nv = nv;
                this.idLine = idLine;
                this.typeLine = typeLine;
                this.delSet = delSet;
                this.delSir = delSir;
                this.silent = silent;
                this.mode = mode;
                this.numPcnFault = numPcnFault;
                this.notm = notm;
                this.delSiriZv = delSiriZv;
                this.partition = partition;
                this.nameZone = nameZone;
                this.typeControl = typeControl;
            }
        }

        /// <summary>
        /// Вариант значения (NV)
        /// </summary>
        [Serializable]
        public struct sNV
        {
            /// <summary>
            /// A default sNV has a null name and zero value and select.
            /// </summary>
            public string name;
            public int value;
            public int select;

            /// <summary>
            /// Stores the three arguments unchanged.
            /// </summary>
            public sNV(string name, int value, int select)
            {
                this.name = name;
                this.value = value;
                this.select = select;
            }
        }

        /// <summary>
        /// GSM коммуникатор (ModemGSM)
        /// </summary>
        [Serializable]
        public struct sModemGSM
        {
            /// <summary>
            /// Every setting is an int except NummBalans1 and NummBalans2, which are strings. The
            /// fields ending in 1 and 2 are independent values, and nothing links or orders them.
            /// </summary>
            public int typeModem;
            public int indexModem;
            public int dialNummGTS;
            public int WaitAnswer;
            public int CountSIM;
            public int TimeSwitchSIM;
            public int NummObject;
            public int QueryPass;
            public int RemoutControl;
            public int Mikr;
            public int ZaprosGTS;
            public int ZoneDisableGTS;
            public int ZoneRemoutControl;
            public string NummBalans1;
            public string NummBalans2;
            public int LastLimitBalans1;
            public int LastLimitBalans2;
            public int TopTemperature1;
            public int TopTemperature2;
            public int BottomTemperature1;
            public int BottomTemperature2;
            public int KontrAfterFailure;
            public int TimeToLive;

            /// <summary>
            /// Takes twenty-three parameters, mostly int, in field order. An argument shifted by
            /// one position still compiles, so compare against the field list when adding or moving
            /// one.
            /// </summary>
            public sModemGSM(int typeModem, int indexModem, int dialNummGTS, int WaitAnswer, int CountSIM, int TimeSwitchSIM, int NummObject,
                int QueryPass, int RemoutControl, int Mikr, int ZaprosGTS, int ZoneDisableGTS, int ZoneRemoutControl,
                string NummBalans1, string NummBalans2, int LastLimitBalans1, int LastLimitBalans2, int TopTemperature1,
                int TopTemperature2, int BottomTemperature1, int BottomTemperature2, int KontrAfterFailure, int TimeToLive)
            {
                this.typeModem = typeModem;
                this.indexModem = indexModem;
                this.dialNummGTS = dialNummGTS;
                this.WaitAnswer = WaitAnswer;
                this.CountSIM = CountSIM;
                this.TimeSwitchSIM = TimeSwitchSIM;
                this.NummObject = NummObject;
                this.QueryPass = QueryPass;
                this.RemoutControl = RemoutControl;
                this.Mikr = Mikr;
                this.ZaprosGTS = ZaprosGTS;
                this.ZoneDisableGTS = ZoneDisableGTS;
                this.ZoneRemoutControl = ZoneRemoutControl;
                this.NummBalans1 = NummBalans1;
                this.NummBalans2 = NummBalans2;
                this.LastLimitBalans1 = LastLimitBalans1;
                this.LastLimitBalans2 = LastLimitBalans2;
                this.TopTemperature1 = TopTemperature1;
                this.TopTemperature2 = TopTemperature2;
                this.BottomTemperature1 = BottomTemperature1;
                this.BottomTemperature2 = BottomTemperature2;
                this.KontrAfterFailure = KontrAfterFailure;
                this.TimeToLive = TimeToLive;
            }
        }

        /// <summary>
        /// Ключ (Key)
        /// </summary>
        [Serializable]
        public struct sKey
        {
            /// <summary>
            /// tmk and def are strings, and tma and tml are ints. partition is a plain int here and
            /// in sLinesIN rather than a reference into arrPartition, so these stay consistent only
            /// if the filling code keeps them so.
            /// </summary>
            public int nummKey;
            public string typeControl;
            public string tmk;
            public int tma;
            public int tml;
            public int partition;
            public string def;

            public sKey(int nummKey, string typeControl, string tmk, int tma, int tml, int partition, string def)
            {
                this.nummKey = nummKey;
                this.typeControl = typeControl;
                this.tmk = tmk;
                this.tma = tma;
                this.tml = tml;
                this.partition = partition;
                this.def = def;
            }
        }

        /// <summary>
        /// IP модем (ModemIP)
        /// </summary>
        [Serializable]
        public struct sModemIP
        {
            /// <summary>
            /// The address fields are byte arrays held by reference and their length is never
            /// checked. A default sModemIP has all of them null, and copying the struct shares the
            /// same arrays.
            /// </summary>
            public int typeModem;
            public byte[] IPAddressLAN;
            public byte[] IPDestination;
            public byte[] maskNet;
            public byte[] gateway;
            public int UDPPort;
            public int modePribor;
            public int intervalTestMessage;
            public int countRepeatMessage;
            public byte[] IPAddressWAN;
            public int nummKeyCrypt;

            /// <summary>
            /// Keeps the caller's arrays as they are. Changing an array after construction changes
            /// what this struct holds.
            /// </summary>
            public sModemIP(int typeModem, byte[] IPAddressLAN, byte[] IPDestination, byte[] maskNet, byte[] gateway, int UDPPort, int modePribor,
                int intervalTestMessage, int countRepeatMessage, byte[] IPAddressWAN, int nummKeyCrypt)
            {
                this.typeModem = typeModem;
                this.IPAddressLAN = IPAddressLAN;
                this.IPDestination = IPDestination;
                this.maskNet = maskNet;
                this.gateway = gateway;
                this.UDPPort = UDPPort;
                this.modePribor = modePribor;
                this.intervalTestMessage = intervalTestMessage;
                this.countRepeatMessage = countRepeatMessage;
                this.IPAddressWAN = IPAddressWAN;
                this.nummKeyCrypt = nummKeyCrypt;
            }
        }

        /// <summary>
        /// Тип радиоустройства (TypeDevice)
        /// </summary>
        [Serializable]
        public struct sTypeDevice
        {
            /// <summary>
            /// Each entry pairs a typeDevice number with a name and subType. Nothing prevents two
            /// entries with the same typeDevice.
            /// </summary>
            public int typeDevice;
            public string nameDevice;
            public int subType;

            public sTypeDevice(int typeDevice, string nameDevice, int subType)
            {
                this.typeDevice = typeDevice;
                this.nameDevice = nameDevice;
                this.subType = subType;
            }
        }

        /// <summary>
        /// Пользователь коммуникатора (Users)
        /// </summary>
        [Serializable]
        public struct sUsers
        {
            /// <summary>
            /// NumberPhone and Password are the only strings. IdLine and IdKey are plain ints, not
            /// references to sLinesIN or sKey entries.
            /// </summary>
            public int NumberUser;
            public string NumberPhone;
            public int Canal;
            public int TimeDialing;
            public int Event;
            public int IdLine;
            public int SettingSMS;
            public int IdKey;
            public int NotSendTM;
            public string Password;
            public int FailtGSM;

            /// <summary>
            /// Takes eleven parameters in field order and stores each as given.
            /// </summary>
            public sUsers(int NumberUser, string NumberPhone, int Canal, int TimeDialing, int Event, int IdLine, int SettingSMS, int IdKey, int NotSendTM, string Password, int FailtGSM)
            {
                this.NumberUser = NumberUser;
                this.NumberPhone = NumberPhone;
                this.Canal = Canal;
                this.TimeDialing = TimeDialing;
                this.Event = Event;
                this.IdLine = IdLine;
                this.SettingSMS = SettingSMS;
                this.IdKey = IdKey;
                this.NotSendTM = NotSendTM;
                this.Password = Password;
                this.FailtGSM = FailtGSM;
            }
        }

        /// <summary>
        /// Раздел (Partition): зоны раздела
        /// </summary>
        [Serializable]
        public struct sPartition
        {
            /// <summary>
            /// arrZone is an int array held by reference and is null in a default sPartition.
            /// </summary>
            public int index;
            public int[] arrZone;

            /// <summary>
            /// The constructor keeps the caller's array, so later writes to it show through every
            /// copy of this struct.
            /// </summary>
            public sPartition(int index, int[] arrZone)
            {
                this.index = index;
                this.arrZone = arrZone;
            }
        }
    }
}
