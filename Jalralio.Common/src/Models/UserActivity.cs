/*
 * Records an activity with an optional event description; it adds no attributes, so member names
 * are the JSON keys.
 */
using Newtonsoft.Json;
using System;

namespace Jalralio.Common.Models
{
    [JsonObject]
    public class UserActivity : BaseObject
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public UserActivity()
        {
            // BaseObject's constructor has already run; this stamps both times again from one
            // fresh reading, so they still match each other.
            var currentTime = DateTime.UtcNow;
            CreatedAt = currentTime.ToString();
            UpdatedAt = currentTime.ToString();
        }

        /// <summary>
        /// Sets Activity only; Event stays null.
        /// </summary>
        public UserActivity(string activityType)
        {
            this.Activity = activityType;
            var currentTime = DateTime.UtcNow;
            CreatedAt = currentTime.ToString();
            UpdatedAt = currentTime.ToString();
        }

        /// <summary>
        /// Sets both Activity and Event before stamping the times.
        /// </summary>
        public UserActivity(string activityType, string eventDesc)
        {
            this.Activity = activityType;
            this.Event = eventDesc;
            var currentTime = DateTime.UtcNow;
            CreatedAt = currentTime.ToString();
            UpdatedAt = currentTime.ToString();
        }

        public string Activity { get; set; }
        public string Event { get; set; }
        public string RowKey { get; set; }
        public int turn { get; set; }
        public string ActivityLiteral { get; set; }
    }
}
