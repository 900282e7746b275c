-- Archive.sar (connArchiv): версия базы и журнал, в который createPriborDB (Granit.cs) добавляет
-- записи. Сборка делает из этого файла DB/Archive.sar (sqlite3).
CREATE TABLE PCNdb (dbVer INTEGER NOT NULL, Main INTEGER NOT NULL);
CREATE TABLE Journal (Id INTEGER PRIMARY KEY AUTOINCREMENT, B INTEGER, D INTEGER, C INTEGER, E DATETIME, G TEXT);

INSERT INTO PCNdb (dbVer, Main) VALUES (632, 0);
