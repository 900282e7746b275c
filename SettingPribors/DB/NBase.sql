-- NBase.sar (conn): только таблица [Image] - значки грида шлейфов. LoadImageList (Form1.DeviceAndGsmStates.cs)
-- кладёт каждую картинку в imgListIconHS под ключом NameImage + [Value]; fillGridHSIcons и
-- fillGridHSIconsOne (Form1.SettingsGrids.cs) ищут ключи "Note", "numPcn", "Mode", "DelSet", "silent",
-- "delSir", "delSirZv" + значение поля шлейфа, "Mode0r" и "empty".
-- Значки - пустые заполнители (прозрачный PNG 16x16). Сборка делает DB/NBase.sar (sqlite3).
CREATE TABLE [Image] (Id INTEGER PRIMARY KEY AUTOINCREMENT, NameImage TEXT NOT NULL, [Value] TEXT NOT NULL DEFAULT '', img BLOB NOT NULL);

INSERT INTO [Image] (NameImage, [Value], img)
  SELECT column1, column2, X'89504E470D0A1A0A0000000D49484452000000100000001008060000001FF3FF61000000124944415478DA63601805A360148C0208000004100001AF45882C0000000049454E44AE426082'
  FROM (VALUES
    ('Note', '0'), ('Note', '1'),
    ('numPcn', '0'), ('numPcn', '1'),
    ('Mode', '0'), ('Mode', '1'), ('Mode', '2'), ('Mode', '3'), ('Mode', '0r'),
    ('DelSet', '0'), ('DelSet', '1'), ('DelSet', '2'), ('DelSet', '3'),
    ('silent', '0'), ('silent', '1'),
    ('delSir', '0'), ('delSir', '1'),
    ('delSirZv', '0'), ('delSirZv', '1'),
    ('empty', ''));
