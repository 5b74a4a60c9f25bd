/*
 * Shows one person in a dialog that opens read-only, for editing, or for creating, in the same way
 * as GroupView. The constructor copies every field of a passed person into the text boxes and the
 * birthday picker. RefreshView sets the title and, outside Create, loads the groups and families
 * the person belongs to from DatabaseCtrl. On OK, Edit writes all fields back onto the same Person
 * object and saves it, while Create builds a new Person from the fields. Double-clicking a group
 * or family opens its own dialog read-only and reloads both lists when that dialog closes.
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
    /// Interaction logic for PersonView.xaml
    /// </summary>
    public partial class PersonView : Window
    {
        private WindowControlMode _winMode;
        /// <summary>
        /// Placeholder with all thirteen fields empty, used when no person is passed, so
        /// RefreshView can build a title without a null check.
        /// </summary>
        private Person _person = new Person("", "", "", "","", "", "","", "", "", "","", "");

        public PersonView(Person person, WindowControlMode winMode)
        {
            InitializeComponent();

            // Tunnelling PreviewKeyDown lets Escape close the window whatever control has focus;
            // nothing is saved.
            this.PreviewKeyDown += new KeyEventHandler(HandleEsc);

            Window window = this;
            // this cannot be passed by ref, hence the local copy of the window.
            LanguageCtrl.Instance.SetWindowLanguage(ref window, ConfigurationCtrl.Instance.parameters.Language);


            _winMode = winMode;


            if (person != null)
            {
                _person = person;

                txtMobile.Text = person.Mobile;
                txtNumber.Text = person.Number;
                txtMail.Text = person.Mail;
                txtSurname.Text = person.Surename;
                txtCity.Text = person.City;
                txtZip.Text = person.ZIP;
                txtStreet.Text = person.Street;
                txtAdditional.Text = person.Additional;
                txtPhone.Text = person.Phone;
                txtForename.Text = person.Forename;
                txtWeb.Text = person.Web;
                dateBirthday.Text = person.Birthday;
                txtRemark.Text = person.Remark;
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
                        this.Title = (string)this.FindResource("person") + ": " + _person.Forename + " " + _person.Surename;

                        // Memberships are queried again on every refresh, so changes made in a
                        // group or family dialog show after it closes.
                        datViewGroups.ItemsSource = DatabaseCtrl.Instance.GetGroupsOfMember(_person);
                        datViewGroups.Items.Refresh();

                        datViewFamily.ItemsSource = DatabaseCtrl.Instance.GetFamiliesOfMember(_person);
                        datViewFamily.Items.Refresh();

                    }; break;
                case WindowControlMode.Edit:
                    {
                        this.Title = (string)this.FindResource("person_edit");

                        datViewGroups.ItemsSource = DatabaseCtrl.Instance.GetGroupsOfMember(_person);
                        datViewGroups.Items.Refresh();

                        datViewFamily.ItemsSource = DatabaseCtrl.Instance.GetFamiliesOfMember(_person);
                        datViewFamily.Items.Refresh();

                        ActivateEditMode();

                    }; break;
                case WindowControlMode.Create:
                    {
                        // Create leaves both membership grids unbound and hides the edit button,
                        // which has no other mode to switch to here.
                        this.Title = (string)this.FindResource("person_new");
                        btnEdit.Visibility = Visibility.Hidden;
                        ActivateEditMode();

                    }; break;
            }
        }


        /// <summary>
        /// Only unlocks fields and gives them a visible one-pixel border; the birthday picker is
        /// handled through IsManipulationEnabled rather than IsReadOnly.
        /// </summary>
        private void ActivateEditMode()
        {
            Thickness editFieldBorder = new Thickness(1);

            btnEdit.Visibility = Visibility.Hidden;

            txtRemark.IsReadOnly = false;
            txtRemark.BorderThickness = editFieldBorder;

            txtMobile.IsReadOnly = false;
            txtMobile.BorderThickness = editFieldBorder;

            txtNumber.IsReadOnly = false;
            txtNumber.BorderThickness = editFieldBorder;

            txtMail.IsReadOnly = false;
            txtMail.BorderThickness = editFieldBorder;

            txtSurname.IsReadOnly = false;
            txtSurname.BorderThickness = editFieldBorder;

            txtCity.IsReadOnly = false;
            txtCity.BorderThickness = editFieldBorder;

            txtZip.IsReadOnly = false;
            txtZip.BorderThickness = editFieldBorder;

            txtStreet.IsReadOnly = false;
            txtStreet.BorderThickness = editFieldBorder;

            txtAdditional.IsReadOnly = false;
            txtAdditional.BorderThickness = editFieldBorder;

            txtPhone.IsReadOnly = false;
            txtPhone.BorderThickness = editFieldBorder;

            txtForename.IsReadOnly = false;
            txtForename.BorderThickness = editFieldBorder;

            txtWeb.IsReadOnly = false;
            txtWeb.BorderThickness = editFieldBorder;

            dateBirthday.IsManipulationEnabled = true;
            dateBirthday.BorderThickness = editFieldBorder;


        }

       

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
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
                        // Every field is copied back, including unchanged ones, onto the object
                        // passed to the constructor; SavePerson then stores that same instance.
                        _person.Birthday = dateBirthday.Text;
                        _person.Mobile = txtMobile.Text;
                        _person.Number = txtNumber.Text;
                        _person.Mail = txtMail.Text;
                        _person.Surename = txtSurname.Text;
                        _person.City = txtCity.Text;
                        _person.ZIP = txtZip.Text;
                        _person.Street = txtStreet.Text;
                        _person.Additional = txtAdditional.Text;
                        _person.Phone = txtPhone.Text;
                        _person.Forename = txtForename.Text;
                        _person.Web = txtWeb.Text;

                        _person.Remark = txtRemark.Text;

                        DatabaseCtrl.Instance.SavePerson(_person);

                        this.Close();

                    }; break;
                case WindowControlMode.Create:
                    {
                        // Forename and surname are both required; if either is empty, OK does
                        // nothing and the window stays open.
                        if (txtForename.Text.Length > 0 && txtSurname.Text.Length > 0)
                        {
                            // Arguments go in the constructor's order: forename, surname,
                            // birthday, phone, mobile, mail, web, street, additional, number,
                            // city, zip, remark.
                            Person p = new Person(txtForename.Text, txtSurname.Text, dateBirthday.Text, txtPhone.Text,
                                txtMobile.Text, txtMail.Text, txtWeb.Text, txtStreet.Text, txtAdditional.Text, txtNumber.Text, 
                                txtCity.Text, txtZip.Text, txtRemark.Text);

                            DatabaseCtrl.Instance.SavePerson(p);

                            this.Close();
                        }

                    }; break;
            }
        }

        private void btnEdit_Click(object sender, RoutedEventArgs e)
        {
            // Reached only from Show, as Create hides the button; the fields already hold the
            // person's values from the constructor, so Edit saves them as shown.
            _winMode = WindowControlMode.Edit;
            RefreshView();
        }

        private void datViewGroups_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (datViewGroups.SelectedIndex > -1)
            {
                // The group dialog opens read-only and modal; its own Edit button can still change
                // and save the group.
                GroupView winGroups = new GroupView((Group)datViewGroups.SelectedItem, WindowControlMode.Show);
                winGroups.ShowDialog();

                // Reloads both lists in the current mode after the child dialog closes; in Edit
                // mode this runs ActivateEditMode again, which only repeats the same settings.
                RefreshView();
            }
        }

        private void datViewFamily_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (datViewFamily.SelectedIndex > -1)
            {
                // Same pattern as the group grid: the family opens read-only, then both membership
                // lists are reloaded.
                FamilyView winFamily = new FamilyView((Family)datViewFamily.SelectedItem, WindowControlMode.Show);
                winFamily.ShowDialog();

                RefreshView();
            }
        }



    }
}
