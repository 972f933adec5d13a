/*
 * Gives each instance one SqlConnection, built from the "YX_sql" connection string and opened
 * lazily whenever con is read. The raw-SQL helpers run command text as given. The procedure
 * helpers build a stored-procedure command from YX_ProceducreParameter values through
 * ProcedureCommand. Only Re_dr hands closing to its reader; every other helper leaves the
 * connection open until Close is called.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;

namespace DrabeTra
{
    /// <summary>
    /// The site's connection to its SQL Server database; the connection string is "YX_sql" in
    /// web.config.
    /// </summary>
    public class YX_sql
    {
        private SqlConnection L_con = new SqlConnection(ConfigurationManager.ConnectionStrings["YX_sql"].ConnectionString);

        /// <summary>
        /// Opened on use, so callers may build commands on it without calling Open first.
        /// </summary>
        public SqlConnection con
        {
            // Each read reopens a closed connection, so a command built after an earlier reader
            // closed it still runs.
            get { Open(); return L_con; }
        }

        public struct YX_ProceducreParameter
        {
            public string L_strPName;
            public SqlDbType L_dbtPType;
            public int L_iPSize;
            public object L_obPValue;
            public ParameterDirection L_pdDirection;
        }

        public void Open()
        {
            // Checking the state lets repeated calls pass, since Open on an already open
            // SqlConnection throws.
            if (L_con.State == ConnectionState.Closed) L_con.Open();
        }

        public void Close()
        {
            if (L_con.State != ConnectionState.Closed) L_con.Close();
        }

        /// <summary>
        /// Closing the reader closes the connection.
        /// </summary>
        public SqlDataReader Re_dr(string sql)
        {
            return new SqlCommand(sql, con).ExecuteReader(CommandBehavior.CloseConnection);
        }

        public void YX_ExecSql(string sql)
        {
            new SqlCommand(sql, con).ExecuteNonQuery();
        }

        public int YX_Execint(string sql)
        {
            // An empty result set gives null from ExecuteScalar, which converts to 0; a NULL value
            // arrives as DBNull and throws instead.
            return Convert.ToInt32(YX_GetObj(sql));
        }

        public object YX_GetObj(string sql)
        {
            return new SqlCommand(sql, con).ExecuteScalar();
        }

        public void YX_PROCEDURE_NonQuery(string name, YX_ProceducreParameter[] param)
        {
            ProcedureCommand(name, param).ExecuteNonQuery();
        }

        public SqlDataReader YX_PROCEDURE_DataReader(string name, YX_ProceducreParameter[] param)
        {
            // Unlike Re_dr, this reader does not close the connection, so the caller must call
            // Close after disposing it.
            return ProcedureCommand(name, param).ExecuteReader();
        }

        public DataSet YX_PROCEDURE_DataSet(string name, YX_ProceducreParameter[] param)
        {
            DataSet ds = new DataSet();
            // Fill leaves the connection open because con has already opened it.
            new SqlDataAdapter(ProcedureCommand(name, param)).Fill(ds);
            return ds;
        }

        private SqlCommand ProcedureCommand(string name, YX_ProceducreParameter[] param)
        {
            SqlCommand cmd = new SqlCommand(name, con);
            cmd.CommandType = CommandType.StoredProcedure;
            foreach (YX_ProceducreParameter p in param)
            {
                SqlParameter sp = new SqlParameter(p.L_strPName, p.L_dbtPType, p.L_iPSize);
                sp.Direction = p.L_pdDirection;
                // Null becomes DBNull, because a SqlParameter whose Value is null counts as not
                // supplied.
                sp.Value = p.L_obPValue ?? DBNull.Value;
                cmd.Parameters.Add(sp);
            }
            return cmd;
        }
    }
}
