using System.Collections.Generic;
using System.Drawing;
using Ixtario.Monitoring;

namespace Ixtario.Controls
{
    /// <summary>
    /// Данные охраняемого объекта. Только хранит значения: все правила (несуществующий объект
    /// сбрасывает состояния в None и т.д.) выполняет GuardUnit
    /// </summary>
    public class GuardedObject
    {
        public int idObj;
        public int numObj;
        public string text;
        public string toolTipText;
        public enumStatusExist stExist;
        public enumStatusAction stAction;
        public enumStatusExpression stExpression;
        public enumStatusDevice stDevice;
        public enumStatusConnect stConnect;
        public enumStatusTechnologists stTechnologists;
        public enumStatusProcessing stProcessing;
        public bool isIncludes;
        /// <summary>
        /// Географические координаты (X - долгота, Y - широта), PointF.Empty - объект не установлен на карту
        /// </summary>
        public PointF gc;

        public int Level { get; set; }

        public GuardedObject(int idObj, int numObj)
        {
            this.idObj = idObj;
            this.numObj = numObj;
            text = "";
            toolTipText = "";
        }

        public GuardedObject(int idObj, int numObj, string text, int level, int stExist, int stAction, int stExpression,
            int stDevice, int stConnect, int stTechnologists, bool isIncludes, string toolTipText, int stProcessing)
        {
            this.idObj = idObj;
            this.numObj = numObj;
            this.text = text;
            Level = level;
            this.stExist = (enumStatusExist)stExist;
            this.stAction = (enumStatusAction)stAction;
            this.stExpression = (enumStatusExpression)stExpression;
            this.stDevice = (enumStatusDevice)stDevice;
            this.stConnect = (enumStatusConnect)stConnect;
            this.stTechnologists = (enumStatusTechnologists)stTechnologists;
            this.isIncludes = isIncludes;
            this.toolTipText = toolTipText;
            this.stProcessing = (enumStatusProcessing)stProcessing;
        }
    }

    /// <summary>
    /// Список GuardUnit карты (MapsUC.ListGU). Add, Remove и Clear только вызывают события:
    /// сам список меняет MapsUC в своих обработчиках (объект с уже известным IDObj обновляет
    /// существующий, а не добавляется второй раз)
    /// </summary>
    public class GuardUnits
    {
        public delegate void DelegatOfAddUnit(GuardUnit gu);
        public delegate void DelegatOfRemoveUnit(GuardUnit gu);
        public delegate void DelegatOfClearUnits();

        public event DelegatOfAddUnit AddUnit;
        public event DelegatOfRemoveUnit RemoveUnit;
        public event DelegatOfClearUnits ClearUnits;

        private List<GuardUnit> lGU;

        public GuardUnits(List<GuardUnit> lGU)
        {
            this.lGU = lGU;
        }

        /// <summary>
        /// Добавить объект (или обновить состояние объекта с тем же IDObj)
        /// </summary>
        public void Add(GuardUnit gu)
        {
            if (AddUnit != null) AddUnit(gu);
        }
        /// <summary>
        /// Убрать объект с карты и из ListView
        /// </summary>
        public void Remove(GuardUnit gu)
        {
            if (RemoveUnit != null) RemoveUnit(gu);
        }
        /// <summary>
        /// Убрать все объекты
        /// </summary>
        public void Clear()
        {
            if (ClearUnits != null) ClearUnits();
        }

        public int Count
        {
            get { return lGU.Count; }
        }
        public GuardUnit this[int index]
        {
            get { return lGU[index]; }
        }
    }
}
