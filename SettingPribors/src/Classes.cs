// Classes.cs
// Definition Classes

#region using

using System;
using System.Collections.Generic;
using System.Text;

//Наборы параметров для работы со INI файлами
using System.Runtime.InteropServices;

#endregion using

namespace SettingPribors
{
    /// <summary>
    /// Наборы параметров для работы со INI файлами
    /// </summary>
    public static class Ini
    {
        /// <summary>
        /// Win32 call that copies the value of sKey in sSection of sFile into sValue and returns
        /// how many characters it copied, not counting the terminating null. With CharSet.Auto the
        /// wide-character version is bound on Unicode Windows.
        /// </summary>
        [DllImport("Kernel32.dll", CharSet = CharSet.Auto)]
        private static extern int GetPrivateProfileString(string sSection, string sKey, string sDefault,
        System.Text.StringBuilder sValue, int iSize, string sFile);

        /// <summary>
        /// Win32 call that creates or replaces sKey in sSection of sFile; it returns true when the
        /// write succeeded.
        /// </summary>
        [DllImport("Kernel32.dll", CharSet = CharSet.Auto)]
        private static extern bool WritePrivateProfileString(string sSection,string sKey,string sValue,string sFile);

        /// <summary>
        /// Запись параметра в файл кодировки Юникод
        /// </summary>
        /// <param name="sSection">Секция</param>
        /// <param name="sKey">Параметр</param>
        /// <param name="sValue">Значение параметра</param>
        /// <param name="sFile">Полное имя файла</param>
        public static void WriteValue(string sSection, string sKey, string sValue, string sFile)
        {
           // The value is trimmed, turned into UTF-16 little-endian bytes and stored as Base64, so
           // the INI line holds only ASCII characters whatever the text. For example "ab" becomes
           // the bytes 61 00 62 00 and is written as YQBiAA==. Surrounding whitespace is lost for
           // good, and a null sValue throws before anything is written.
           WritePrivateProfileString(sSection, sKey, Convert.ToBase64String(Encoding.Unicode.GetBytes(sValue.Trim())), sFile   );
        }

        /// <summary>
        /// Чтение параметра из файла кодировки Юникод
        /// </summary>
        /// <param name="sSection">Секция</param>
        /// <param name="sKey">Параметр</param>
        /// <param name="sFile">Полное имя файла</param>
        public static string ReadValue(string sSection, string sKey, string sFile)
        {
             // The buffer holds 5000 characters, so the API copies at most 4999 characters plus a
             // null. Base64 of n UTF-16 characters takes 4*ceil(2n/3) characters, so values of up
             // to 1873 characters round-trip: 1873 gives 4996, while 1874 would need 5000.
             StringBuilder stringValue = new StringBuilder(5000);
             // An absent key falls back to the empty default, so iOut is 0 and the method returns
             // an empty string. The size argument is the buffer's capacity.
             int iOut = GetPrivateProfileString(sSection, sKey, "",stringValue, stringValue.Capacity, sFile);

             // Only the iOut characters actually copied are decoded, reversing WriteValue: Base64
             // back to bytes, then bytes back to UTF-16 text. An entry that is not valid Base64
             // makes Convert.FromBase64String throw FormatException. That includes plain text
             // typed into the file and a value cut off at the buffer limit.
             return Encoding.Unicode.GetString(Convert.FromBase64String(stringValue.ToString(0,iOut).Trim()));
        }
     }



    /// <summary>
    /// Объект проверки объекта
    /// </summary>
    [Serializable]
    public class arrFieldObj
    {
        /// <summary>
        /// Holds one editable parameter: id, edit flag, field and display names, value as text,
        /// numeric type and limits with text aliases, step, size, query, comment and class id. Only
        /// nameField and Name are set by the constructor. Every other field starts at 0, false or
        /// null until its property is assigned.
        /// </summary>
        private int idParamm;
        private bool isEdit;
        private string nameField;
        private string Name;
        private string Value;
        private int TypeValue;
        private string TypeControl;
        private int MinValue;
        private string MinValueAlias;
        private int MaxValue;
        private string MaxValueAlias;
        private int StepValue;
        private int SizeValuel;
        private string Query;
        private string Comment;
        private int classId;

