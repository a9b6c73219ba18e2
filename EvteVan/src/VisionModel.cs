/*
 * Stores an owner's vision statement with three answers as a SQLite row keyed by Id; Id and
 * OwnerId default to -1.
 */
using SQLite;
using System;

namespace EvteVan
{
    public class VisionModel: IEquatable<VisionModel>
    {
        [PrimaryKey]
        public int Id { get; set; } = -1;
        public int OwnerId { get; set; } = -1;

        public string Vision { get; set; }

        public string Answer1 { get; set; }

        public string Answer2 { get; set; }

        public string Answer3 { get; set; }



        public VisionModel()
        {
        }

        /// <summary>
        /// Compares owner, vision and all three answers with string equality, so null and empty
        /// differ; Id is ignored.
        /// </summary>
        public bool Equals(VisionModel other)
        {
            if (OwnerId != other.OwnerId) return false;
            if (Vision != other.Vision) return false;
            if (Answer1 != other.Answer1) return false;
            if (Answer2 != other.Answer2) return false;
            if (Answer3 != other.Answer3) return false;

            return true;
        }

        /// <summary>
        /// Null fields appear as empty text in the concatenation.
        /// </summary>
        public override string ToString()
        {
            return "Vision: " + this.Vision + ", Answer1: " + this.Answer1 +
                   ", Answer2: " + this.Answer2 + ", Answer3: " + this.Answer3;
        }

    }
}
