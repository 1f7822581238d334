// Stand-in for the UltraLite.NET provider: only the members SimpleUL calls. The .udb file is a
// LiteDB database, and each command's text goes to LiteDB unchanged.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using LiteDB;

namespace iAnywhere.Data.UltraLite
{
	public enum ULStreamType { TCPIP }

	public class ULSyncParms
	{
		public string UserName, StreamParms, Version;
		public ULStreamType Stream;
	}

	public class ULConnection
	{
		LiteDatabase db;
		public string ConnectionString;
		public int DatabaseID;
		public ULSyncParms SyncParms = new ULSyncParms();

		public ConnectionState State
		{
			get { return db == null ? ConnectionState.Closed : ConnectionState.Open; }
		}

		public void Open()
		{
			string dbf = ConnectionString.Split(';').First(p => p.StartsWith("dbf=")).Substring(4);
			db = new LiteDatabase(new ConnectionString { Filename = dbf, Connection = ConnectionType.Shared });
		}

		public ULCommand CreateCommand()
		{
			if (db == null)
				throw new InvalidOperationException("The connection is not open");
			return new ULCommand { db = db };
		}

		public void Synchronize()
		{
			throw new NotImplementedException();
		}
	}

	public class ULCommand : IDisposable
	{
		internal LiteDatabase db;
		public string CommandText;

		public ULDataReader ExecuteReader()
		{
			return new ULDataReader { rows = db.Execute(CommandText).ToList().GetEnumerator() };
		}

		public void Dispose() { }
	}

	public class ULDataReader
	{
		internal IEnumerator<BsonValue> rows;

		public bool Read() { return rows.MoveNext(); }

		public string GetString(int i) { return rows.Current.AsDocument.Values.ElementAt(i).AsString; }
	}
}
