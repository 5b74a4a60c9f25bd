/*
 * Modal picker that lists every person returned by DatabaseCtrl.GetPeople and hands one back
 * through SelectedPerson. OK and a double-click on a row both store the selected row and close the
 * window. With no row selected they do nothing, and Cancel closes while leaving SelectedPerson
 * null.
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
    /// Interaction logic for PersonSelectView.xaml
    /// </summary>
    public partial class PersonSelectView : Window
    {
        /// <summary>
        /// Null until a row is confirmed; callers check it after ShowDialog returns.
        /// </summary>
        private Person person;

        public Person SelectedPerson
        {
            get
            {
                return person;
            }
        }


        public PersonSelectView()
        {
            InitializeComponent();

            datView.ItemsSource = DatabaseCtrl.Instance.GetPeople();
            datView.Items.Refresh();
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            if (datView.SelectedIndex > -1)
            {
                person = (Person)datView.SelectedItem;
                this.Close();
            }
        }


        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

       

        /// <summary>
        /// Same rule as btnOk_Click: without a selected row the window stays open.
        /// </summary>
        private void datView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (datView.SelectedIndex > -1)
            {
                person = (Person)datView.SelectedItem;
                this.Close();
            }
        }
    }
}
