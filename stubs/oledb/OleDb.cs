// Stand-in for the Jet OLE DB engine (Microsoft.Jet.OLEDB.4.0, Paradox 5.x) that genFA3 reads the host's
// Paradox tables through: Jet is a Windows engine and Mono's System.Data.OleDb is not implemented.
// Compiled into the KSeF library off Windows, where these types win over the framework's of the same
// name (warning CS0436). Only what genFA3 uses. The work goes to MariaDB through MySqlConnector: the
// Paradox folder named by "Data Source" is the database named after the folder's last name ("Bazy"),
// on the server that the environment variable OLEDB_MARIADB names (a MySqlConnector connection string
// without the database; by default the local server with the user that scripts/common.sh makes); a
// table written as its Paradox file ("sprzedaz.db") is that table.
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Text.RegularExpressions;
using MySqlConnector;

namespace System.Data.OleDb
{
    public class OleDbException : DbException
    {
        public OleDbException(string message, Exception inner) : base(message, inner)
        {
        }
    }

    public class OleDbConnection : IDisposable
    {
        internal MySqlConnection Inner;

        public OleDbConnection(string connectionString)
        {
            string source = connectionString.Split(';').Select(p => p.Split(new[] { '=' }, 2))
                .Where(p => p.Length == 2 && p[0].Trim().Equals("Data Source", StringComparison.OrdinalIgnoreCase))
                .Select(p => p[1].Trim()).FirstOrDefault() ?? "";
            string database = source.TrimEnd('\\', '/').Split('\\', '/').Last();
            var server = new MySqlConnectionStringBuilder(Environment.GetEnvironmentVariable("OLEDB_MARIADB")
                ?? "Server=localhost;User ID=paradox;Password=paradox") { Database = database };
            Inner = new MySqlConnection(server.ConnectionString);
        }

        public void Open()
        {
            try
            {
                Inner.Open();
            }
            catch (MySqlException ex)
            {
                throw new OleDbException(ex.Message, ex);
            }
        }

        public void Close() => Inner.Close();

        public void Dispose() => Inner.Dispose();
    }

    public class OleDbParameterCollection
    {
        internal readonly List<KeyValuePair<string, object>> Values = new List<KeyValuePair<string, object>>();

        public void AddWithValue(string parameterName, object value) =>
            Values.Add(new KeyValuePair<string, object>(parameterName.TrimStart('@'), value ?? DBNull.Value));
    }

    public class OleDbCommand
    {
        public OleDbCommand()
        {
        }

        public OleDbCommand(string commandText, OleDbConnection connection)
        {
            CommandText = commandText;
            Connection = connection;
        }

        public OleDbConnection Connection { get; set; }

        public string CommandText { get; set; }

        public OleDbParameterCollection Parameters { get; } = new OleDbParameterCollection();

        /// <summary>The command for MariaDB: Paradox file names become table names.</summary>
        internal MySqlCommand ForServer()
        {
            var command = new MySqlCommand(Regex.Replace(CommandText, @"\b(\w+)\.db\b", "$1"), Connection.Inner);
            foreach (var value in Parameters.Values)
                command.Parameters.AddWithValue("@" + value.Key, value.Value);
            return command;
        }
    }

    public class OleDbDataAdapter : IDisposable
    {
        public OleDbDataAdapter(string selectCommandText, OleDbConnection selectConnection)
        {
            SelectCommand = new OleDbCommand(selectCommandText, selectConnection);
        }

        public OleDbCommand SelectCommand { get; set; }

        public int Fill(DataTable dataTable)
        {
            try
            {
                using (MySqlCommand command = SelectCommand.ForServer())
                using (MySqlDataReader reader = command.ExecuteReader())
                {
                    int before = dataTable.Rows.Count;
                    dataTable.Load(reader);
                    return dataTable.Rows.Count - before;
                }
            }
            catch (MySqlException ex)
            {
                throw new OleDbException(ex.Message, ex);
            }
        }

        public void Dispose()
        {
        }
    }
}
