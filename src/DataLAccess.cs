using System.Configuration;
using System.Data.SqlClient;

namespace SALEMERCHANT
{
    /// <summary>
    /// The firm's database. CreateConnection fills SqlCon from the "SALEMERCHANT" connection string.
    /// </summary>
    public class DataLAccess
    {
        public SqlConnection SqlCon;

        public void CreateConnection()
        {
            SqlCon = new SqlConnection(ConfigurationManager.ConnectionStrings["SALEMERCHANT"].ConnectionString);
        }
    }
}