        /// <summary>
        /// Packs the parameter into a Container.sArrFieldObj. The arguments are positional, and
        /// their order differs from the field order above: isEdit comes first and the ints are
        /// grouped before the strings. Adding or reordering a field therefore means changing this
        /// call and that constructor's parameter list together.
        /// </summary>
        public Container.sArrFieldObj GetContainer()
        {
            return new Container.sArrFieldObj(isEdit, idParamm, TypeValue, MinValue, MaxValue, StepValue, SizeValuel, classId, nameField, Name, Value, TypeControl, MinValueAlias, MaxValueAlias, Query, Comment);
        }

        public bool _isEdit { get { return isEdit; } set { isEdit = value; } }
        public int _idParamm { get { return idParamm; } set { idParamm = value; } }

        public string _name { get { return Name; } set { Name = value; } }
      
        public string _nameField { get { return nameField; } set { nameField = value; } }
       
        public int _typeValue { get { return TypeValue; } set { TypeValue = value; } }
        public int _minValue { get { return MinValue; } set { MinValue = value; } }
        public string _minValueAlias { get { return MinValueAlias; } set { MinValueAlias = value; } }

        public int _maxValue { get { return MaxValue; } set { MaxValue = value; } }
        public string _maxValueAlias { get { return MaxValueAlias; } set { MaxValueAlias = value; } }

        public int _stepValue { get { return StepValue; } set { StepValue = value; } }
        public int _sizeValuel { get { return SizeValuel; } set { SizeValuel = value; } }
        public string _query { get { return Query; } set { Query = value; } }
        public string _comment { get { return Comment; } set { Comment = value; } }
        public int _classId { get { return classId; } set { classId = value; } }
        public arrFieldObj(string nameField, string Name)
        {
            this.nameField = nameField;
            this.Name = Name;
        }
        
    }

    /// <summary>
    /// [Serializable] lets the runtime serializer write out every field, private ones included.
    /// Renaming or retyping a field therefore changes the serialized form of stored objects, and
    /// the same holds for each serializable type in this namespace.
    /// </summary>
    [Serializable]
    public class RR
    {
        private int nummDevice;
        private int typeDevice;
        private int nummLine;
        private int addressDevice;
        private string nameDevice;
        private int subType;

        /// <summary>
        /// Copies the six fields into a Container.sRR in the order number, type, line, address,
        /// name, subtype.
        /// </summary>
        public Container.sRR GetContainer()
        {
            return new Container.sRR(nummDevice, typeDevice, nummLine, addressDevice,  nameDevice, subType);
        }

        public int _subType { get { return subType; } set { subType = value; } }
        public int _nummDevice { get { return nummDevice; } set { nummDevice = value; } }
        public int _typeDevice { get { return typeDevice; } set { typeDevice = value; } }
        public int _nummLine { get { return nummLine; } set { nummLine = value;} }
        public int _addressDevice { get { return addressDevice; } set { addressDevice = value; } }
    
      
        public string _nameDevice { get { return nameDevice; } set { nameDevice = value; } }
        /// <summary>
        /// Only the device number is given. The type is set to -1 through its property, while line,
        /// address and subtype start at 0 and the name at null. A record whose type was never set
        /// can thus be told apart from one with type 0.
        /// </summary>
        public RR(int nummDevice)
        {
            this.nummDevice = nummDevice;
            _typeDevice = -1;
        }

    }

    /// <summary>
    /// Свойства шлейфа
    /// </summary>
    [Serializable]
    public class LinesIN
    {
        /// <summary>
        /// Settings of one line: a list of NV numbering variants, a set of integer parameters, a
        /// control-type string and a zone name.
        /// </summary>
        private List<NV> nv;
        private string typeControl;
        private int idLine;
        private int typeLine;
        private int delSet;
        private int mode;
        private int numPcnFault;
        private int notm;
        private int delSiriZv;
        private int partition;

