/*
 * Holds one person's name, birthday, contact and address details and a remark, all as plain
 * strings, and raises PropertyChanged with the property's name each time one is set. The
 * constructor routes every value through its setter and then fixes an ID hash; CopyTo moves the
 * thirteen details between instances while each keeps its own ID.
 */
using MyChurchManager.Tools;
using System;
using System.ComponentModel;

namespace MyChurchManager.Model
{
    public class Person : INotifyPropertyChanged
    {
        /// <summary>
        /// Assigned only in the constructor, with no setter, so it stays fixed while the details
        /// change.
        /// </summary>
        private String ID;
        private String _forename;
        private String _surename;
        private String _birthday;
        private String _phone;
        private String _mobile;
        private String _mail;
        private String _web;
        private String _street;
        private String _additional;
        private String _number;
        private String _city;
        private String _zip;
        private String _remark;

        /// <summary>
        /// Returns the private field's name, "_birthday", not the Birthday property's name.
        /// </summary>
        public static string GetBirthdayPropertyName { get { return "_birthday"; } }
        /// <summary>
        /// Like every setter here, this raises PropertyChanged even when the new value equals the
        /// old one.
        /// </summary>
        public string Forename
        {
            get { return _forename; }
            set
            {
                _forename = value;
                NotifyPropertyChanged("Forename");
            }
        }
        public string Surename
        {
            get { return _surename; }
            set
            {
                _surename = value;
                NotifyPropertyChanged("Surename");
            }
        }
        /// <summary>
        /// Stored exactly as given; nothing here parses or checks that it is a date.
        /// </summary>
        public string Birthday
        {
            get { return _birthday; }
            set
            {
                _birthday = value;
                NotifyPropertyChanged("Birthday");
            }
        }
        public string Phone
        {
            get { return _phone; }
            set
            {
                _phone = value;
                NotifyPropertyChanged("Phone");
            }
        }
        public string Mobile
        {
            get { return _mobile; }
            set
            {
                _mobile = value;
                NotifyPropertyChanged("Mobile");
            }
        }
        public string Mail
        {
            get { return _mail; }
            set
            {
                _mail = value;
                NotifyPropertyChanged("Mail");
            }
        }
        public string Web
        {
            get { return _web; }
            set
            {
                _web = value;
                NotifyPropertyChanged("Web");
            }
        }
        public string Street
        {
            get { return _street; }
            set
            {
                _street = value;
                NotifyPropertyChanged("Street");
            }
        }
        public string Additional
        {
            get { return _additional; }
            set
            {
                _additional = value;
                NotifyPropertyChanged("Additional");
            }
        }
        public string Number
        {
            get { return _number; }
            set
            {
                _number = value;
                NotifyPropertyChanged("Number");
            }
        }
        public string City
        {
            get { return _city; }
            set
            {
                _city = value;
                NotifyPropertyChanged("City");
            }
        }
        public string ZIP
        {
            get { return _zip; }
            set
            {
                _zip = value;
                NotifyPropertyChanged("ZIP");
            }
        }
        public string Remark
        {
            get { return _remark; }
            set
            {
                _remark = value;
                NotifyPropertyChanged("Remark");
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises the event only when a handler is attached; with none, setting a property just
        /// stores the value.
        /// </summary>
        private void NotifyPropertyChanged(String caller = "")
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(caller));
            }//if(...)
        }
        /// <summary>
        /// The underscored parameters hide the fields of the same names, so each assignment below
        /// goes through the property and raises its notification; during construction no handler
        /// can yet be attached.
        /// </summary>
        public Person(String _forename, String _surename, String _birthday,
            String _phone, String _mobile, String _mail, String _web,
                String _street, String _additional, String _nr, String _city, String _zip, String _remark)
        {
            this.Forename = _forename;
            this.Surename = _surename;
            this.Birthday = _birthday;
            this.Phone = _phone;
            this.Mobile = _mobile;
            this.Mail = _mail;
            this.Web = _web;
            this.Street = _street;
            this.Additional = _additional;
            this.Number = _nr;
            this.City = _city;
            this.ZIP = _zip;
            this.Remark = _remark;

            // The hash input is all thirteen details followed by Environment.TickCount as decimal
            // text; the result is 32 hex characters from Encryption.GetMD5Hash. Two people with
            // identical details created within the same TickCount value get the same ID.
            this.ID = Encryption.GetMD5Hash(this.Forename + this.Surename + this.Birthday + this.Phone +
                this.Mobile + this.Mail + this.Web + this.Street + this.Additional + this.Number + this.City +
                this.ZIP + this.Remark + Environment.TickCount);
        }
        /// <summary>
        /// Copies all thirteen details, each raising the destination's own PropertyChanged; the
        /// destination's ID is left as it was.
        /// </summary>
        public void CopyTo(Person destPerson)
        {
            destPerson.Forename = this.Forename;
            destPerson.Surename = this.Surename;
            destPerson.Birthday = this.Birthday;
            destPerson.Phone = this.Phone;
            destPerson.Mobile = this.Mobile;
            destPerson.Mail = this.Mail;
            destPerson.Web = this.Web;
            destPerson.Street = this.Street;
            destPerson.Additional = this.Additional;
            destPerson.Number = this.Number;
            destPerson.City = this.City;
            destPerson.ZIP = this.ZIP;
            destPerson.Remark = this.Remark;
        }
        /// <summary>
        /// IDs are exposed by method, which Family and Group use to find a member to remove.
        /// </summary>
        public String GetID()
        {
            return this.ID;
        }
    }
}
