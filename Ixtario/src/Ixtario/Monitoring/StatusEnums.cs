namespace Ixtario.Monitoring
{
    // Состояния охраняемого объекта. Каждое значение лежит в 0..5: ключ сортировки списка
    // собирается по одной цифре "5 - значение" на состояние (MapsUC.GUtoListView).
    // Одно и то же состояние в GuardedObject.cs и MapsUC.cs написано по-разному, поэтому
    // второе написание дано псевдонимом с тем же значением.

    /// <summary>
    /// Существование объекта. Exist = 2: MapsUC передает в GuardedObject число 2 для
    /// существующего объекта; REAL - то же, что Exist
    /// </summary>
    public enum enumStatusExist
    {
        None,
        Del,
        Exist,
        REAL = Exist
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
    /// Тревога: 0..2, больше NONE - объект в тревоге
    /// </summary>
    public enum enumStatusExpression
    {
        None,
        Alarm,
        ConfirmedAlarm,
        NONE = None
    }

    /// <summary>
    /// Исправность оборудования: 0..2, BAD - то же, что Alarm (больше NORM - неисправен)
    /// </summary>
    public enum enumStatusDevice
    {
        None,
        Normal,
        Alarm,
        NORM = Normal,
        BAD = Alarm
    }

    /// <summary>
    /// Связь с объектом: 0..2, INJURE - то же, что Alarm (больше NORM - нет связи)
    /// </summary>
    public enum enumStatusConnect
    {
        None,
        Normal,
        Alarm,
        NORM = Normal,
        INJURE = Alarm
    }

    /// <summary>
    /// Обработка тревоги: START_PROCESSING - красная мигающая рамка, PROCESSING - золотая;
    /// больше NONE - объект в обработке
    /// </summary>
    public enum enumStatusProcessing
    {
        None,
        START_PROCESSING,
        PROCESSING,
        NONE = None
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
