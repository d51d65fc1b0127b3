// Stand-in for MySQL's EF6 provider (namespace MySql.Data.Entity), which no registry serves: the
// project's own code, written from what the data layer calls, over the MySql.Data driver.
using System.Data.Common;
using System.Data.Entity.Infrastructure;
using MySql.Data.MySqlClient;

namespace MySql.Data.Entity
{
    /// <summary>
    /// Creates a MySqlConnection from the connection string that a context is given.
    /// </summary>
    public class MySqlConnectionFactory : IDbConnectionFactory
    {
        public DbConnection CreateConnection(string nameOrConnectionString)
        {
            return new MySqlConnection(nameOrConnectionString);
        }
    }
}
