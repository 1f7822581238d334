using System.IO;
using System.Linq;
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
		Assert.Equal(new[] { "Brown, Bob", "Jones, Cy", "Smith, Ann" }, Customers(new Form1()));
	}

}
