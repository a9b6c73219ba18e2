using Jalralio.Common.enums;
using SQLite;

namespace EvteVan
{
    /// <summary>
    /// A local record that something happened in a section of the plan, e.g. Event "completed"
    /// or a summary screen viewed. LocalDbHelper keeps these rows in SQLite until sign-out.
    /// </summary>
    public class Activities
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public BpSection Section { get; set; }

        public string Event { get; set; }

        public Activities()
        {
        }

        public Activities(BpSection section)
        {
            Section = section;
        }
    }
}
