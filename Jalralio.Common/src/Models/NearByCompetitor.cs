/*
 * Four nullable ints, one per distance band; names are the JSON keys, and null stays distinct from
 * 0.
 */
namespace Jalralio.Common.Models
{
    public class NearByCompetitor : BaseObject
    {
        public int company_id { get; set; }
        public int? long_drive { get; set; }
        public int? online { get; set; }
        public int? short_drive { get; set; }
        public int? walking_distance { get; set; }
    }
}
