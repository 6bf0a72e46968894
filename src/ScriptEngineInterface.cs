/*
 * Declares the two delegate types used across the scripting code and the SQL executor contracts.
 * ISqlExecuter groups overloads for non-query execution, reading through a ReadRowDelegate
 * callback, scalar queries and DataTable filling, which vary by timeout, command type or
 * parameters. It also exposes the connection, transaction, connection state and database name.
 * ITransactedSqlExecuter builds on it with commit, rollback, savepoints and disposal of the
 * transaction.
 */
using System.Data;
using System.Data.SqlClient;

namespace ScriptEngineInterface
{
    #region Declare delegates and eventhandlers
    public delegate void ReportableEventHandler(object sender, ReportableEventArgs args);
    /// <summary>
    /// Callback that every ExecuteReader overload takes together with the SQL text; it is given an
    /// IDataReader, not a finished row.
    /// </summary>
    public delegate void ReadRowDelegate(IDataReader reader);
    #endregion

    #region Script interface
    public interface ISqlExecuter
    {
        int ExecSQL(string sql);
        int ExecSQL(string sql, int commandTimeOut);
        /// <summary>
        /// Among the ExecSQL overloads, only this one and the one with parameters take a
        /// CommandType; the others leave the command type to the implementation.
        /// </summary>
        int ExecSQL(string sql, int commandTimeOut, CommandType type);
        int ExecSQL(string sql, params SqlParameter[] sqlParameters);
        int ExecSQL(string sql, int commandTimeOut, params SqlParameter[] sqlParameters);
        int ExecSQL(string sql, int commandTimeOut, CommandType type, params SqlParameter[] sqlParameters);

        int ExecuteReader(string sql, ReadRowDelegate rowReader);
        int ExecuteReader(string sql, ReadRowDelegate rowReader, int commandTimeOut);
        int ExecuteReader(string sql, ReadRowDelegate rowReader, params SqlParameter[] sqlParameters);
        int ExecuteReader(string sql, ReadRowDelegate rowReader, int commandTimeOut, params SqlParameter[] sqlParameters);

        object ExecuteScalar(string sql);
        object ExecuteScalar(string sql, int commandTimeOut);
        object ExecuteScalar(string sql, params SqlParameter[] sqlParameters);
        object ExecuteScalar(string sql, int commandTimeOut, params SqlParameter[] sqlParameters);

        void FillSchema(string sql, DataTable table);
        void FillSchema(string sql, DataTable table, int commandTimeOut);

        void Fill(string sql, DataTable table);
        void Fill(string sql, DataTable table, int commandTimeOut);
        void Fill(string sql, DataTable table, int commandTimeOut, params SqlParameter[] sqlParameters);

        void Load(string sql, DataTable table);
        void Load(string sql, DataTable table, int commandTimeOut);

        /// <summary>
        /// Connection and Transaction expose the underlying SqlClient objects, so callers can
        /// attach their own commands to the same connection and transaction.
        /// </summary>
        SqlConnection Connection { get; }
        SqlTransaction Transaction { get; }

        bool IsConnected { get; }

        string Database { get; }
    }

    public interface ITransactedSqlExecuter : ISqlExecuter
    {
        void RollbackTransaction();
        void RollbackTransaction(string nameOfEntityToRollback);
        void CommitTransaction();
        void SaveTransaction(string savePointName);
        void DisposeTransaction();
    }
    #endregion Script interface
}
