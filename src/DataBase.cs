/*
 * Wraps two SQLite connections, one to the settings file and one to a log file beside it. Both are
 * opened on first use and shared by static methods that each hold lock_ while they build and run a
 * command. Parameter tables are upserted by name. Record tables are written by inserting, or by
 * updating on their first column, and are read back as one string list per column. BeginTrans and
 * EndTrans nest through a depth counter, and only commands on the settings connection join the
 * open transaction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Windows.Forms;

namespace MainExe
{
	/// <summary>
	/// The program's SQLite databases: the settings (DB_PATH) and, for calls whose last flag is
	/// true, the log (LOG_DB_PATH). Parameter tables hold [name] and [value] text pairs; record
	/// tables are read column by column and written row by row.
	/// </summary>
	public static class DataBase
	{
		public static string DB_PATH = Path.Combine(Application.StartupPath, "MainExe.db");

		static SQLiteConnection connection_;
		static SQLiteConnection logConnection_;
		static SQLiteTransaction transaction_;
		static int transactionDepth_;
		static readonly object lock_ = new object();

		public static string LOG_DB_PATH
		{
			// The log file sits in the same folder with "_Log" added to the name: MainExe.db in
			// the startup folder gives MainExe_Log.db beside it.
			get { return Path.Combine(Path.GetDirectoryName(Path.GetFullPath(DB_PATH)), Path.GetFileNameWithoutExtension(DB_PATH) + "_Log.db"); }
		}

		public static void InitDB()
		{
			lock (lock_)
			{
				// Later calls reuse the open connections; DeInitDB sets both back to null so the
				// next call reopens them.
				if (connection_ == null)
				{
					connection_ = new SQLiteConnection("Data Source=" + DB_PATH);
					connection_.Open();
				}
				if (logConnection_ == null)
				{
					logConnection_ = new SQLiteConnection("Data Source=" + LOG_DB_PATH);
					logConnection_.Open();
				}
			}
		}

		public static void DeInitDB()
		{
			lock (lock_)
			{
				// A transaction still open at shutdown is committed, not rolled back, and the
				// depth is cleared so a later BeginTrans starts a new one.
				if (transaction_ != null)
					transaction_.Commit();
				transaction_ = null;
				transactionDepth_ = 0;
				if (connection_ != null)
					connection_.Close();
				if (logConnection_ != null)
					logConnection_.Close();
				connection_ = null;
				logConnection_ = null;
			}
		}

		static SQLiteCommand command(string sql, bool log)
		{
			// Every caller already holds lock_; C# locks are reentrant, so InitDB can take it
			// again on the same thread.
			if (connection_ == null)
				InitDB();
			SQLiteCommand cmd = (log ? logConnection_ : connection_).CreateCommand();
			cmd.CommandText = sql;
			// Log commands never join the transaction, so log writes commit at once even between
			// BeginTrans and EndTrans.
			if (!log && transaction_ != null)
				cmd.Transaction = transaction_;
			return cmd;
		}

		static string quote(string table)
		{
			// Closing brackets are doubled so any name stays one identifier: "a]b" becomes
			// "[a]]b]".
			return "[" + table.Replace("]", "]]") + "]";
		}

		/// <summary>
		/// Groups the settings writes until the matching EndTrans; calls may nest.
		/// </summary>
		public static void BeginTrans()
		{
			lock (lock_)
			{
				if (connection_ == null)
					InitDB();
				// Only the outermost call begins a transaction; inner calls just raise the depth.
				if (transactionDepth_++ == 0)
					transaction_ = connection_.BeginTransaction();
			}
		}

		public static void EndTrans()
		{
			lock (lock_)
			{
				// An EndTrans without a matching BeginTrans does nothing, so the depth never goes
				// below zero.
				if (transactionDepth_ == 0)
					return;
				if (--transactionDepth_ == 0)
				{
					transaction_.Commit();
					transaction_ = null;
				}
			}
		}

		/// <summary>
		/// The value of a parameter; "" when it is not stored. Throws when the table is missing.
		/// </summary>
		public static string getParameter(string table, string name)
		{
			lock (lock_)
			{
				using (SQLiteCommand cmd = command("SELECT [value] FROM " + quote(table) + " WHERE [name]=@name", false))
				{
					cmd.Parameters.AddWithValue("@name", name);
					object value = cmd.ExecuteScalar();
					// ExecuteScalar gives null when no row matches, and a stored NULL also reads
					// as "".
					return (value == null || value is DBNull) ? "" : value.ToString();
				}
			}
		}

		public static void setParameter(string table, string name, string value)
		{
			lock (lock_)
			{
				using (SQLiteCommand cmd = command("UPDATE " + quote(table) + " SET [value]=@value WHERE [name]=@name", false))
				{
					cmd.Parameters.AddWithValue("@name", name);
					cmd.Parameters.AddWithValue("@value", value);
					// The UPDATE runs first and the INSERT only when no row matched, so a name
					// written only through this method is stored once.
					if (cmd.ExecuteNonQuery() > 0)
						return;
				}
				using (SQLiteCommand cmd = command("INSERT INTO " + quote(table) + " ([name],[value]) VALUES (@name,@value)", false))
				{
					cmd.Parameters.AddWithValue("@name", name);
					cmd.Parameters.AddWithValue("@value", value);
					cmd.ExecuteNonQuery();
				}
			}
		}

		public static void delParameter(string table, string name)
		{
			lock (lock_)
			{
				using (SQLiteCommand cmd = command("DELETE FROM " + quote(table) + " WHERE [name]=@name", false))
				{
					cmd.Parameters.AddWithValue("@name", name);
					cmd.ExecuteNonQuery();
				}
			}
		}

		/// <summary>
		/// Creates the table when it does not exist; columnNames come bracketed, "[name]".
		/// </summary>
		public static void CreateTable(string table, string[] columnNames, string[] columnTypes, bool log)
		{
			// Names and types pair by index: {"[name]","[value]"} with {"text","text"} gives
			// "[name] text, [value] text".
			string[] columns = new string[columnNames.Length];
			for (int i = 0; i < columns.Length; i++)
				columns[i] = columnNames[i] + " " + columnTypes[i];
			lock (lock_)
			{
				using (SQLiteCommand cmd = command("CREATE TABLE IF NOT EXISTS " + quote(table) + " (" + string.Join(", ", columns) + ")", log))
					cmd.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Throws when the table does not exist.
		/// </summary>
		public static void CheckTable(string table, bool log)
		{
			lock (lock_)
			{
				using (SQLiteCommand cmd = command("SELECT count(*) FROM sqlite_master WHERE type='table' AND name=@table", log))
				{
					cmd.Parameters.AddWithValue("@table", table);
					// Only sqlite_master of the connection chosen by the log flag is searched.
					if (Convert.ToInt32(cmd.ExecuteScalar()) == 0)
						throw new SQLiteException("no such table: " + table);
				}
			}
		}

		static List<string> columnsOf(string table, bool log)
		{
			List<string> columns = new List<string>();
			using (SQLiteCommand cmd = command("PRAGMA table_info(" + quote(table) + ")", log))
			using (SQLiteDataReader reader = cmd.ExecuteReader())
			{
				while (reader.Read())
					columns.Add(reader["name"].ToString());
			}
			if (columns.Count == 0)
				throw new SQLiteException("no such table: " + table);
			return columns;
		}

		static void addParameters(SQLiteCommand cmd, ArrayList row, int count)
		{
			for (int i = 0; i < count; i++)
				cmd.Parameters.AddWithValue("@p" + i, i < row.Count && row[i] != null ? row[i].ToString() : "");
		}

		/// <summary>
		/// Inserts the rows: records[row] holds the values in the table's column order.
		/// </summary>
		public static void AddRecord(string table, ArrayList[] records, bool log)
		{
			lock (lock_)
			{
				// Column names are read once and reused for every row, and each row's values go in
				// the table's column order.
				List<string> columns = columnsOf(table, log);
				foreach (ArrayList row in records)
					insert(table, columns, row, log);
			}
		}

		static void insert(string table, List<string> columns, ArrayList row, bool log)
		{
			string[] names = new string[columns.Count];
			string[] values = new string[columns.Count];
			for (int i = 0; i < columns.Count; i++)
			{
				names[i] = quote(columns[i]);
				values[i] = "@p" + i;
			}
			using (SQLiteCommand cmd = command("INSERT INTO " + quote(table) + " (" + string.Join(",", names) + ") VALUES (" + string.Join(",", values) + ")", log))
			{
				addParameters(cmd, row, columns.Count);
				cmd.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Updates the row whose first column (the ID) matches each record, or inserts it.
		/// </summary>
		public static void AddUpdRecords(string table, ArrayList[] records)
		{
			lock (lock_)
			{
				List<string> columns = columnsOf(table, false);
				foreach (ArrayList row in records)
				{
					// Every column except the first goes into SET as @p1 to @pn-1, while @p0 keys
					// the WHERE, so one parameter list serves both the UPDATE and the fallback
					// INSERT.
					string[] sets = new string[columns.Count - 1];
					for (int i = 1; i < columns.Count; i++)
						sets[i - 1] = quote(columns[i]) + "=@p" + i;
					using (SQLiteCommand cmd = command("UPDATE " + quote(table) + " SET " + string.Join(",", sets) + " WHERE " + quote(columns[0]) + "=@p0", false))
					{
						addParameters(cmd, row, columns.Count);
						// A row that matched is done; a row that matched nothing is inserted as a
						// new row with the same values.
						if (cmd.ExecuteNonQuery() > 0)
							continue;
					}
					insert(table, columns, row, false);
				}
			}
		}

		/// <summary>
		/// Deletes the row whose first column (the ID) is id.
		/// </summary>
		public static void DelRecord(string table, string id)
		{
			lock (lock_)
			{
				List<string> columns = columnsOf(table, false);
				using (SQLiteCommand cmd = command("DELETE FROM " + quote(table) + " WHERE " + quote(columns[0]) + "=@id", false))
				{
					cmd.Parameters.AddWithValue("@id", id);
					cmd.ExecuteNonQuery();
				}
			}
		}

		/// <summary>
		/// Every row, ordered by the clause given, column by column: rec[column][row]. Throws when
		/// the table is missing.
		/// </summary>
		public static ArrayList[] GetAllRecords(string table, string orderClause, bool log)
		{
			lock (lock_)
			{
				using (SQLiteCommand cmd = command("SELECT * FROM " + quote(table) + " " + orderClause, log))
				using (SQLiteDataReader reader = cmd.ExecuteReader())
				{
					// There is one list per result column, with every value kept as its string
					// form and NULL as "". Three columns and two rows give rec[0], rec[1] and
					// rec[2], each with Count 2.
					ArrayList[] rec = new ArrayList[reader.FieldCount];
					for (int i = 0; i < rec.Length; i++)
						rec[i] = new ArrayList();
					while (reader.Read())
					{
						for (int i = 0; i < rec.Length; i++)
							rec[i].Add(reader.IsDBNull(i) ? "" : reader.GetValue(i).ToString());
					}
					return rec;
				}
			}
		}

		public static void delAllEntriesWhere(string table, string whereClause, bool log)
		{
			lock (lock_)
			{
				using (SQLiteCommand cmd = command("DELETE FROM " + quote(table) + " WHERE " + whereClause, log))
					cmd.ExecuteNonQuery();
			}
		}

		static string registration(string name)
		{
			// A missing Registration table makes getParameter throw SQLiteException; it is turned
			// into "", the same value an absent name gives.
			try
			{
				return getParameter("Registration", name);
			}
			catch (SQLiteException)
			{
				return "";
			}
		}

		public static string getBoxCode()
		{
			return registration("BoxCode");
		}

		public static string getMachineId()
		{
			return registration("MachineId");
		}

		public static string getPasswordAndKey()
		{
			return registration("Password");
		}
	}
}
