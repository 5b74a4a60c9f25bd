/*
 * Holds one family's contact details and a list of member Person objects, raising PropertyChanged
 * for each detail set through a property. The constructor fills the details, creates an empty
 * member list and fixes an ID hash; members change only through AddMember, RemoveMember,
 * ClearMembers or the list that FamilyMembers hands out.
 */
using MyChurchManager.Tools;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace MyChurchManager.Model
{
    public class Family : INotifyPropertyChanged
    {
        /// <summary>
        /// Set once in the constructor and not copied by CopyTo, so copying details into another
        /// family keeps that family's own ID.
        /// </summary>
        private String ID;
        private String _familyame;
        private String _phone;
        private String _street;
        private String _additional;
        private String _number;
        private String _city;
        private String _zip;
        private String _remark;
        private List<Person> _familyMembers;

        public string Familyname
        {
            get { return _familyame; }
            set
            {
                _familyame = value;
                this.NotifyPropertyChanged("Familyname");
            }
        }
        public string Phone
        {
            get { return _phone; }
            set
            {
                _phone = value;
                this.NotifyPropertyChanged("Phone");
            }
        }
        public string Street
        {
            get { return _street; }
            set
            {
                _street = value;
                this.NotifyPropertyChanged("Street");
            }
        }
        public string Additional
        {
            get { return _additional; }
            set
            {
                _additional = value;
                this.NotifyPropertyChanged("Additional");
            }
        }
        public string Number
        {
            get { return _number; }
            set
            {
                _number = value;
                this.NotifyPropertyChanged("Number");
            }
        }
        public string City
        {
            get { return _city; }
            set
            {
                _city = value;
                this.NotifyPropertyChanged("City");
            }
        }
        public string ZIP
        {
            get { return _zip; }
            set
            {
                _zip = value;
                this.NotifyPropertyChanged("ZIP");
            }
        }
        public string Remark
        {
            get { return _remark; }
            set
            {
                _remark = value;
                this.NotifyPropertyChanged("Remark");
            }
        }
        /// <summary>
        /// Returns the name of the private field, "_familyMembers", not of the FamilyMembers
        /// property.
        /// </summary>
        public static string GetFamilyMembersPropertyName { get { return "_familyMembers"; } }
        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(String caller = "")
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(caller));
            }//if(...)
        }
        /// <summary>
        /// The underscored parameters hide the fields of the same names, so details go through the
        /// setters; the member list starts empty and does not enter the ID.
        /// </summary>
        public Family(String _famName, String _phone, String _street, String _additional, String _nr, String _city, String _zip, String _remark)
        {
            this.Familyname = _famName;
            this.Phone = _phone;
            this.Street = _street;
            this.Additional = _additional;
            this.Number = _nr;
            this.City = _city;
            this.ZIP = _zip;
            this.Remark = _remark;
            this._familyMembers = new List<Person>();

            
            // TickCount is appended as decimal text before hashing, so families with equal details
            // get different IDs unless created within the same TickCount value.
            this.ID = Encryption.GetMD5Hash(this.Familyname + this.Phone + this.Street + this.Additional +
                this.Number + this.City + this.ZIP + this.Remark + Environment.TickCount);
        }
        /// <summary>
        /// Copies the eight details only; the destination keeps its own ID and member list.
        /// </summary>
        public void CopyTo(Family destFamily)
        {
            destFamily.Familyname = this.Familyname;
            destFamily.Phone = this.Phone;
            destFamily.Street = this.Street;
            destFamily.Additional = this.Additional;
            destFamily.Number = this.Number;
            destFamily.City = this.City;
            destFamily.ZIP = this.ZIP;
            destFamily.Remark = this.Remark;
        }
        public String GetID()
        {
            return this.ID;
        }
        public void ClearMembers()
        {
            this._familyMembers.Clear();
        }
        /// <summary>
        /// Removes at most the first member whose ID matches; an unknown ID changes nothing. The
        /// break matters because continuing the foreach after Remove would throw
        /// InvalidOperationException.
        /// </summary>
        public void RemoveMember(String ID)
        {
            foreach (Person tmpPersonInFamily in _familyMembers)
            {
                if (tmpPersonInFamily.GetID().Equals(ID))
                {
                    _familyMembers.Remove(tmpPersonInFamily);
                    break;
                }
            }
        }
        /// <summary>
        /// Adds without a duplicate check, and none of the member methods raise PropertyChanged.
        /// </summary>
        public void AddMember(Person person)
        {
            _familyMembers.Add(person);
        }
        /// <summary>
        /// Returns the live list, so changes made through it affect this family directly.
        /// </summary>
        public List<Person> FamilyMembers
        {
            get { return _familyMembers; }
        }
    }
}
