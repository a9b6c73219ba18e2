/*
 * Stores an owner's mission text as a SQLite row keyed by Id, with Id and OwnerId defaulting to
 * -1.
 */
using SQLite;
using System;

namespace EvteVan
{
    public class MissionModel: IEquatable<MissionModel>
    {
        [PrimaryKey]
        public int Id { get; set; } = -1;
        public int OwnerId { get; set; } = -1;

        public string Mission { get; set; }

        public MissionModel()
        {
        }

        /// <summary>
        /// Compares owner and text only; Id is ignored.
        /// </summary>
        public bool Equals(MissionModel other)
        {
            if (OwnerId != other.OwnerId) return false;
            if (Mission != other.Mission) return false;

            return true;
        }

        public override string ToString()
        {
            return "Mission: " + this.Mission;
        }
    }
}
