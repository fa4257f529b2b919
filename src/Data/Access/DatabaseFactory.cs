using System.Configuration;

namespace SoldeVex.PriveBex.Data.Access
{
    public static class DatabaseFactory
    {
        // A DatabaseBase over a DbInstance made from the configuration section SolreraDataAccess.
        public static DatabaseBase Create()
        {
            DataConfigSection config = ConfigurationManager.GetSection("SolreraDataAccess") as DataConfigSection;
            return new DatabaseBase(new DbInstance(config.DatabaseType, config.Server, config.Database, config.User, config.Password));
        }
    }
}