        /// <summary>
        /// Builds the container in two steps. First each NV in nv is converted by its own
        /// GetContainer into a new list, then that list and the scalar fields go into
        /// Container.sLinesIN in the order shown. The loop needs nv to be non-null; assigning null
        /// through _arrNV makes this method throw NullReferenceException.
        /// </summary>
        public Container.sLinesIN GetContainer()
        {
            List<Container.sNV> arrNV = new List<Container.sNV>();
            foreach(NV item in nv)
               arrNV.Add(item.GetContainer());


            return new Container.sLinesIN(arrNV, idLine, typeLine, delSet, delSir, silent, mode, numPcnFault, notm, delSiriZv, partition, nameZone, typeControl);
            
         
        }

        /// <summary>
        /// Gives out the list itself, so items added or removed through this property change what
        /// GetContainer will pack.
        /// </summary>
        public List<NV> _arrNV { get { return nv; } set { nv = value; } }

        public int _idLine { get { return idLine; } set { idLine = value; } }
        public string _typeControl { get { return typeControl; }set { typeControl = value; } }
        public int _typeLine { get { return typeLine; } set { typeLine = value; } }
        public string _nameZone { get { return nameZone; } set { nameZone = value; } }
        public int _delSir { get { return delSir; } set { delSir = value; } }
        public int _delSet { get { return delSet; } set { delSet = value; } }
        public int _silent { get { return silent; } set { silent = value; } }
        public int _mode { get { return mode; } set { mode = value; } }
        public int _numPcnFault { get { return numPcnFault; } set { numPcnFault = value; } }
        public int _notm { get { return notm; } set { notm = value; } }
        public int _delSiriZv { get { return delSiriZv; } set { delSiriZv = value; } }
        public int _partition { get { return partition; } set { partition = value; } }

        /// <summary>
        /// These initializers run before the constructor body even though they are declared below
        /// it. Every new line therefore starts with delSir and silent at -1 and nameZone empty
        /// rather than null; the other ints start at 0 and typeControl at null.
        /// </summary>
        private int delSir = -1;
        private int silent = -1;
        private string nameZone = "";
       
        public LinesIN(int idLine)
        {
            // The list is created here so GetContainer can iterate a fresh object that has no
            // variants yet; it then yields an empty container list.
            this.nv = new List<NV>();
            this.idLine = idLine;      
        }
    }

    /// <summary>
    /// Вариант нумерации (зависимость от типа прибора)
    /// </summary>
    [Serializable]
    public struct NV
    {
        /// <summary>
        /// NV is a struct, so reading it from a List&lt;NV&gt; gives a copy. Changing name, value
        /// or select on that copy leaves the list unchanged until the copy is stored back at its
        /// index.
        /// </summary>
        public string name;
        public int value;
        public int select;

        /// <summary>
        /// Возвращает контейнер
        /// </summary>
        /// <returns></returns>
        public Container.sNV GetContainer()
        {
           // Passes the three fields to Container.sNV in declaration order.
           return new Container.sNV(name, value, select);
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <param name="select"></param>
        public NV(string name, int value, int select)
        {
            this.name = name;
            this.value = value;
            this.select = select;
        }

        /// <summary>
        /// Converting an NV to text yields only its name, so two variants with the same name look
        /// identical as text even when value or select differ. A null name gives null.
        /// </summary>
        public override string ToString()
        {
            return name;
        }
    }

    /// <summary>
    /// Модем
    /// </summary>
    [Serializable]
    public class Modem
    {
        /// <summary>
        /// Numeric modem type shared by both modem kinds; ModemGSM and ModemIP read it through
        /// _typeModem as the first argument of their containers.
        /// </summary>
        private int typeModem;

        public int _typeModem { get { return typeModem; } set { typeModem = value; } }

        public Modem(int typeModem)
        {
            this.typeModem = typeModem;
        }
    }

    /// <summary>
    /// Параметры подключения GSM модема 
    /// </summary>
    [Serializable]
    public class ModemGSM : Modem
    {
        /// <summary>
        /// Settings of a GSM connection. Fields without an initializer start at 0. The ones set
        /// further down start at CountSIM 1, Mikr 7, KontrAfterFailure 5 and TimeToLive 1, with
        /// both balance numbers empty, and a new ModemGSM carries these values until the caller
        /// changes them.
        /// </summary>
        private int indexModem;
        private int dialNummGTS;
        private int WaitAnswer;
        private int TimeSwitchSIM;
        private int NummObject;
        private int QueryPass;
        private int RemoutControl;
        private int ZaprosGTS;
        private int ZoneDisableGTS;
        private int ZoneRemoutControl;
        private int LastLimitBalans1;
        private int LastLimitBalans2;
        private int TopTemperature1;
        private int TopTemperature2;
        private int BottomTemperature1;
        private int BottomTemperature2;

