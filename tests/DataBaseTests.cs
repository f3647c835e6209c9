/*
 * Exercises DataBase's static API against real tables: parameter tables of name/value pairs,
 * record tables read back column by column, log tables kept in the separate log database, nested
 * transactions and registration values. Each test creates its own uniquely named table, so reruns
 * and the shared database do not collide.
 */
using System;
using System.Collections;
using System.IO;
using MainExe;
using Xunit;

namespace MainExe.Tests
{
	[Collection("Program")]
	public class DataBaseTests
	{
		static readonly string[] Pair = { "[name]", "[value]" };
		static readonly string[] Texts = { "text", "text" };

		static string table(string name)
		{
			// Appends the first 8 hex digits of a new GUID, so "Params" becomes "Params" followed
			// by 8 characters.
			return name + Guid.NewGuid().ToString("N").Substring(0, 8);
		}

		[Fact]
		public void ParametersAreEmptyWhenMissingAndThrowWithoutTheirTable()
		{
			string t = table("Params");
			// Reading from a table that does not exist throws rather than returning empty.
			Assert.ThrowsAny<Exception>(() => DataBase.getParameter(t, "a"));
			DataBase.CreateTable(t, Pair, Texts, false);
			Assert.Equal("", DataBase.getParameter(t, "a"));
			DataBase.setParameter(t, "a", "1");
			// The second set replaces the first value, and the apostrophe in the value survives
			// storage.
			DataBase.setParameter(t, "a", "it's 2");
			Assert.Equal("it's 2", DataBase.getParameter(t, "a"));
			// GetAllRecords returns one ArrayList per column. A single entry in column 0 shows the
			// update did not add a second row.
			Assert.Single(DataBase.GetAllRecords(t, "", false)[0]);
			DataBase.delParameter(t, "a");
			Assert.Equal("", DataBase.getParameter(t, "a"));
		}

		[Fact]
		public void RecordsAreWrittenByRowAndReadByColumn()
		{
			string t = table("Users");
			DataBase.CreateTable(t, new[] { "[ID]", "[Name]", "[Group]" }, new[] { "varchar", "text", "text" }, false);
			DataBase.AddUpdRecords(t, new[] { new ArrayList { "2", "BOB", "G1" }, new ArrayList { "1", "ANN", "G2" } });
			// The same ID 2 again updates that row: its group becomes G3 and there are still two
			// rows.
			DataBase.AddUpdRecords(t, new[] { new ArrayList { "2", "BOB", "G3" } });
			// The clause text is passed as given, so rows come back ordered by ID, 1 then 2.
			ArrayList[] rec = DataBase.GetAllRecords(t, " Order By ID", false);
			Assert.Equal(new object[] { "1", "2" }, rec[0].ToArray());
			Assert.Equal(new object[] { "ANN", "BOB" }, rec[1].ToArray());
			Assert.Equal(new object[] { "G2", "G3" }, rec[2].ToArray());
			DataBase.DelRecord(t, "1");
			Assert.Equal(new object[] { "2" }, DataBase.GetAllRecords(t, "", false)[0].ToArray());
		}

		[Fact]
		public void LogTablesLiveInTheLogDatabase()
		{
			string t = table("Log");
			// With the log flag the table is looked up in the log database. It is missing before
			// creation, and once created there it is still missing from the main database.
			Assert.ThrowsAny<Exception>(() => DataBase.CheckTable(t, true));
			DataBase.CreateTable(t, new[] { "[date]", "[text]" }, Texts, true);
			DataBase.CheckTable(t, true);
			Assert.ThrowsAny<Exception>(() => DataBase.CheckTable(t, false));
			DataBase.AddRecord(t, new[] { new ArrayList { "2026/01/01", "old" }, new ArrayList { "2026/02/01", "new" } }, true);
			// The condition is passed as SQL text and removes the earlier row, leaving only "new"
			// in column 1.
			DataBase.delAllEntriesWhere(t, "date<='2026/01/15'", true);
			Assert.Equal(new object[] { "new" }, DataBase.GetAllRecords(t, "", true)[1].ToArray());
			Assert.True(File.Exists(DataBase.LOG_DB_PATH));
		}

		[Fact]
		public void NestedTransactionsCommitAtTheOutermostEnd()
		{
			string t = table("Trans");
			DataBase.CreateTable(t, Pair, Texts, false);
			DataBase.BeginTrans();
			DataBase.BeginTrans();
			DataBase.setParameter(t, "a", "1");
			DataBase.EndTrans();
			DataBase.setParameter(t, "b", "2");
			DataBase.EndTrans();
			// Reopening the database after the outer EndTrans shows that both writes were kept,
			// the one inside the inner pair and the one after it.
			DataBase.DeInitDB();
			DataBase.InitDB();
			Assert.Equal("1", DataBase.getParameter(t, "a"));
			Assert.Equal("2", DataBase.getParameter(t, "b"));
		}

		[Fact]
		public void RegistrationDataOfANewDatabaseIsEmpty()
		{
			Assert.Equal("", DataBase.getMachineId());
			Assert.Equal("", DataBase.getPasswordAndKey());
		}
	}
}
