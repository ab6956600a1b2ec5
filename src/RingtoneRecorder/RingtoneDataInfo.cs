/*
 * Plain settings holder with four auto-properties and no logic or validation.
 */
using System;

namespace RingtoneRecorder
{
    public class RingtoneDataInfo
    {
        public int SampleRate { get; set; }
        public DateTime FirstStart { get; set; }
        public bool Normalize { get; set; }
        public bool AllowReports { get; set; }
    }
}