        /// <summary>
        /// Builds the container from the modem type and all twenty-two GSM fields, passed by
        /// position. The order interleaves fields declared here with those declared lower down, and
        /// it must match the Container.sModemGSM constructor exactly. Since most arguments are
        /// ints, swapping two still compiles and silently moves a value into the wrong slot.
        /// </summary>
        public Container.sModemGSM GetContainer()
        {
           return new Container.sModemGSM(_typeModem, indexModem, dialNummGTS, WaitAnswer, CountSIM, TimeSwitchSIM,NummObject, 
               QueryPass, RemoutControl, Mikr, ZaprosGTS, ZoneDisableGTS, ZoneRemoutControl, 
               NummBalans1, NummBalans2, LastLimitBalans1, LastLimitBalans2, TopTemperature1, 
               TopTemperature2, BottomTemperature1, BottomTemperature2, KontrAfterFailure, TimeToLive );
        }

        public int _indexModem{get{return indexModem;} set{indexModem=value;}}

        /// <summary>
        /// Наборный код
        /// </summary>
        public int _dialNummGTS { get { return dialNummGTS; } set { dialNummGTS = value; } }

        /// <summary>
        /// Задержка вызова
        /// </summary>
        public int _WaitAnswer { get { return WaitAnswer; } set { WaitAnswer = value; } }

        /// <summary>
        /// Кол-во Пользователей SIM
        /// </summary>
        private int CountSIM = 1;

        /// <summary>
        /// Кол-во Пользователей SIM
        /// </summary>
        public int _CountSIM { get { return CountSIM; } set { CountSIM = value; } }

        /// <summary>
        /// Базовое время смены SIM-карт в модеме
        /// </summary>
        public int _TimeSwitchSIM { get { return TimeSwitchSIM; } set { TimeSwitchSIM = value; } }

        /// <summary>
        /// Номер объекта (принятой к пультовой обработке по договору, может состоять из четырех десятичных цифр.)
        /// </summary>
        public int _NummObject { get { return NummObject; } set { NummObject = value; } }

        /// <summary>
        /// Максимальное время опроса SIM-карт в модеме
        /// </summary>
        public int _QueryPass { get { return QueryPass; } set { QueryPass = value; } }

        /// <summary>
        /// Номер абонента на ПЦО, выполняющего роль микро-АТС
        /// </summary>
        public int _RemoutControl { get { return RemoutControl; } set { RemoutControl = value; } }

        /// <summary>
        /// Номер абонента на ПЦО, выполняющего роль микро-АТС
        /// </summary>
        private int Mikr = 7;

        /// <summary>
        /// Номер абонента на ПЦО, выполняющего роль микро-АТС
        /// </summary>
        public int _Mikr { get { return Mikr; } set { Mikr = value; } }


        /// <summary>
        /// Запрос состояния GSM-модуля
        /// </summary>
        public int _ZaprosGTS { get { return ZaprosGTS; } set { ZaprosGTS = value; } }

        /// <summary>
        /// Команда на постановку номера приемника в DOWNLOAD
        /// </summary>
        public int _ZoneDisableGTS { get { return ZoneDisableGTS; } set { ZoneDisableGTS = value; } }

        /// <summary>
        /// Команда, переводящая пульт на зону удаленного управления объектом
        /// </summary>
        public int _ZoneRemoutControl { get { return ZoneRemoutControl; } set { ZoneRemoutControl = value; } }

        /// <summary>
        /// Номер телефона для проверки остатка  лицевого счета первой SIM-карты
        /// </summary>
        private string NummBalans1 = "";

        /// <summary>
        /// Номер телефона для проверки остатка  лицевого счета первой SIM-карты
        /// </summary>
        public string _NummBalans1 { get { return NummBalans1; } set { NummBalans1 = value; } }

