/*
 * Window listing every person from DatabaseCtrl in a grid, translated by LanguageCtrl from the
 * configured language. Adding opens a modal PersonView and deleting asks for confirmation, each
 * reloading the grid afterwards; editing and viewing open non-modal windows and reload nothing.
 */
using System.Windows;
using System.Windows.Input;
using MyChurchManager.Tools;
using MyChurchManager.Model;
using MyChurchManager.Controller;

namespace MyChurchManager.Views
{
    public partial class PeopleListView : Window
    {
        public PeopleListView()
        {
            InitializeComponent();
            
            // ESC -> Leave
            this.PreviewKeyDown += new KeyEventHandler(HandleEsc);

            // Check, which language should be used:
            Window wnd = this;
            // Must run before any FindResource call, since the message texts come from the
            // language dictionary merged here.
            LanguageCtrl.Instance.SetWindowLanguage(ref wnd, ConfigurationCtrl.Instance.parameters.Language);

            //Refresh Table
            RefreshView();
        }
        /// <summary>
        /// Attached to PreviewKeyDown, so Escape closes the window before focused controls see the
        /// key.
        /// </summary>
        private void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                Close();
            }//if(keydown)
        }
        private void RefreshView()
        {
            // Rebinds to whatever GetPeople returns, and Items.Refresh redraws rows even when the
            // same list object comes back.
            datView.ItemsSource = DatabaseCtrl.Instance.GetPeople();
            datView.Items.Refresh();
        }
        private void btnAddPerson_Click(object sender, RoutedEventArgs e)
        {
            PersonView personView = new PersonView(null, WindowControlMode.Create);
            personView.ShowDialog();

            RefreshView();
        }

        private void btnDelPerson_Click(object sender, RoutedEventArgs e)
        {
            // The confirmation appears only when a row is selected, because && skips the dialog
            // otherwise.
            if (datView.SelectedIndex > -1 &&
                MessageBox.Show((string)this.FindResource("msg_del_person"), (string)this.FindResource("msg_del_person_title"), MessageBoxButton.YesNo, MessageBoxImage.Question) ==
                    MessageBoxResult.Yes)
            {
                DatabaseCtrl.Instance.RemovePerson((Person)datView.SelectedItem);

                RefreshView();
            }
        }

        private void btnEditPerson_Click(object sender, RoutedEventArgs e)
        {
            if (datView.SelectedIndex > -1)
            {
                PersonView personView = new PersonView((Person)datView.SelectedItem, WindowControlMode.Edit);
                personView.Show();
            }
        }

        private void datView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (datView.SelectedIndex > -1)
            {
                PersonView personView = new PersonView((Person)datView.SelectedItem, WindowControlMode.Show);
                personView.Show();
            }
        }
    }
}
