namespace TormeTix.Commons.Data
{
    using System.Data.Entity.Core.EntityClient;
    using System.Data.SQLite;

    /// <summary>
    /// Hands out new contexts on the database that the host names; each caller disposes its own.
    /// </summary>
    public static class DataManager
    {
        /// <summary>
        /// The provider connection string, as the server hands it out
        /// (TormeTixClient.GetSQLConnectionString), e.g. "Data Source=alarms.db".
        /// </summary>
        public static string ConnectionString { get; set; }

        /// <summary>
        /// A context with lazy loading, as the log exports need it.
        /// </summary>
        public static Entities GetNewDbeLv()
        {
            return new Entities(EntityConnectionString());
        }

        /// <summary>
        /// The same context as GetNewDbeLv (every caller passes false); Entities.LogQuery is what
        /// turns on query logging.
        /// </summary>
        public static Entities GetNewDbe(bool logQuery)
        {
            return GetNewDbeLv();
        }

        /// <summary>
        /// Adds the embedded model and the provider; Guids are kept as text, as the tables hold them.
        /// </summary>
        static string EntityConnectionString()
        {
            var builder = new EntityConnectionStringBuilder();
            builder.Metadata = "res://*/Entities.csdl|res://*/Entities.ssdl|res://*/Entities.msl";
            builder.Provider = "System.Data.SQLite.EF6";
            builder.ProviderConnectionString = new SQLiteConnectionStringBuilder(ConnectionString) { BinaryGUID = false }.ToString();
            return builder.ToString();
        }
    }
}
