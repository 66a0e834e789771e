/*
 * Gives the tests three things: the firm's connection string from App.config, a way to drop that
 * database through master, and a query helper. The helper binds its values as numbered parameters
 * and returns the rows in a DataTable.
 */
using System.Configuration;
using System.Data;
using System.Data.SqlClient;

namespace SALEMERCHANT.Tests
{
    /// <summary>The firm's database on the SQL Server stand-in, as App.config names it.</summary>
    internal static class Db
    {
        public static readonly SqlConnectionStringBuilder Firm = new SqlConnectionStringBuilder(ConfigurationManager.ConnectionStrings["SALEMERCHANT"].ConnectionString);

        public static void Drop()
        {
            // A database cannot be dropped while connected to it, so the same server settings are
            // reused with the master catalog.
            var master = new SqlConnectionStringBuilder(Firm.ConnectionString) { InitialCatalog = "master" };
            using (var con = new SqlConnection(master.ConnectionString))
            using (var cmd = new SqlCommand("DROP DATABASE [" + Firm.InitialCatalog + "]", con))
            {
                con.Open();
                // A failed drop, as when no database exists yet, is swallowed, so tests may call
                // this both before and after each run.
                try { cmd.ExecuteNonQuery(); } catch (SqlException) { }
            }
        }

        /// <summary>Runs sql with the values as @p0, @p1, ...</summary>
        public static DataTable Query(string sql, params object[] values)
        {
            using (var con = new SqlConnection(Firm.ConnectionString))
            using (var da = new SqlDataAdapter(sql, con))
            {
                for (int i = 0; i < values.Length; i++)
                {
                    // The first value binds to @p0, the second to @p1, so the SQL must name them
                    // in that pattern.
                    da.SelectCommand.Parameters.AddWithValue("@p" + i, values[i]);
                }
                var dt = new DataTable();
                da.Fill(dt);
                return dt;
            }
        }
    }
}
