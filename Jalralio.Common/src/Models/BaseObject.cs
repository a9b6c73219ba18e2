/*
 * Stamps CreatedAt and UpdatedAt from a single DateTime.UtcNow reading, as current-culture strings
 * that carry no time-zone marker.
 */
using System;

namespace Jalralio.Common.Models
{
    public class BaseObject
    {
        public BaseObject()
        {
            var currentTime = DateTime.UtcNow;
            CreatedAt = currentTime.ToString();
            UpdatedAt = currentTime.ToString();
        }

        public string CreatedAt { get; set; }
        public string UpdatedAt { get; set; }
    }
}
