/*
 * Holds one calendar event tied to a vehicle by index: start and end times, text fields, status
 * and label codes, and optional recurrence and reminder text. Saves or loads it as a binary record
 * that starts with a version number. Read must take fields in exactly the order Write emits them.
 * The recurrence detail properties at the end of the class are not part of that record, so they
 * exist only in memory.
 */
using System;
using System.IO;

namespace BrireLix.Spatial.RoutingDB.QVRW
{
    /// <summary>
    /// Represents a calendar event.
    /// </summary>
    public class Shift : IBinarySerialize
    {
        private DateTime _Start;
        private DateTime _End;
        private string _Description;
        private int _VehicleIndex;
        private string _Subject;
        private int _Status;
        private int _Label;
        private string _Location;
        private bool _AllDay;
        private int _EventType;
        private string _RecurrenceInfo;
        private string _ReminderInfo;
        public Shift()
        {
        }

        /// <summary>
        /// The start time of the event.
        /// </summary>
        public DateTime Start { get => _Start; set => _Start = value; }

        /// <summary>
        /// The end time of the event.
        /// </summary>
        public DateTime End { get => _End; set => _End = value; }

        /// <summary>
        /// An optional description of the event.
        /// </summary>
        public string Description { get => _Description; set => _Description = value; }

        /// <summary>
        /// The index to the problem point representing the vehicle that is assigned this event.
        /// </summary>
        public int VehicleIndex { get => _VehicleIndex; set => _VehicleIndex = value; }

        public string Subject { get => _Subject; set => _Subject = value; }
        public int Status { get => _Status; set => _Status = value; }
        public int Label { get => _Label; set => _Label = value; }
        public string Location { get => _Location; set => _Location = value; }
        public bool AllDay { get => _AllDay; set => _AllDay = value; }
        public int EventType { get => _EventType; set => _EventType = value; }
        public string RecurrenceInfo { get => _RecurrenceInfo; set => _RecurrenceInfo = value; }
        public string ReminderInfo { get => _ReminderInfo; set => _ReminderInfo = value; }

        /// <summary>
        /// The version number is read only to keep the stream aligned; every field after it is read
        /// the same way. Times are rebuilt from raw ticks, so DateTime.Kind is not restored and
        /// reads as Unspecified.
        /// </summary>
        public void Read(BinaryReader r)
        {
            int version = r.ReadInt32();
            Start = new DateTime(r.ReadInt64());
            End = new DateTime(r.ReadInt64());
            Description = r.ReadString();
            VehicleIndex = r.ReadInt32();
            Subject = r.ReadString();
            Status = r.ReadInt32();
            Label = r.ReadInt32();
            Location = r.ReadString();
            AllDay = r.ReadBoolean();
            EventType = r.ReadInt32();
            // A leading flag tells whether a string follows; false restores null, so null and an
            // empty string stay distinct after a round trip.
            if (r.ReadBoolean())
            {
                RecurrenceInfo = r.ReadString();
            }
            else RecurrenceInfo = null;
            if (r.ReadBoolean())
            {
                ReminderInfo = r.ReadString();
            }
            else ReminderInfo = null;
        }

        public void Write(BinaryWriter w)
        {
            // Version 1 layout. Description, Subject and Location are written without a null flag,
            // and BinaryWriter throws on a null string, so these must be set before saving.
            w.Write(1);  // Version.
            // Only Ticks is saved, so a UTC or local time is stored the same as an unspecified
            // one.
            w.Write(Start.Ticks);
            w.Write(End.Ticks);
            w.Write(Description);
            w.Write(VehicleIndex);
            w.Write(Subject);
            w.Write(Status);
            w.Write(Label);
            w.Write(Location);
            w.Write(AllDay);
            w.Write(EventType);
            // Example: a null RecurrenceInfo writes just false, while an empty one writes true
            // followed by an empty string.
            if (RecurrenceInfo == null) w.Write(false);
            else
            {
                w.Write(true);
                w.Write(RecurrenceInfo);
            }
            if (ReminderInfo == null) w.Write(false);
            else
            {
                w.Write(true);
                w.Write(ReminderInfo);
            }
        }

        /// <summary>
        /// These seven recurrence properties are neither written by Write nor set by Read.
        /// </summary>
        public int DayRecurrence { get => _DayRecurrence; set => _DayRecurrence = value; }
        public DateTime RecurrenceEndDate { get => _RecurrenceEndDate; set => _RecurrenceEndDate = value; }
        public int FirstDayOfWeek { get => _FirstDayOfWeek; set => _FirstDayOfWeek = value; }
        public int MonthRecurrence { get => _MonthRecurrence; set => _MonthRecurrence = value; }
        public int OccurrenceCount { get => _OccurrenceCount; set => _OccurrenceCount = value; }
        public bool? UseEndDate { get => _UseEndDate; set => _UseEndDate = value; }
        public int Periodicity { get => _Periodicity; set => _Periodicity = value; }

        private int _DayRecurrence;
        private DateTime _RecurrenceEndDate;
        private int _FirstDayOfWeek;
        private int _MonthRecurrence;
        private int _OccurrenceCount;
        private bool? _UseEndDate;
        private int _Periodicity;
    }
}
