/*
 * A contract that maps a database name to a path string.
 */
namespace EvteVan.Interfaces
{
	public interface IDatabase
	{
		string GetDbPath(string dbName);
	}
}
