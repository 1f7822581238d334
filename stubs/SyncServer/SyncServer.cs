// Stand-in for the sync server: serves one table, read from a tab-separated file named after it
// (first line the column names), to each client on 127.0.0.1. Usage: SyncServer.exe customers.tsv [port]
// A client sends its user name and version, a line each; it gets the table name, then the file.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;

public static class SyncServer
{
	public static void Main(string[] args)
	{
		var listener = new TcpListener(IPAddress.Loopback, args.Length > 1 ? int.Parse(args[1]) : 2439);
		listener.Start();
		while (true)
			using (var client = listener.AcceptTcpClient())
			using (var reader = new StreamReader(client.GetStream()))
			using (var writer = new StreamWriter(client.GetStream()))
			{
				Console.WriteLine("user {0}, version {1}", reader.ReadLine(), reader.ReadLine());
				writer.WriteLine(Path.GetFileNameWithoutExtension(args[0]));
				writer.Write(File.ReadAllText(args[0]));
			}
	}
}