        /// <summary>
        ///Номер телефона для проверки остатка  лицевого счета второй SIM-карты
        /// </summary>
        private string NummBalans2 = "";

        /// <summary>
        /// Номер телефона для проверки остатка  лицевого счета второй SIM-карты
        /// </summary>
        public string _NummBalans2 { get { return NummBalans2; } set { NummBalans2 = value; } }

        /// <summary>
        /// Нижний порог баланса скрин-карты 1
        /// </summary>
        public int _LastLimitBalans1 { get { return LastLimitBalans1; } set { LastLimitBalans1 = value; } }

        /// <summary>
        /// Нижний порог баланса скрин-карты 2
        /// </summary>
        public int _LastLimitBalans2 { get { return LastLimitBalans2; } set { LastLimitBalans2 = value; } }

        /// <summary>
        /// Верхний порог температуры
        /// </summary>
        public int _TopTemperature1 { get { return TopTemperature1; } set { TopTemperature1 = value; } }

        /// <summary>
        /// Верхний порог температуры
        /// </summary>
        public int _TopTemperature2 { get { return TopTemperature2; } set { TopTemperature2 = value; } }

        /// <summary>
        /// Нижний порог температуры
        /// </summary>
        public int _BottomTemperature1 { get { return BottomTemperature1; } set { BottomTemperature1 = value; } }

        /// <summary>
        /// Нижний порог температуры
        /// </summary>
        public int _BottomTemperature2 { get { return BottomTemperature2; } set { BottomTemperature2 = value; } }

        /// <summary>
        /// Кол-во попыток подключения после сбоев событий
        /// </summary>
        private int KontrAfterFailure = 5;

        /// <summary>
        /// Кол-во попыток подключения после сбоев событий
        /// </summary>
        public int _KontrAfterFailure { get { return KontrAfterFailure; } set { KontrAfterFailure = value; } }

        /// <summary>
        /// Время контроля неисправности
        /// </summary>
        private int TimeToLive = 1;

        /// <summary>
        /// Время контроля неисправности
        /// </summary>
        public int _TimeToLive { get { return TimeToLive; } set { TimeToLive = value; } }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="typeModem"></param>
        public ModemGSM(int typeModem)
            : base(typeModem)
        {
        }


    }
    /// <summary>
    /// Модель ключа
    /// </summary>
    [Serializable]
    public class Key
    {
        /// <summary>
        /// Describes one key. typeKey and idPerson are kept on this object but are not among the
        /// values GetContainer passes on.
        /// </summary>
        private int nummKey;
        private string typeControl;
        private string tmk;
        private int tma;
        private int tml;
        private int partition;
        private int typeKey;

        /// <summary>
        /// Hands over nummKey, typeControl, tmk, tma, tml, partition and def, in that order.
        /// </summary>
        public Container.sKey GetContainer()
        {
           return new Container.sKey(nummKey, typeControl, tmk, tma, tml, partition, def);
        }

        public int _typeKey { get { return typeKey; } set { typeKey = value; } }
        public string _tmk { get { return tmk; } set { tmk = value; } }
        public int _nummKey { get { return nummKey; } set { nummKey = value; } }
        public string _typeControl { get { return typeControl; } set { typeControl = value; } }
        public int _tma { get { return tma; } set { tma = value; } }
        public int _tml { get { return tml; } set { tml = value; } }
        public string _def { get { return def; } set { def = value; } }
        public int _partition { get { return partition; } set { partition = value; } }

        public int _idPerson { get { return idPerson; } set { idPerson = value; } }

        /// <summary>
        /// def starts empty and idPerson at -1 under both constructors, since field initializers
        /// run before either constructor body.
        /// </summary>
        private string def = "";
        private int idPerson = -1;
        /// <summary>
        /// Конструктор
        /// для RR
        /// </summary>
        /// <param name="nummKey"></param>
        public Key(int nummKey)
        {
            // Takes a key number and sets partition to -1. typeKey, tma and tml start at 0, and
            // tmk and typeControl at null.
            this.nummKey = nummKey;
            partition = -1;
        }

