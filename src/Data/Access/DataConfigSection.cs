/*
 * Exposes the attributes of the SolreraDataAccess configuration section. DatabaseFactory passes
 * all five to DbInstance, and Program also reads Database as the file it rebuilds.
 */
using System;
using System.Configuration;

namespace SoldeVex.PriveBex.Data.Access
{
    // The configuration section "SolreraDataAccess": which database the data access opens.
    public class DataConfigSection : ConfigurationSection
    {
        /// <summary>
        /// Only the value SQLServer makes DbAccess pick a provider factory.
        /// </summary>
        [ConfigurationProperty("DatabaseType")]
        public String DatabaseType
        {
            get { return (String)this["DatabaseType"]; }
        }

        [ConfigurationProperty("Server")]
        public String Server
        {
            get { return (String)this["Server"]; }
        }

        [ConfigurationProperty("Database")]
        public String Database
        {
            // Goes into the connection string as Initial Catalog.
            get { return (String)this["Database"]; }
        }

        [ConfigurationProperty("User")]
        public String User
        {
            get { return (String)this["User"]; }
        }

        [ConfigurationProperty("Password")]
        public String Password
        {
            get { return (String)this["Password"]; }
        }
    }
}
