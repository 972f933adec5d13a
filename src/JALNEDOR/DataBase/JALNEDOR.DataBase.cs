/*
 * Declares a database access contract. Each method takes raw SQL text and returns an affected-row
 * count, rows, a scalar, a looked-up column value or an existence flag. It also provides ID
 * retrieval and connection closing.
 */
using System.Data;

namespace JALNEDOR.DataBase
{
    public interface IDataBase
    {
        int ExecSQL(string sql);
        DataSet GetDataSet(string sql);
        DataView GetDataView(string sql);
        DataTable GetDataTable(string sql);
        object ExecScalar(string sql);
        T ExecScalar<T>(string sql);
        string Lookup(string sql, string columnName);
        bool HasData(string sql);
        int GetID(string ID_Field, string tableName);
        void CloseConnection();
    }
}