        /// <summary>
        /// Конструктор
        /// для ППК, Nova
        /// </summary>
        public Key()
        {
            // Leaves nummKey at 0 and ends with partition and idPerson both at -1.
            partition = -1;
            idPerson = -1;
        }
    }


    /// <summary>
    /// IP connection settings: five byte arrays of four bytes each for the addresses, mask and
    /// gateway, plus integer settings with defaults.
    /// </summary>
    [Serializable]
    public class ModemIP : Modem
    {
        private byte[] IPAddressLAN;
        private byte[] IPDestination;
        private byte[] maskNet;
        private byte[] gateway;
        private int modePribor;
        private byte[] IPAddressWAN;

        /// <summary>
        /// Passes the modem type, the five byte arrays and the five ints by position. Neighbouring
        /// arguments often share a type, so a swapped pair compiles unnoticed.
        /// </summary>
        public Container.sModemIP GetContainer()
        {
           return new Container.sModemIP(_typeModem, IPAddressLAN, IPDestination, maskNet, gateway, UDPPort, modePribor, 
               intervalTestMessage, countRepeatMessage, IPAddressWAN, nummKeyCrypt);
        }
        /// <summary>
        /// The array setters take any array, including null or one of another length; only the
        /// constructor guarantees four bytes.
        /// </summary>
        public byte[] _IPAddressLAN { get { return IPAddressLAN; } set { IPAddressLAN = value; } }
        public byte[] _IPDestination { get { return IPDestination; } set { IPDestination = value; } }

        public byte[] _maskNet { get { return maskNet; } set { maskNet = value; } }

        public byte[] _gateway { get { return gateway; } set { gateway = value; } }
        public int _UDPPort { get { return UDPPort; } set { UDPPort = value; } }
        public int _modePribor { get { return modePribor; } set { modePribor = value; } }
        public int _intervalTestMessage { get { return intervalTestMessage; } set { intervalTestMessage = value; } }
        public int _countRepeatMessage { get { return countRepeatMessage; } set { countRepeatMessage = value; } }

        public byte[] _IPAddressWAN { get { return IPAddressWAN; } set { IPAddressWAN = value; } }
        public int _nummKeyCrypt { get { return nummKeyCrypt; } set { nummKeyCrypt = value; } }
       
        /// <summary>
        /// Defaults for a new modem: UDP port 1235, test-message interval 12, 5 repeats and key
        /// number 1.
        /// </summary>
        private int UDPPort = 1235;
        private int intervalTestMessage = 12;
        private int countRepeatMessage = 5;
        private int nummKeyCrypt = 1;
       
        public ModemIP(int typeModem):base(typeModem)
        {
            _IPAddressLAN = new byte[4];
            IPAddressWAN = new byte[4];
            _maskNet = new byte[4];
            _gateway = new byte[4];
            _IPDestination = new byte[4];
        }
    }

    /// <summary>
    /// Прибор
    /// </summary>
    [Serializable]
    public class TypeDevice
    {
        /// <summary>
        /// Device type entry: code, name and subtype, all set by the constructor and packed into
        /// Container.sTypeDevice in that same order.
        /// </summary>
        private int typeDevice;
        private string nameDevice;
        private int subType;
      
        public Container.sTypeDevice GetContainer()
        {
            return new Container.sTypeDevice(typeDevice, nameDevice, subType);
        }

    
        public int _typeDevice { get { return typeDevice; } set { typeDevice = value; } }

        public int _subType { get { return subType; } set { subType = value; } }
      
        public string _nameDevice { get { return nameDevice; } set { nameDevice = value; } }


       
        public TypeDevice(int typeDevice, string nameDevice, int subType)
        {
            this.typeDevice = typeDevice;
            this.nameDevice = nameDevice;
            this.subType = subType;
        }

       
    }

    [Serializable]
    public class Users
    {
        private int NumberUser;
        private int TimeDialing;
        private int Event;

        /// <summary>
        /// Hands eleven values to Container.sUsers by position, in an order unlike the field
        /// declarations. The order is number, phone, channel, dial time, event, line, SMS settings,
        /// key, the no-test-message flag, password and the GSM-loss flag.
        /// </summary>
        public Container.sUsers GetContainer()
        {
          return new Container.sUsers(NumberUser, NumberPhone, Canal, TimeDialing, Event, IdLine, SettingSMS, IdKey, NotSendTM, Password, FailtGSM);
        } 

