// Stands in for BrariVan.Core.DataAccess: database sessions on PostgreSQL through Npgsql; the connection
// string is the BrariVan.Database setting.
using System;
using System.Data;
using BrariVan.Core.Credential;
using Npgsql;

namespace BrariVan.Core.DataAccess
{
    /// <summary>Kind of database connection.</summary>
    public enum ConnectionType
    {
        /// <summary>Read-only session.</summary>
        Query,
        /// <summary>Read-write session.</summary>
        Update
    }

    /// <summary>
    /// A database session bound to the user's credentials.
    /// </summary>
    public class DBSession
    {
        private readonly ConnectionType _connectionType;
        private NpgsqlConnection _connection;

        private DBSession(ConnectionType connectionType)
        {
            _connectionType = connectionType;
        }

        /// <summary>Opens a session; refuses null credentials (no open session).</summary>
        public static DBSession OpenNew(SecurityCredentials credentials, ConnectionType connectionType = ConnectionType.Update)
        {
            if (credentials == null)
            {
                throw new ArgumentNullException("credentials", "A database session needs an open client session.");
            }
            DBSession session = new DBSession(connectionType);
            session.Connect();
            return session;
        }

        /// <summary>Whether the connection is open.</summary>
        public bool IsConnected
        {
            get { return _connection != null && _connection.State == ConnectionState.Open; }
        }

        /// <summary>Makes the next Connect build its connection afresh from the settings.</summary>
        public bool ForceSetCredentials { get; set; }

        /// <summary>The session's connection.</summary>
        public IDbConnection GetDatabaseConnection()
        {
            return _connection;
        }

        /// <summary>Opens the connection; a Query session is read-only.</summary>
        public void Connect()
        {
            if (_connection == null || ForceSetCredentials)
            {
                Close();
                _connection = new NpgsqlConnection(Settings.GetRequired("BrariVan.Database"));
                ForceSetCredentials = false;
            }
            _connection.Open();
            if (_connectionType == ConnectionType.Query)
            {
                using (NpgsqlCommand command = new NpgsqlCommand("SET default_transaction_read_only = on", _connection))
                {
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>Closes the connection.</summary>
        public void Disconnect()
        {
            if (_connection != null)
            {
                _connection.Close();
            }
        }

        /// <summary>Closes and releases the connection.</summary>
        public void Close()
        {
            if (_connection != null)
            {
                _connection.Dispose();
                _connection = null;
            }
        }
    }

    /// <summary>Builds the data-access service.</summary>
    public static class DataAccessFactory
    {
        /// <summary>The service.</summary>
        public static DataAccess GetInstance()
        {
            return new DataAccess();
        }
    }

    /// <summary>Data-access service.</summary>
    public class DataAccess : IDisposable
    {
        /// <summary>Clears the connection pools.</summary>
        public void CleanupDatabaseConnections()
        {
            NpgsqlConnection.ClearAllPools();
        }

        /// <summary>Nothing to release.</summary>
        public void Dispose()
        {
        }
    }
}
