/*
 * Pairs a DayOfWeek with open and close DateTime values; no JSON attributes.
 */
using System;

namespace Jalralio.Common.Models
{
    public class OperatingHour: BaseObject
    {
        public DayOfWeek DayOfWeekIndex { get; set; }
        public DateTime OpenTime { get; set; }
        public DateTime CloseTime { get; set; }
    }
}
