/*
 * Shows one group in a dialog that opens read-only, for editing, or for creating, and saves it
 * through DatabaseCtrl. The constructor sets the mode and fills the text boxes. RefreshView then
 * sets the title, unlocks the fields through ActivateEditMode for Edit and Create, and binds the
 * member grid to the group's member list. Adding and removing members changes _group at once,
 * while the name and description are written only when OK is pressed. Edit saves the same object
 * that was passed in; Create saves a new Group.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MyChurchManager.Model;
using MyChurchManager.Tools;
using MyChurchManager.Controller;

namespace MyChurchManager.Views
{
    /// <summary>
    /// Interaction logic for GroupView.xaml
    /// </summary>
    public partial class GroupView : Window
    {
        private WindowControlMode _winMode;
        private Group _group = new Group("", "");

        /// <summary>
        /// A null group opens the window on the empty placeholder; in Create mode the group saved
        /// is built from the text boxes and gets the members picked into this instance.
        /// </summary>
        public GroupView(Group group, WindowControlMode winMode)
        {
            InitializeComponent();

            // PreviewKeyDown tunnels down from the window, so Escape closes the dialog even when a
            // text box or the grid has focus; nothing is saved.
            this.PreviewKeyDown += new KeyEventHandler(HandleEsc);

            Window window = this;
            // The window is copied to a local because this cannot be passed by ref; the language
            // comes from the loaded configuration.
            LanguageCtrl.Instance.SetWindowLanguage(ref window, ConfigurationCtrl.Instance.parameters.Language);


            _winMode = winMode;

            if (group != null)
            {
                _group = group;
                txtGroupname.Text = _group.Name;
                txtDescription.Text = _group.Description; 

            }

            RefreshView();
        }

        private void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
                this.Close();
        }

   
        private void RefreshView()
        {
            switch (_winMode)
            {
                case WindowControlMode.Show:
                    {
                        this.Title = (string)this.FindResource("group") + ": " + _group.Name;

                       

                    }; break;
                case WindowControlMode.Edit:
                    {
                        this.Title = (string)this.FindResource("group_edit");
                        ActivateEditMode();

                    }; break;
                case WindowControlMode.Create:
                    {
                        this.Title = (string)this.FindResource("group_new");
                        btnEdit.Visibility = Visibility.Hidden;
                        ActivateEditMode();

                    }; break;
            }

            if (_group != null)
            {
                // Setting ItemsSource to the same list again raises no change, so Items.Refresh is
                // what makes added or removed members appear in the grid.
                datView.ItemsSource = _group.GroupMembers;
                datView.Items.Refresh();
            }

        }


        /// <summary>
        /// Only unlocks controls and gives them a visible one-pixel border; nothing here sets them
        /// back to read-only, so the window stays editable until it closes.
        /// </summary>
        private void ActivateEditMode()
        {
            Thickness editFieldBorder = new Thickness(1);

            btnEdit.Visibility = Visibility.Hidden;

            txtDescription.IsReadOnly = false;
            txtDescription.BorderThickness = editFieldBorder;

            txtGroupname.IsReadOnly = false;
            txtGroupname.BorderThickness = editFieldBorder;

            toolPeople.IsEnabled = true;
            toolPeople.Visibility = Visibility.Visible;


        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            switch (_winMode)
            {
                case WindowControlMode.Show:
                    {
                        this.Close();

                    }; break;
                case WindowControlMode.Edit:
                    {
                        _group.Name = txtGroupname.Text;
                        _group.Description = txtDescription.Text;

                        // The edited object is the one handed to the constructor, so callers
                        // holding it see the new name and description directly.
                        DatabaseCtrl.Instance.SaveGroup(_group);

                        this.Close();

                    }; break;
                case WindowControlMode.Create:
                    {
                        // An empty name leaves the window open and saves nothing; the description
                        // may be empty.
                        if (txtGroupname.Text.Length > 0)
                        {
                            // Members picked while creating were added to _group, so they are
                            // handed on to the new instance that is saved.
                            Group newGroup = new Group(txtGroupname.Text, txtDescription.Text);
                            foreach (Person member in _group.GroupMembers) newGroup.AddMember(member);

                            DatabaseCtrl.Instance.SaveGroup(newGroup);

                            this.Close();
                        }

                    }; break;
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void btnEdit_Click(object sender, RoutedEventArgs e)
        {
            // Reached from Show only, since Create hides this button; RefreshView then changes the
            // title and unlocks the fields.
            _winMode = WindowControlMode.Edit;
            RefreshView();
        }

        private void btnAddPerson_Click(object sender, RoutedEventArgs e)
        {
            PersonSelectView selectWin = new PersonSelectView();
            // ShowDialog blocks until the picker closes; SelectedPerson stays null when the picker
            // was cancelled or closed without a selection.
            selectWin.ShowDialog();

            if (selectWin.SelectedPerson != null)
            {
                // The member goes onto _group at once, so in Edit mode it stays on the passed
                // group even if the dialog is then cancelled without SaveGroup.
                _group.AddMember(selectWin.SelectedPerson);
                RefreshView();
            }       
        }

        private void btnDelPerson_Click(object sender, RoutedEventArgs e)
        {
            // SelectedIndex is -1 when no row is selected, so the confirmation is asked only for a
            // real row.
            if (datView.SelectedIndex > -1)
            {
                // Configure the message box to be displayed
                string messageBoxText = (string)this.FindResource("msg_del_person_from_group");
                string caption = (string)this.FindResource("msg_del_person_title");
                MessageBoxButton button = MessageBoxButton.YesNo;
                MessageBoxImage icon = MessageBoxImage.Question;

                // Display message box
                MessageBoxResult result = MessageBox.Show(messageBoxText, caption, button, icon);

                // Process message box results
                switch (result)
                {
                    // Removal goes by the selected person's ID, then the grid is refreshed; No
                    // leaves the group unchanged.
                    case MessageBoxResult.Yes:
                        // User pressed Yes button
                       
                        _group.RemoveMember(((Model.Person)datView.SelectedItem).GetID());

                        RefreshView();

                        break;
                    case MessageBoxResult.No:
                        // User pressed No button
                       
                        break;
                   
                }

            }

        }


      





    }
}
