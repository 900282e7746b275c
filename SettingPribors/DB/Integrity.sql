-- Integrity.sar (connIntegr): схема и справочные записи. Архив приборов пишет createPriborDB
-- (Granit.cs), читает fillFieldInDB. Сборка делает из этого файла DB/Integrity.sar (sqlite3).
CREATE TABLE PCNdb (dbVer INTEGER NOT NULL, Main INTEGER NOT NULL);
CREATE TABLE ТИП_ДАТЧИКА (КОД_ТИПА_ДАТЧИКА INTEGER PRIMARY KEY, НАИМЕНОВАНИЕ TEXT NOT NULL DEFAULT '', ПОДТИП_ДАТЧИКА INTEGER NOT NULL DEFAULT 0);
CREATE TABLE ГОРОД (КОД_ГОРОДА INTEGER PRIMARY KEY, [Default] BOOLEAN NOT NULL DEFAULT 0, ДЛИНА_GSM INTEGER NOT NULL DEFAULT 10);
CREATE TABLE ОБЪЕКТ (КОД_ОБЪЕКТА INTEGER PRIMARY KEY AUTOINCREMENT, НОМЕР_ОБЪЕКТА TEXT, КОД_ПРЕДПРИЯТИЯ INTEGER NOT NULL DEFAULT 0, КОД_РМ INTEGER NOT NULL DEFAULT 0, УДАЛЕН BOOLEAN NOT NULL DEFAULT 0);
CREATE TABLE ПЕРСОНАЛ (КОД_ПЕРСОНАЛА INTEGER PRIMARY KEY AUTOINCREMENT, КОД_ПОДРАЗДЕЛЕНИЯ INTEGER NOT NULL DEFAULT 0, КОД_ПРЕДПРИЯТИЯ INTEGER NOT NULL DEFAULT 0);
CREATE TABLE ПРИБОР (КОД_ПРИБОРА INTEGER PRIMARY KEY AUTOINCREMENT, КОД_ТП INTEGER, ХАРАКТЕРИСТИКА TEXT, ДАННЫЕ BLOB,
  ИНТЕРВАЛ_ТЕСТОВЫХ_СООБЩЕНИЙ INTEGER DEFAULT 0, ID INTEGER DEFAULT 0, ЗАВОДСКОЙ_НОМЕР TEXT COLLATE NOCASE,
  ВРЕМЯ_ИЗМЕНЕНИЯ DATETIME, ВРЕМЯ_ВЫГРУЗКИ DATETIME, ВРЕМЯ_ПРОГРАММИРОВАНИЯ DATETIME,
  РЕЖИМ INTEGER DEFAULT 0, НОМЕР_ПРИБОРА INTEGER DEFAULT 0, КОД_РМ INTEGER DEFAULT 0, PermanentTest INTEGER DEFAULT 0,
  ЗАПИСЬ INTEGER DEFAULT 0, ConfigCode INTEGER DEFAULT 0, PermitCode INTEGER DEFAULT 0,
  КОД_ОБЪЕКТА INTEGER NOT NULL DEFAULT 0, УДАЛЕН BOOLEAN NOT NULL DEFAULT 0);
CREATE TABLE БЛОК (КОД_БЛОКА INTEGER PRIMARY KEY AUTOINCREMENT, КОД_ПРИБОРА INTEGER, КОД_ТБ INTEGER, КОД_ОБЪЕКТА INTEGER DEFAULT 0, НОМЕР_БЛОКА INTEGER);
CREATE TABLE ВЫХОД (КОД_ВЫХОДА INTEGER PRIMARY KEY AUTOINCREMENT, КОД_ПРИБОРА INTEGER, КОД_БЛОКА INTEGER, КОД_ТИПА_ВЫХОДА INTEGER, НОМЕР_ВЫХОДА INTEGER, КОД_РЕЖИМА INTEGER NOT NULL DEFAULT 0);
CREATE TABLE РАЗДЕЛ (КОД_РАЗДЕЛА INTEGER PRIMARY KEY AUTOINCREMENT, КОД_ПРИБОРА INTEGER, КОД_БЛОКА INTEGER, НОМЕР_РАЗДЕЛА INTEGER, КОД_ОБЪЕКТА INTEGER DEFAULT 0, КОД_ПРЕДПРИЯТИЯ INTEGER DEFAULT 0, НАИМЕНОВАНИЕ TEXT);
CREATE TABLE ЗОНА (КОД_ЗОНЫ INTEGER PRIMARY KEY AUTOINCREMENT, КОД_ПРИБОРА INTEGER, КОД_БЛОКА INTEGER, КОД_РАЗДЕЛА INTEGER, КОД_ТЗ INTEGER NOT NULL DEFAULT 0, НОМЕР_ЗОНЫ INTEGER,
  ХАРАКТЕРИСТИКА TEXT, ДАННЫЕ BLOB, КРУГЛОСУТОЧНАЯ INTEGER NOT NULL DEFAULT 0, КОД_ОБЪЕКТА INTEGER DEFAULT 0, КОД_ПРЕДПРИЯТИЯ INTEGER DEFAULT 0);
