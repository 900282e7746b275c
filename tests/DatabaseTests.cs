/*
 * Tests the database helpers of Func against the bundled Integrity.sar: getSelectDb, both
 * overloads of getInsertDb, and getUpdateDb. Each test opens its own connection and runs one
 * statement that works and one that names a missing table or column. On the failing statement the
 * helpers must return an empty view or -1, or must simply return; an exception would fail the
 * test.
 */
extern alias prog;

using System;
using System.Data;
using Xunit;
using Func = prog::SettingPribors.Func;
using OleDbConnection = prog::System.Data.OleDb.OleDbConnection;

namespace Tests
{
    /// <summary>
    /// The database helpers of Func.cs on a copy of the bundled Integrity.sar.
    /// </summary>
    public class DatabaseTests
    {
        static OleDbConnection OpenIntegrity()
        {
            // The connection string comes from Func.GetConnectionString, so the tests use the same
            // provider setup as the program itself.
            OleDbConnection conn = new OleDbConnection(Func.GetConnectionString(Paths.CopyDb() + @"\Integrity.sar"));
            conn.Open();
            return conn;
        }

        [Fact]
        public void SelectGivesRowsAndAnEmptyViewForABadQuery()
        {
            OleDbConnection conn = OpenIntegrity();
            DataView dv = Func.getSelectDb(conn, "select dbVer, Main from PCNdb");
            Assert.Equal(632, Convert.ToInt32(dv[0]["dbVer"]));
            Assert.Equal(0, Convert.ToInt32(dv[0]["Main"]));
            // This select is expected to fail. The helper must still return a usable view, since
            // bad.Count is read directly and must be 0.
            DataView bad = Func.getSelectDb(conn, "select ПОД_ТИП_ДАТЧИКА from ТИП_ДАТЧИКА");
            Assert.Equal(0, bad.Count);
        }

        [Fact]
        public void InsertReturnsTheNewKeyOrMinusOne()
        {
            OleDbConnection conn = OpenIntegrity();
            // With a table and a key column given, the overload returns the key of the new row.
            // Two inserts in a row are expected to get consecutive keys, for example 5 then 6.
            int first = Func.getInsertDb(conn, "insert into ОБЪЕКТ(НОМЕР_ОБЪЕКТА, КОД_ПРЕДПРИЯТИЯ) values ('101', 1)", "ОБЪЕКТ", "КОД_ОБЪЕКТА");
            int second = Func.getInsertDb(conn, "insert into ОБЪЕКТ(НОМЕР_ОБЪЕКТА, КОД_ПРЕДПРИЯТИЯ) values ('102', 1)", "ОБЪЕКТ", "КОД_ОБЪЕКТА");
            Assert.Equal(first + 1, second);
            Assert.Equal(-1, Func.getInsertDb(conn, "insert into НЕТ_ТАКОЙ(А) values (1)", "ОБЪЕКТ", "КОД_ОБЪЕКТА"));

            // The results of the two-argument overload are not read. The count of 3 below holds
            // only if ОБЪЕКТ starts empty and neither failing insert added a row.
            Func.getInsertDb(conn, "insert into ОБЪЕКТ(НОМЕР_ОБЪЕКТА, КОД_ПРЕДПРИЯТИЯ) values ('103', 1)");
            Func.getInsertDb(conn, "insert into НЕТ_ТАКОЙ(А) values (1)");
            Assert.Equal(3, Func.getSelectDb(conn, "select * from ОБЪЕКТ").Count);
        }

        [Fact]
        public void UpdateChangesTheRowAndSwallowsErrors()
        {
            OleDbConnection conn = OpenIntegrity();
            Func.getUpdateDb(conn, "update ГОРОД set ДЛИНА_GSM = 11 where Default = true");
            // The failing update must not throw. The read that follows checks that the earlier
            // update to 11 still stands.
            Func.getUpdateDb(conn, "update НЕТ_ТАКОЙ set А = 1");
            Assert.Equal(11, Convert.ToInt32(Func.getSelectDb(conn, "select ДЛИНА_GSM from ГОРОД where Default = true")[0][0]));
        }
    }
}
