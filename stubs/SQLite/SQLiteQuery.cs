// Stand-in for the SQLite wrapper (database access): SQLiteQuery, one SQL text run through Microsoft.Data.Sqlite, rows read by column name.
using System.Text;
using Microsoft.Data.Sqlite;

public class SQLiteQuery
{
    private SqliteCommand command;
    private SqliteDataReader reader;

    public SQLiteQuery(SQLiteDB db, string sql)
    {
        command = db.connection.CreateCommand();
        command.CommandText = sql;
    }

    // Values for the `?` of the SQL, in their order.
    public void Bind(string v) { Add(v); }
    public void Bind(int v) { Add(v); }
    public void Bind(double v) { Add(v); }

    private void Add(object v)
    {
        command.Parameters.AddWithValue("@p" + (command.Parameters.Count + 1), v);
    }

    // The first call runs the SQL (every statement up to the first that gives rows); true while a row is there.
    public bool Step()
    {
        if (reader == null)
        {
            if (command.Parameters.Count > 0)
            {
                command.CommandText = NameParameters(command.CommandText);
            }
            reader = command.ExecuteReader();
        }
        return reader.Read();
    }

    public int GetInteger(string col)
    {
        int i = reader.GetOrdinal(col);
        return reader.IsDBNull(i) ? 0 : reader.GetInt32(i);
    }

    public string GetString(string col)
    {
        int i = reader.GetOrdinal(col);
        return reader.IsDBNull(i) ? null : reader.GetString(i);
    }

    public double GetDouble(string col)
    {
        int i = reader.GetOrdinal(col);
        return reader.IsDBNull(i) ? 0 : reader.GetDouble(i);
    }

    public void Release()
    {
        if (reader != null)
        {
            reader.Dispose();
            reader = null;
        }
        command.Dispose();
    }

    // Microsoft.Data.Sqlite binds by name only: the n-th `?` outside quotes becomes @pn.
    private static string NameParameters(string sql)
    {
        StringBuilder sb = new StringBuilder();
        char quote = '\0';
        int n = 0;
        foreach (char c in sql)
        {
            if (quote != '\0')
            {
                if (c == quote)
                    quote = '\0';
            }
            else if (c == '\'' || c == '"')
            {
                quote = c;
            }
            else if (c == '?')
            {
                sb.Append("@p").Append(++n);
                continue;
            }
            sb.Append(c);
        }
        return sb.ToString();
    }
}
