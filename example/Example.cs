// The data-access library against the SQL Server stand-in (see README):
//   csharp -r:src/bin/PelreNex.dll -r:System.Data example/Example.cs
using System.Data;
using PelreNex.Database;

SqlServer db = new SqlServer("127.0.0.1,14330", "demo", "sa", "x");
// Dropping first lets the script run again, since CREATE TABLE fails when item already exists.
db.ExecuteSql("DROP TABLE IF EXISTS item");
db.ExecuteSql("CREATE TABLE item (id int PRIMARY KEY, name nvarchar(20))");
db.ExecuteSql("INSERT INTO item VALUES (1, 'りんご')");
foreach (DataRow row in db.GetDataTable("SELECT * FROM item").Rows) {
	Console.WriteLine("{0} {1}", row["id"], row["name"]);
}
Console.WriteLine(string.Join(", ", db.GetTables()));
