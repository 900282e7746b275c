-- Graphical.sar (connGraph): программа читает только версию базы.
-- Сборка делает из этого файла DB/Graphical.sar (sqlite3).
CREATE TABLE PCNdb (dbVer INTEGER NOT NULL, Main INTEGER NOT NULL);

INSERT INTO PCNdb (dbVer, Main) VALUES (632, 0);
