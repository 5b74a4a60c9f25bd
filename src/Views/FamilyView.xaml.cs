/*
 * Shows one family's fields and members in a window that runs in Show, Edit or Create mode. The
 * constructor fills the text boxes from the passed Family. RefreshView then binds the member grid
 * to _family and sets the title and editability from _winMode. On OK, Edit writes the text boxes
 * back into that same Family object and saves it. Create instead builds a new Family from the text
 * boxes and copies in the members that were picked into the blank _family. Adding and removing
 * members changes only _family's list in memory, and the Edit button switches a shown family into
 * Edit mode.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using MyChurchManager;
using MyChurchManager.Tools;
using MyChurchManager.Model;
using MyChurchManager.Controller;

namespace MyChurchManager.Views
{
    /// <summary>
    /// Interaction logic for FamilyView.xaml
    /// </summary>
    public partial class FamilyView : Window
    {
        /// <summary>
        /// Blank family for Create mode. Create saves a separately built Family from the text
        /// boxes, with the members picked into this instance.
        /// </summary>
        private Model.Family _family = new Family("", "", "", "", "", "", "", "");
        /// <summary>
        /// Holds the current mode. It starts as the constructor argument and changes only when
        /// btnEdit_Click sets it to Edit.
        /// </summary>
        private WindowControlMode _winMode;
        public FamilyView(Family family, WindowControlMode winMode)
        {
            // set language
            InitializeComponent();
            this.PreviewKeyDown += new KeyEventHandler(HandleEsc);

            Window dialog = this;
            LanguageCtrl.Instance.SetWindowLanguage(ref dialog, ConfigurationCtrl.Instance.parameters.Language);

            _winMode = winMode;
            // A null family, as passed by the list for Create, keeps the blank field value, so
            // members can still be added to it before saving.
            if (family != null)
            {
                _family = family;
                txtFamilyname.Text = _family.Familyname;
                txtAdditional.Text = _family.Additional;
                
                txtCity.Text = _family.City;
                txtNumber.Text = _family.Number;
                txtPhone.Text = _family.Phone;
                txtRemark.Text = _family.Remark;
                txtStreet.Text = _family.Street;
                txtZip.Text = _family.ZIP;
            }
            // aktualisiere die Ansicht
            RefreshView();
        }

        void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
                this.Close();

        }

        private void RefreshView()
        {
            if (_family != null)
            {
                datView.ItemsSource = _family.FamilyMembers;
                datView.Items.Refresh();
            }
            switch (_winMode)
            {
                case WindowControlMode.Show:
                    // In Show mode ActivateEditMode is not called, so the text boxes are not made
                    // editable and the member tools are not enabled here.
                    this.Title = (string)FindResource("family") + ": " + _family.Familyname;
                    break;
                case WindowControlMode.Edit:
                    this.Title = (string)FindResource("family_edit");
                    // RefreshView runs again after every member change, so in Edit and Create mode
                    // ActivateEditMode is applied again each time. Repeating it only sets the same
                    // values again.
                    ActivateEditMode();
                    break;
                case WindowControlMode.Create:
                    this.Title = (string)FindResource("family_new");
                    this.btnEdit.Visibility = Visibility.Collapsed;
                    ActivateEditMode();
                    break;
            }
        }

        private void ActivateEditMode()
        {
            // A one-pixel border marks each text box as editable once its IsReadOnly flag is
            // cleared below.
            Thickness borderVisibility = new Thickness(1);

            this.btnEdit.Visibility = Visibility.Collapsed;

            this.txtFamilyname.IsReadOnly = false;
            this.txtFamilyname.BorderThickness = borderVisibility;

            this.txtAdditional.IsReadOnly = false;
            this.txtAdditional.BorderThickness = borderVisibility;

            this.txtCity.IsReadOnly = false;
            this.txtCity.BorderThickness = borderVisibility;

            this.txtNumber.IsReadOnly = false;
            this.txtNumber.BorderThickness = borderVisibility;

            this.txtPhone.IsReadOnly = false;
            this.txtPhone.BorderThickness = borderVisibility;

            this.txtRemark.IsReadOnly = false;
            this.txtRemark.BorderThickness = borderVisibility;

            this.txtStreet.IsReadOnly = false;
            this.txtStreet.BorderThickness = borderVisibility;

            this.txtZip.IsReadOnly = false;
            this.txtZip.BorderThickness = borderVisibility;

            // toolPeople is made enabled and visible only in this method, so in Show mode it keeps
            // the state set by the XAML.
            this.toolPeople.IsEnabled = true;
            this.toolPeople.Visibility = Visibility.Visible;
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            switch (_winMode)
            {
                case WindowControlMode.Show:
                    Close();
                    break;
                case WindowControlMode.Edit:
                    // Edit writes into the Family object passed to the constructor. From the list
                    // windows that object is the selected grid item itself, so the list's own item
                    // changes as well.
                    _family.Additional = txtAdditional.Text;
                    _family.City = txtCity.Text;
                    _family.Familyname = txtFamilyname.Text;
                    _family.Number = txtNumber.Text;
                    _family.Phone = txtPhone.Text;
                    _family.Remark = txtRemark.Text;
                    _family.Street = txtStreet.Text;
                    _family.ZIP = txtZip.Text;
                    DatabaseCtrl.Instance.SaveFamily(_family);
                    Close();
                    break;
                case WindowControlMode.Create:
                    // An empty family name leaves the window open with nothing saved. Any other
                    // text passes, even a single space (Length 1).
                    if (txtFamilyname.Text.Length > 0)
                    {
                          Family newFamily = new Family(txtFamilyname.Text,
                                                txtPhone.Text,
                                                txtStreet.Text,
                                                txtAdditional.Text,
                                                txtNumber.Text,
                                                txtCity.Text,
                                                txtZip.Text,
                                                txtRemark.Text);
                          // Members picked while creating are held in the blank _family. They are
                          // copied one by one into the new Family before it is saved.
                          foreach (Person member in _family.FamilyMembers) newFamily.AddMember(member);

                          DatabaseCtrl.Instance.SaveFamily(newFamily);
                          Close();
                    }
                    break;
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void btnEdit_Click(object sender, RoutedEventArgs e)
        {
            // Switching the mode and refreshing makes the fields editable. A later OK then takes
            // the Edit branch and saves.
            _winMode = WindowControlMode.Edit;
            RefreshView();
        }

        private void btnAddPerson_Click(object sender, RoutedEventArgs e)
        {
            PersonSelectView ps = new PersonSelectView();
            ps.ShowDialog();
            // A null SelectedPerson leaves the member list unchanged.
            if (ps.SelectedPerson != null)
            {
                // No database call is made here. SaveFamily is called only from btnOk_Click, in
                // Edit and Create mode.
                _family.AddMember(ps.SelectedPerson);
                RefreshView();
            }
        }

        private void btnDelPerson_Click(object sender, RoutedEventArgs e)
        {
            if (datView.SelectedIndex > -1)
            {
                MessageBoxResult res;
                res = MessageBox.Show((string)FindResource("msg_del_person_from_family"), (string)FindResource("msg_del_person_title"), MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (res == MessageBoxResult.Yes)
                {
                    // The member is removed by its ID taken from the selected row, not by object
                    // reference.
                    _family.RemoveMember(((Person)datView.SelectedItem).GetID());
                    RefreshView();
                }
            }
        }
    }
}
