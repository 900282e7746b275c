using System;

namespace SettingPribors
{
    /// <summary>
    /// Базовый класс прибора: код прибора в базе данных и его описание
    /// </summary>
    [Serializable]
    public class Pribor
    {
        protected int idPribor;     // КОД_ПРИБОРА в базе, -1 - прибора в архиве нет
        protected string definition; // Описание прибора

        public Pribor(int idPribor, string definition)
        {
            this.idPribor = idPribor;
            this.definition = definition;
        }
    }
}
