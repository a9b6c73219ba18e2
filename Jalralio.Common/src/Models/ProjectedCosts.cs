/*
 * Declares no members and, unlike most models here, no timestamps.
 */
namespace Jalralio.Common.Models
{
    public class ProjectedCosts
    {
    }
}
