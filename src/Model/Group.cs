/*
 * Holds a named group with a description and a list of member Person objects; member changes are
 * announced as "GroupMembers" after each add, remove or clear. The ID is hashed once in the
 * constructor from the name, description and Environment.TickCount.
 */
using MyChurchManager.Tools;
using System;
using System.Collections.Generic;
using System.ComponentModel;


namespace MyChurchManager.Model
{
    public class Group : INotifyPropertyChanged
    {
        private String ID;
        private String _name;
        private String _description;
        private List<Person> _grpMembers;
        /// <summary>
        /// Returns the private field's name, "_grpMembers", not the GroupMembers property's name.
        /// </summary>
        public static string GetGroupMembersPropertyName { get { return "_grpMembers"; } }
        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                NotifyPropertyChanged("Name");
            }
        }
        public string Description
        {
            get { return _description; }
            set
            {
                _description = value;
                NotifyPropertyChanged("Description");
            }
        }
        public List<Person> GroupMembers
        {
            get { return _grpMembers; }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(String caller = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(caller));
            }//if(...)
        }
        public Group(String _name, String _descr)
        {
            Name = _name;
            Description = _descr;
            _grpMembers = new List<Person>();

            ID = Encryption.GetMD5Hash(Name + Description + Environment.TickCount);
        }
        /// <summary>
        /// Copies name and description only; the destination keeps its ID and members.
        /// </summary>
        public void CopyTo(Group destGroup)
        {
            destGroup.Name = Name;
            destGroup.Description = Description;
        }
        public String GetID()
        {
            return ID;
        }
        public void ClearMembers()
        {
            _grpMembers.Clear();
            NotifyPropertyChanged("GroupMembers");
        }
        /// <summary>
        /// Removes only the first member with a matching ID, breaking out before the changed list
        /// is enumerated again; "GroupMembers" is raised even when nothing was removed.
        /// </summary>
        public void RemoveMember(String ID)
        {
            foreach (Person tmpPersonInSingleGroup in _grpMembers)
            {
                if (tmpPersonInSingleGroup.GetID().Equals(ID))
                {
                    _grpMembers.Remove(tmpPersonInSingleGroup);
                    break;
                }
            }
            NotifyPropertyChanged("GroupMembers");
        }
        /// <summary>
        /// Duplicates are not checked, so the same person can appear twice.
        /// </summary>
        public void AddMember(Person person)
        {
            _grpMembers.Add(person);
            NotifyPropertyChanged("GroupMembers");
        }
    }
}
