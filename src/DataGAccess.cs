using System.Configuration;
using System.Data.SqlClient;

namespace SALEMERCHANT
{
    /// <summary>
    /// The licence server. CreateConnection fills SqlCon from the "LICENSE" connection string.
    /// </summary>
    public class DataGAccess
    {
        public SqlConnection SqlCon;

        public void CreateConnection()
        {
            SqlCon = new SqlConnection(ConfigurationManager.ConnectionStrings["LICENSE"].ConnectionString);
        }
    }
}
