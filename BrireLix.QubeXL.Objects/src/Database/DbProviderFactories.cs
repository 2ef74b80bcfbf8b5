/*
 * Maps a provider name to the ADO.NET factory singleton of one of four database clients, and lists
 * the accepted names.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using MySql.Data.MySqlClient;
using Npgsql;
using System.Data.SqlClient;
using Oracle.ManagedDataAccess.Client;

namespace BrireLix.QubeXL.Objects.Database
{
    public class DbProviderFactories
    {
        /// <summary>
        /// Keys compare case-insensitively, so npgsql and NPGSQL both resolve; each value returns
        /// the client library's shared Instance.
        /// </summary>
        private static IDictionary<string, Func<DbProviderFactory>> _providers = new Dictionary<string, Func<DbProviderFactory>>(StringComparer.InvariantCultureIgnoreCase) {
            { "System.Data.SqlClient", () => { return System.Data.SqlClient.SqlClientFactory.Instance; } },
            { "Npgsql", () => { return Npgsql.NpgsqlFactory.Instance; } },
            { "MySql.Data.MySqlClient", () => { return MySql.Data.MySqlClient.MySqlClientFactory.Instance; } },
            { "Oracle.ManagedDataAccess.Client", () => { return Oracle.ManagedDataAccess.Client.OracleClientFactory.Instance; } }
        };

        public static DbProviderFactory GetFactory(string providerName)
        {
            Func<DbProviderFactory> factory;

            if(_providers.TryGetValue(providerName, out factory))
            {
                return factory();
            }
            
            // An unknown name throws rather than returning null; a null name throws from the
            // dictionary lookup.
            throw new Exception("Not a supported factory for QubeXL: " + providerName);

        }

        /// <summary>
        /// Exposes the live key collection of the registered names.
        /// </summary>
        public static IEnumerable<string> Providers
        {
            get
            {
                return _providers.Keys;
            }
        }
    }
}