        public string _NumberPhone { get { return NumberPhone; } set { NumberPhone = value;} }
        public string _Password { get { return Password; } set { Password = value; } }
        public int _NumberUser { get { return NumberUser; } set { NumberUser = value;} }
        /// <summary>
        /// Канал GSM CDMA
        /// </summary>
        public int _Canal { get { return Canal; } set { Canal = value; } }
        public int _TimeDialing { get { return TimeDialing; } set { TimeDialing = value; } }
        public int _Event { get { return Event; } set { Event = value; } }
        /// <summary>
        /// Шлейф уведомления
        /// </summary>
        public int _IdLine { get { return IdLine; } set { IdLine = value; } }
        /// <summary>
        /// Настройки смс
        /// </summary>
        public int _SettingSMS { get { return SettingSMS; } set { SettingSMS = value; } }
        public int _IdKey { get { return IdKey; } set { IdKey = value; } }
        /// <summary>
        /// не посылать тестовое сообщение (сообщение при успешной проверке GSM - модуля)
        /// </summary>
        public int _NotSendTM { get { return NotSendTM; } set { NotSendTM = value; } }
        /// <summary>
        /// не посылать событие "Пропадание GSM - модуля"
        /// </summary>
        public int _FailtGSM { get { return FailtGSM; } set { FailtGSM = value; } }

        /// <summary>
        /// Initial values for a new user: empty phone and password, Canal 0xFF (255), IdLine 0xFFF
        /// (4095) and IdKey -1. SettingSMS, NotSendTM, FailtGSM and Event start at 0.
        /// </summary>
        private string NumberPhone = "";
        private int Canal = 0xFF;
        private int IdLine = 0xFFF;
        private int SettingSMS;
        private int IdKey = -1;
        private string Password = "";
        private int NotSendTM;
        private int FailtGSM;
        public Users(int numberUser)
        {
            this.NumberUser = numberUser;
            NumberPhone = "";
            // TimeDialing gets 1 only here. The phone, password and Canal lines around it assign
            // the same values their initializers already hold.
            TimeDialing = 1;
            
            Password = "";
            Canal = 0xFF;

        }

    }

    [Serializable]
    public class Partition
    {
       
        /// <summary>
        /// Passes the index and the zone array itself to Container.sPartition.
        /// </summary>
        public Container.sPartition GetContainer()
        {
           return new Container.sPartition(index,arrZone);
        }


        /// <summary>
        /// Accepts any array, but maskPart reads indices 0 to 11, so an array shorter than 12 makes
        /// it throw IndexOutOfRangeException.
        /// </summary>
        public int[] _arrZone { get { return arrZone; } set { arrZone = value; } }

        public int _index { get { return index; } set { index = value; } }

        /// <summary>
        /// возвращает массив байт для mask
        /// </summary>
        public byte[] maskPart()
        {
            // Packs the 12 zone entries into a four-byte mask. k is the byte index and i - k*8 the
            // position inside that byte; both go to Func.getByteFromInt together with the byte's
            // current value.
            byte[] mask = new byte[4]; int k = -1;
            for (int i = 0; i < 12; i++)
            {
                // k starts at -1 so the first pass (i = 0) moves it to byte 0, and it moves again
                // at i = 8. Zones 0-7 thus go to mask[0] at positions 0-7 and zones 8-11 to
                // mask[1] at positions 0-3. mask[2] and mask[3] are never touched and stay 0.
                if (i % 8 == 0) k++;
                // mask[k] is passed in and reassigned on each pass, so each call works on the byte
                // as left by the previous calls for that byte.
                mask[k] = Func.getByteFromInt(mask[k], arrZone[i], i - k * 8);
            }
            return mask;
        }


        /// <summary>
        /// The -1 is overwritten by the constructor, which always receives an index.
        /// </summary>
        private int index = -1;
        private int[] arrZone;

        public Partition(int index)
        {
            this.index = index;
            // Twelve zones, all 0 at first, matching the 12 entries that maskPart reads.
            arrZone = new int[12];
        }

        
    }
}
