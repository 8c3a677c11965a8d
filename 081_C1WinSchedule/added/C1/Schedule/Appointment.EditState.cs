// What the schedule control's views and forms (081) need of Appointment, which no part holds: the start and
// length the appointment had when a drag began (the edit's saved state), the time under the pointer then, the
// reminder's sound, and whether the appointment belongs to a group owner.
using System;
using System.ComponentModel;

namespace C1.Schedule
{
    public partial class Appointment
    {
        private string _reminderSoundFile = string.Empty;
        private bool _reminderPlaySound = true;

        /// <summary>The time under the pointer when the appointment began to be dragged.</summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public DateTime DragStartValue { get; set; }

        /// <summary>The start the appointment had when the current edit began (its start when it is not edited).</summary>
        [Browsable(false)]
        public DateTime LastAcceptedStart
        {
            get { return _isEdit && _saved != null ? _saved._start : _start; }
        }

        /// <summary>The duration the appointment had when the current edit began (its duration when it is not edited).</summary>
        [Browsable(false)]
        public TimeSpan LastAcceptedDuration
        {
            get { return _isEdit && _saved != null ? _saved._duration : _duration; }
        }

        /// <summary>The sound file played when the reminder fires (empty: the default sound).</summary>
        public string ReminderSoundFile
        {
            get { return _reminderSoundFile; }
            set
            {
                value = value ?? string.Empty;
                if (_reminderSoundFile != value)
                {
                    _reminderSoundFile = value;
                    SetDirty();
                }
            }
        }

        /// <summary>Whether a sound is played when the reminder fires.</summary>
        public bool ReminderPlaySound
        {
            get { return _reminderPlaySound; }
            set
            {
                if (_reminderPlaySound != value)
                {
                    _reminderPlaySound = value;
                    SetDirty();
                }
            }
        }

        /// <summary>Reports the appointment changed so that its views re-read it.</summary>
        public void InvalidateProperties()
        {
            SetDirty();
        }

        /// <summary>
        /// Whether the appointment belongs to the group of <paramref name="owner"/> in the grouping
        /// <paramref name="groupBy"/> ("Resource", "Category" or "Contact"); without a grouping or owner every
        /// appointment belongs.
        /// </summary>
        public bool IsGroupMember(BaseObject owner, string groupBy)
        {
            switch (groupBy)
            {
                case "Resource":
                    return owner == null ? Resources.Count == 0 : Resources.Contains(owner as Resource);
                case "Category":
                    return owner == null ? Categories.Count == 0 : Categories.Contains(owner as Category);
                case "Contact":
                    return owner == null ? Links.Count == 0 : Links.Contains(owner as Contact);
                default:
                    return true;
            }
        }
    }
}
