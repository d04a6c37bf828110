// Stand-in for the SQLite wrapper (database access): SQLiteDB, one database file opened through Microsoft.Data.Sqlite.
using Microsoft.Data.Sqlite;

public class SQLiteDB
{
    internal SqliteConnection connection;

    // Creates the file where it is missing. No pooling: Close really lets the file go.
    public void Open(string path)
    {
        SqliteConnectionStringBuilder builder = new SqliteConnectionStringBuilder();
        builder.DataSource = path;
        builder.Mode = SqliteOpenMode.ReadWriteCreate;
        builder.Pooling = false;
        connection = new SqliteConnection(builder.ToString());
        connection.Open();
    }

    public void Close()
    {
        if (connection != null)
        {
            connection.Close();
            connection = null;
        }
    }
}
