/*
 * Snake_case member names are the JSON keys; not derived from BaseObject, so created_at and
 * updated_at stay null until set.
 */
namespace Jalralio.Common.Models
{
    public class StudentActivity
    {
        public string completed { get; set; }
        public string created_at { get; set; }
        public int id { get; set; }
        public string name { get; set; }
        public bool show_completed_screen { get; set; }
        public int student_id { get; set; }
        public bool synced { get; set; }
        public int turn { get; set; }
        public string updated_at { get; set; }

    }
}
