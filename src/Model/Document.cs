/*
 * Holds the metadata of one stored document and reports each property change through
 * INotifyPropertyChanged so bound views can update. The constructor derives a private ID by
 * hashing all field values plus the current tick count. The stored-file ID stays unset until
 * SetFileID is called. CopyTo transfers every field and the file ID to another instance but leaves
 * that instance's own ID in place.
 */
using System;
using System.ComponentModel;
using System.Windows;
using MyChurchManager.Tools;
using NDatabase.Api.Query;

namespace MyChurchManager.Model
{
    public class Document : INotifyPropertyChanged
    {

        #region Events and event invocation mechanism

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged with the given property name only when a handler is attached; the
        /// setters pass their own names explicitly.
        /// </summary>
        private void NotifyPropertyChanged(String caller = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(caller));
            }
        }

        #endregion
        #region Property definition

        /// <summary>
        /// ID is fixed by the constructor and read through GetID; FILEDBID links to the stored file
        /// content and is null until SetFileID assigns it.
        /// </summary>
        private String ID,
                       FILEDBID;

        private String _title;
        public String Title
        {
            get { return this._title; }
            set
            {
                this._title = value;
                NotifyPropertyChanged("Title");
            }
        }

        private String _description;
        public String Description
        {
            get { return this._description; }
            set
            {
                this._description = value;
                NotifyPropertyChanged("Description");
            }
        }

        private String _category;
        public String Category
        {
            get { return this._category; }
            set
            {
                this._category = value;
                NotifyPropertyChanged("Category");
            }
        }

        private String _tags;
        public String Tags
        {
            get { return this._tags; }
            set
            {
                this._tags = value;
                NotifyPropertyChanged("Tags");
            }
        }

        private String _type;
        public String Type
        {
            get { return this._type; }
            set
            {
                this._type = value;
                NotifyPropertyChanged("Type");
            }
        }

        private String _fileName;
        public String FileName
        {
            get { return this._fileName; }
            set
            {
                this._fileName = value;
                NotifyPropertyChanged("FileName");
            }
        }

        private DateTime _modified;
        public DateTime Modified
        {
            get { return this._modified; }
            set
            {
                this._modified = value;
                NotifyPropertyChanged("Modified");
            }
        }

        #endregion

        public String GetID()
        {
            return this.ID;
        }

        public String GetFileID()
        {
            return this.FILEDBID;
        }


        /// <summary>
        /// Assigns through the property setters, so change events are raised, but no handler can be
        /// attached yet at this point.
        /// </summary>
        public Document(String _title, String _description, String _category, String _tags, String _fileName, DateTime _modified, String _type)
        {
            this.Title = _title;
            this.Description = _description;
            this.Category = _category;
            this.Tags = _tags;
            this.FileName = _fileName;
            this.Modified = _modified;
            this.Type = _type;

            // Adding the tick count makes two documents with identical field values hash
            // differently when they are created at different ticks. Modified.ToString() uses the
            // current culture's format.
            this.ID = Encryption.GetMD5Hash(this.Title + this.Description + this.Category + this.Tags + this.FileName + this.Modified.ToString() + this.Type + Environment.TickCount.ToString());
        }

        /// <summary>
        /// Copies through the setters, so handlers on the destination see one change event per
        /// field; the destination keeps its own ID.
        /// </summary>
        public void CopyTo(Document destDocument)
        {
            destDocument.Title = this.Title;
            destDocument.Description = this.Description;
            destDocument.Category = this.Category;
            destDocument.Tags = this.Tags;
            destDocument.FileName = this.FileName;
            destDocument.Modified = this.Modified;
            destDocument.Type = this.Type;
            destDocument.SetFileID(this.GetFileID());
        }

        public void SetFileID(String fileId)
        {
            this.FILEDBID = fileId;
        }
    }
}
