/*
 * Window for viewing, editing or creating a document record and its attached file. The window mode
 * picks the title and whether the fields are editable, and btnOk decides what to save: Edit writes
 * the form into the passed Document, while Create builds a new one. The full path of a browsed
 * file is kept apart from the shown file name, and fileChanged tells DatabaseCtrl whether a new
 * file was chosen. Open and Save extract the stored file through DatabaseCtrl.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using MyChurchManager.Tools;
using NDatabase.Api.Query;
using MyChurchManager.Controller;
using MyChurchManager.Model;
using Microsoft.Win32;
using System.IO;
using System.Diagnostics;

namespace MyChurchManager.Views
{
    /// <summary>
    /// Interaction logic for DocumentView.xaml
    /// </summary>
    public partial class DocumentView : Window
    {
        private WindowControlMode _winMode;
        /// <summary>
        /// Placeholder used when no document is passed, so RefreshView can read a Title in every
        /// mode.
        /// </summary>
        private Document _doc = new Document("", "", "", "", "", DateTime.Now, "");
        /// <summary>
        /// Set only by Browse; in Edit mode it tells SaveDocument whether a new file was chosen.
        /// </summary>
        private bool fileChanged = false;
        /// <summary>
        /// Full path of the file, while txtFile shows only its name part; in Edit mode it starts as
        /// the stored FileName.
        /// </summary>
        private String fullFilePath = "";

        public DocumentView(Document document, WindowControlMode winMode)
        {
            this.InitializeComponent();
            this.PreviewKeyDown += HandleEsc;

            Window buffer = this;
            LanguageCtrl.Instance.SetWindowLanguage(ref buffer, ConfigurationCtrl.Instance.parameters.Language);

            _winMode = winMode;
            
            if (document != null)
            {
                _doc = document;
                
                txtTitle.Text = _doc.Title;
                txtDescription.Text = _doc.Description;
                txtType.Text = _doc.Type;
                txtCategory.Text = _doc.Category;
                txtTags.Text = _doc.Tags;
                // Only the name part is shown; the full stored path is kept in fullFilePath for
                // saving.
                txtFile.Text = System.IO.Path.GetFileName(_doc.FileName);
                fullFilePath = _doc.FileName;
            }

            RefreshView();
        }

        private void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                this.Close();
            }
        }

        private void RefreshView()
        {
            switch (_winMode)
            {
                case WindowControlMode.Show:
                    this.Title = (string)this.FindResource("doc") + ": " + _doc.Title;
                    break;
                case WindowControlMode.Edit:
                    // Edit and Create share the editable layout and differ only in the title.
                    this.Title = (string)this.FindResource("doc_edit");

                    ActivateEditMode();

                    break;
                case WindowControlMode.Create:
                    this.Title = (string)this.FindResource("doc_new");

                    ActivateEditMode();
                    
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Unlocks the text fields, gives them a visible border and swaps the Open and Save buttons
        /// for Browse; the file itself changes only through Browse.
        /// </summary>
        private void ActivateEditMode()
        {
            Thickness border = new Thickness(1);
            btnEdit.Visibility = Visibility.Hidden;
            btnBrowse.Visibility = Visibility.Visible;
            btnOpen.Visibility = Visibility.Hidden;
            btnSave.Visibility = Visibility.Hidden;
            txtTitle.IsReadOnly = false;
            txtTitle.BorderThickness = border;
            txtDescription.IsReadOnly = false;
            txtDescription.BorderThickness = border;
            txtType.IsReadOnly = false;
            txtType.BorderThickness = border;
            txtCategory.IsReadOnly = false;
            txtCategory.BorderThickness = border;
            txtTags.IsReadOnly = false;
            txtTags.BorderThickness = border;
        }

        private void btnEdit_Click(object sender, RoutedEventArgs e)
        {
            // Switches in place from viewing to editing; on OK the same Document will be updated.
            _winMode = WindowControlMode.Edit;
            RefreshView();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            
            switch (_winMode)
            {
                case WindowControlMode.Show:
                    Close();
                    break;
                case WindowControlMode.Edit:
                    _doc.Title = txtTitle.Text;
                    _doc.Description = txtDescription.Text;
                    _doc.Type = txtType.Text;
                    _doc.Category = txtCategory.Text;
                    _doc.Tags = txtTags.Text;
                    // Keeps the original path unless Browse picked a new one.
                    _doc.FileName = fullFilePath;
                    _doc.Modified = DateTime.Now;

                    // The edited instance is the one the caller passed in, so a list holding it
                    // sees the new values.
                    DatabaseCtrl.Instance.SaveDocument(_doc, fileChanged);

                    Close();
                    break;
                case WindowControlMode.Create:
                    // Without a title and a chosen file nothing is saved and the window stays
                    // open.
                    if ((txtTitle.Text.Length > 0) && (txtFile.Text.Length>0))
                    {
                        // The full path from Browse goes into the document, so the file can be
                        // read from any folder.
                        Document newDoc = new Document(txtTitle.Text, txtDescription.Text, txtCategory.Text, txtTags.Text, fullFilePath, DateTime.Now, txtType.Text);
                        // A new document always has a file to store, so the flag is true.
                        DatabaseCtrl.Instance.SaveDocument(newDoc, true);
                        Close();
                    }
                    break;
            }
        }

        private void btnBrowse_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog browseDoc = new OpenFileDialog();

            // Set filter for file extension and default file extension
            browseDoc.DefaultExt = "*.*";
            browseDoc.Filter = "All documents (*.*)|*.*";

            // Display OpenFileDialog by calling ShowDialog method 
            Nullable<bool> result = browseDoc.ShowDialog();

            // Get the selected file name 
            if (result == true)
            {
                // Only a confirmed dialog changes the path and marks the file as changed;
                // cancelling keeps the previous file.
                fullFilePath = browseDoc.FileName;
                txtFile.Text = System.IO.Path.GetFileName(browseDoc.FileName);
                fileChanged = true;
            }
        }

        private void btnOpen_Click(object sender, RoutedEventArgs e)
        {
            // The file is extracted to the temp folder under the name part of its stored path and
            // then opened with the program Windows associates with it.
            string tempFile = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.IO.Path.GetFileName(_doc.FileName));
            // The target uses the stored path's name part, so the extracted copy keeps its
            // extension.
            DatabaseCtrl.Instance.ExtractDocument(_doc, tempFile);
            Process.Start(tempFile);
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            SaveFileDialog saveDoc = new SaveFileDialog();

            // Set filter for file extension and default file extension
            saveDoc.DefaultExt = "*.*";
            saveDoc.Filter = "All documents (*.*)|*.*";
            // Pre-fills the dialog with the stored path.
            saveDoc.FileName = _doc.FileName;

            // Display SaveFileDialog by calling ShowDialog method 
            Nullable<bool> result = saveDoc.ShowDialog();

            // Get the selected file name 
            if (result == true)
            {
                // Writes the stored content to the chosen location; nothing happens on cancel.
                DatabaseCtrl.Instance.ExtractDocument(_doc, saveDoc.FileName);
            }
        }
    }
}