CREATE TABLE ДАТЧИК (КОД_ДАТЧИКА INTEGER PRIMARY KEY AUTOINCREMENT, КОД_ТИПА_ДАТЧИКА INTEGER NOT NULL, КОД_ЗОНЫ INTEGER, НОМЕР_ДАТЧИКА INTEGER NOT NULL, КОД_ПРИБОРА INTEGER);
CREATE TABLE ЭЛЕМЕНТЫ_КАРТЫ (КОД_ЭЛЕМЕНТА INTEGER PRIMARY KEY AUTOINCREMENT, ССЫЛКА INTEGER);
CREATE TABLE ИДЕНТИФИКАТОР (КОД_ИДЕНТИФИКАТОРА INTEGER PRIMARY KEY AUTOINCREMENT, ИДЕНТИФИКАТОР TEXT COLLATE NOCASE, КОД_ПЕРСОНАЛА INTEGER NOT NULL DEFAULT 1,
  НОМЕР_ИДЕНТИФИКАТОРА INTEGER DEFAULT 0, СТАТУС INTEGER DEFAULT 0, КОД_ТИПА_ИДЕНТИФИКАТОРА INTEGER NOT NULL DEFAULT 0,
  КОД_ПОДРАЗДЕЛЕНИЯ INTEGER DEFAULT 0, КОД_ПРЕДПРИЯТИЯ INTEGER DEFAULT 0, УДАЛЕН BOOLEAN NOT NULL DEFAULT 0);
CREATE TABLE КЛЮЧИ (КОД_КЛЮЧА INTEGER PRIMARY KEY AUTOINCREMENT, КОД_ПРИБОРА INTEGER, КОД_ИДЕНТИФИКАТОРА INTEGER, КОД_ТИПА_КЛЮЧА INTEGER NOT NULL DEFAULT 0,
  НОМЕР_КЛЮЧА INTEGER, ХАРАКТЕРИСТИКА TEXT, ДАННЫЕ BLOB, УДАЛЕН BOOLEAN NOT NULL DEFAULT 0);
CREATE TABLE [Р-К] (КОД_ЗАПИСИ INTEGER PRIMARY KEY AUTOINCREMENT, КОД_РАЗДЕЛА INTEGER, КОД_КЛЮЧА INTEGER);
CREATE TABLE МОДЕМ (КОД_МОДЕМА INTEGER PRIMARY KEY AUTOINCREMENT, КОД_ПРИБОРА INTEGER, КОД_ТИПА_МОДЕМА INTEGER, НОМЕР_МОДЕМА INTEGER, КОД_ГОРОДА INTEGER, ДАННЫЕ BLOB, ДАННЫЕ2 BLOB);
CREATE TABLE КАНАЛ (КОД_КАНАЛА INTEGER PRIMARY KEY AUTOINCREMENT, КОД_МОДЕМА INTEGER, КОД_ТИПА_КАНАЛА INTEGER, ТЕЛЕФОН TEXT COLLATE NOCASE NOT NULL DEFAULT '', НОМЕР INTEGER);

INSERT INTO PCNdb (dbVer, Main) VALUES (632, 0);
-- Город по умолчанию (один, [Default] = 1)
INSERT INTO ГОРОД (КОД_ГОРОДА, [Default], ДЛИНА_GSM) VALUES (1, 1, 10);
-- Сотрудник по умолчанию (КОД_ПЕРСОНАЛА 1)
INSERT INTO ПЕРСОНАЛ (КОД_ПЕРСОНАЛА, КОД_ПОДРАЗДЕЛЕНИЯ, КОД_ПРЕДПРИЯТИЯ) VALUES (1, 0, 0);
-- Типы датчиков 1..16 (коды, которые сообщает прибор); названия - заполнители
INSERT INTO ТИП_ДАТЧИКА (КОД_ТИПА_ДАТЧИКА, НАИМЕНОВАНИЕ, ПОДТИП_ДАТЧИКА) VALUES
  (1, 'Тип 1', 0), (2, 'Тип 2', 0), (3, 'Тип 3', 0), (4, 'Тип 4', 0),
  (5, 'Тип 5', 0), (6, 'Тип 6', 0), (7, 'Тип 7', 0), (8, 'Тип 8', 0),
  (9, 'Тип 9', 0), (10, 'Тип 10', 0), (11, 'Тип 11', 0), (12, 'Тип 12', 0),
  (13, 'Тип 13', 0), (14, 'Тип 14', 0), (15, 'Тип 15', 0), (16, 'Тип 16', 0);
