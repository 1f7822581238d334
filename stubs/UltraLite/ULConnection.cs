// Stand-in for the database provider SimpleUL uses, with only the members it calls.
// The .udb file is a LiteDB database, and each command's text goes to LiteDB unchanged.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net.Sockets;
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

		public void Close()
		{
			if (db != null) db.Dispose();
			db = null;
		}

		public ULCommand CreateCommand()
		{
			if (db == null)
				throw new InvalidOperationException("The connection is not open");
			return new ULCommand { db = db };
		}

		// Sends UserName and Version to the sync server named in StreamParms ("host=...;port=...";
		// localhost and 2439 by default), then puts the table it downloads in place of the local one.
		public void Synchronize()
		{
			string host = "localhost", port = "2439";
			foreach (string p in SyncParms.StreamParms.Split(';'))
				if (p.StartsWith("host=")) host = p.Substring(5);
				else if (p.StartsWith("port=")) port = p.Substring(5);
			using (var client = new TcpClient(host, int.Parse(port)))
			using (var reader = new StreamReader(client.GetStream()))
			using (var writer = new StreamWriter(client.GetStream()))
			{
				writer.WriteLine(SyncParms.UserName);
				writer.WriteLine(SyncParms.Version);
				writer.Flush();
				var table = db.GetCollection(reader.ReadLine());
				string[] columns = reader.ReadLine().Split('\t');
				table.DeleteAll();
				for (string line; (line = reader.ReadLine()) != null; )
				{
					var row = new BsonDocument();
					string[] values = line.Split('\t');
					for (int i = 0; i < columns.Length; i++)
						row[columns[i]] = values[i];
					table.Insert(row);
				}
			}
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

	public class ULDataReader : IDisposable
	{
		internal IEnumerator<BsonValue> rows;

		public bool Read() { return rows.MoveNext(); }

		public string GetString(int i) { return rows.Current.AsDocument.Values.ElementAt(i).AsString; }

		public void Dispose() { rows.Dispose(); }
	}
}
