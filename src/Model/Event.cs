/*
 * Holds one calendar event and raises PropertyChanged when one of its settable properties is set.
 * Start and end are kept as tick counts but read and written as culture-formatted strings, and the
 * constructor fixes an ID hash after setting every field.
 */
using MyChurchManager.Tools;
using System;
using System.ComponentModel;

namespace MyChurchManager.Model
{
    public class Event : INotifyPropertyChanged
    {
        private String ID;
        private String _title;
        private String _description;
        private String _location;
        private Int64 _fromDateTimeTicks;
        private Int64 _tillDateTimeTicks;
        private String _color;

        /// <summary>
        /// Return the exact names of the FromDate and TillDate properties as text.
        /// </summary>
        public static string GetFromDatePropertyName { get { return "FromDate"; } }
        public static string GetTillDatePropertyName { get { return "TillDate"; } }

        public String Title
        {
            get { return _title; }
            set
            {
                _title = value;
                this.NotifyPropertyChanged("Title");
            }
        }
        public String Description
        {
            get { return _description; }
            set
            {
                _description = value;
                this.NotifyPropertyChanged("Description");
            }
        }
        public String Location
        {
            get { return _location; }
            set
            {
                _location = value;
                this.NotifyPropertyChanged("Location");
            }
        }
        public Int64 FromDateTimeTicks { get { return _fromDateTimeTicks; } }
        public String FromDateTime
        {
            get { return new DateTime(_fromDateTimeTicks).ToString(); }
            set
            {
                // Parses with the current culture: null gives DateTime.MinValue (0 ticks) and
                // unparsable text throws FormatException before anything changes. Only
                // "FromDateTime" is announced, so bindings to FromDate or FromDateTimeTicks are
                // not told of the change.
                _fromDateTimeTicks = Convert.ToDateTime(value).Ticks;
                this.NotifyPropertyChanged("FromDateTime");
            }
        }
        public String FromDate { get { return new DateTime(_fromDateTimeTicks).ToShortDateString(); } }
        public String TillDate { get { return new DateTime(_tillDateTimeTicks).ToShortDateString(); } }
        public Int64 TillDateTimeTicks { get { return _tillDateTimeTicks; } }
        public String TillDateTime
        {
            get { return new DateTime(_tillDateTimeTicks).ToString(); }
            set
            {
                // Parsed the same way as FromDateTime; nothing here requires the end to come after
                // the start.
                _tillDateTimeTicks = Convert.ToDateTime(value).Ticks;
                this.NotifyPropertyChanged("TillDateTime");
            }
        }
        public string Color
        {
            get { return _color; }
            set
            {
                _color = value;
                this.NotifyPropertyChanged("Color");
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(String caller = "")
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(caller));
            }//if(...)
        }
        /// <summary>
        /// Inside this constructor the underscored parameters hide the fields of the same names, so
        /// each value goes through its property setter.
        /// </summary>
        public Event(String _title, String _descr, String _location, String _fromDateTime, String _tillDateTime, String _color)
        {
            this.Title = _title;
            this.Description = _descr;
            this.Location = _location;
            this.FromDateTime = _fromDateTime;
            this.TillDateTime = _tillDateTime;
            this.Color = _color;
            // The ID hashes the re-formatted field text plus Environment.TickCount, so the same
            // values hashed within one TickCount value give the same ID; it is never changed
            // afterwards.
            this.ID = Encryption.GetMD5Hash(this.Title + this.Description + this.Location + this.FromDateTime + this.TillDateTime + this.Color + Environment.TickCount);
        }
        /// <summary>
        /// Copies everything but the ID. Times pass through their string forms, whose default
        /// format stops at whole seconds, so fractions of a second are lost.
        /// </summary>
        public void CopyTo(Event destEvent)
        {
            destEvent.Title = this.Title;
            destEvent.Description = this.Description;
            destEvent.Location = this.Location;
            destEvent.FromDateTime = this.FromDateTime;
            destEvent.TillDateTime = this.TillDateTime;
            destEvent.Color = this.Color;
        }
        public String GetID()
        {
            return this.ID;
        }
    }
}
