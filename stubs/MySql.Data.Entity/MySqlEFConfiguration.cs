// Stand-in for MySQL's EF6 provider (namespace MySql.Data.Entity), which no registry serves: the
// project's own code, written from what the data layer calls, over the MySql.Data driver.
using System.Data.Entity;
using MySql.Data.MySqlClient;

namespace MySql.Data.Entity
{
    /// <summary>
    /// Registers the MySql.Data client factory, the provider services and a connection factory that
    /// turns a raw connection string into a MySqlConnection.
    /// </summary>
    public class MySqlEFConfiguration : DbConfiguration
    {
        public MySqlEFConfiguration()
        {
            SetProviderFactory(MySqlProviderServices.ProviderInvariantName, MySqlClientFactory.Instance);
            SetProviderServices(MySqlProviderServices.ProviderInvariantName, MySqlProviderServices.Instance);
            SetDefaultConnectionFactory(new MySqlConnectionFactory());
        }
    }
}
