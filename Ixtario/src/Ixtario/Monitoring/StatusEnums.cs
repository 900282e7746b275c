namespace Ixtario.Monitoring
{
    // Состояния охраняемого объекта. Каждое значение лежит в 0..5: ключ сортировки списка
    // собирается по одной цифре "5 - значение" на состояние (MapsUC.GUtoListView).

    /// <summary>
    /// Существование объекта. Exist = 2: MapsUC передает в GuardedObject число 2 для
    /// существующего объекта
    /// </summary>
    public enum enumStatusExist
    {
        None,
        Del,
        Exist
    }

    /// <summary>
    /// Охрана объекта: ровно 0..3, MapsUC приводит к нему счетчик цикла i &lt; 4
    /// </summary>
    public enum enumStatusAction
    {
        None,
        OnDuty,
        OffDuty,
        HalfDuty
    }

    /// <summary>
    /// Тревога: 0..2, больше None - объект в тревоге
    /// </summary>
    public enum enumStatusExpression
    {
        None,
        Alarm,
        ConfirmedAlarm
    }

    /// <summary>
    /// Исправность оборудования: 0..2 (больше Normal - неисправен)
    /// </summary>
    public enum enumStatusDevice
    {
        None,
        Normal,
        Alarm
    }

    /// <summary>
    /// Связь с объектом: 0..2 (больше Normal - нет связи)
    /// </summary>
    public enum enumStatusConnect
    {
        None,
        Normal,
        Alarm
    }

    /// <summary>
    /// Обработка тревоги: START_PROCESSING - красная мигающая рамка, PROCESSING - золотая;
    /// больше None - объект в обработке
    /// </summary>
    public enum enumStatusProcessing
    {
        None,
        START_PROCESSING,
        PROCESSING
    }

    /// <summary>
    /// Проверка технологом: Checked рисуется синим уголком
    /// </summary>
    public enum enumStatusTechnologists
    {
        None,
        Checked
    }
}
