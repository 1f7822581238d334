/*
 * Tests seed the customers collection in the LiteDB file Form1 reads, construct a fresh Form1 and
 * read the entries in its customer combo box; the sync test first has the stub server send a
 * replacement table.
 */
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using LiteDB;
using SimpleUL;
using Xunit;

// Form1 opens \Program Files\SimpleUL\simpleul.udb, which MONO_IOMAP=all maps to this path.
public class Form1Tests
{
	const string Dbf = "/Program Files/SimpleUL/simpleul.udb";

	static string[] Customers(Form1 form)
	{
		return ((ComboBox)form.Controls["comboCustomers"]).Items.Cast<string>().ToArray();
	}

	/// <summary>
	/// Deletes every existing customer and then inserts one row per pair, taking the last name
	/// first.
	/// </summary>
	static void Store(params string[][] customers)
	{
		Directory.CreateDirectory(Path.GetDirectoryName(Dbf));
		using (var db = new LiteDatabase(new ConnectionString { Filename = Dbf, Connection = ConnectionType.Shared }))
		{
			var table = db.GetCollection("customers");
			table.DeleteAll();
			foreach (string[] c in customers)
				table.Insert(new BsonDocument { ["last_name"] = c[0], ["first_name"] = c[1] });
		}
	}

	[Fact]
	public void ListsCustomersInLastNameOrder()
	{
		Store(new[] { "Smith", "Ann" }, new[] { "Brown", "Bob" }, new[] { "Jones", "Cy" });
		// Each row shows as "last, first", with Brown, Jones and Smith sorted by last name.
		Assert.Equal(new[] { "Brown, Bob", "Jones, Cy", "Smith, Ann" }, Customers(new Form1()));
	}

	[Fact]
	public void SynchronizeFillsTheDatabaseFromTheServer()
	{
		// A row seeded before syncing shows whether the sync replaces the table or adds to it.
		Store(new[] { "Old", "Row" });
		File.WriteAllText("customers.tsv", "last_name\tfirst_name\nYoung\tDi\nAdams\tEd\n");
		new Thread(() => SyncServer.Main(new[] { "customers.tsv" })) { IsBackground = true }.Start();
		// The server runs on a background thread on its default port, and the pause lets it start
		// listening first.
		Thread.Sleep(1000);
		var form = new Form1();
		form.Show();
		((Button)form.Controls["btnSync"]).PerformClick();
		// Only the two downloaded rows appear, sorted: the old row is gone.
		Assert.Equal(new[] { "Adams, Ed", "Young, Di" }, Customers(new Form1()));
	}
}
