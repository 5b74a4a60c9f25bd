/*
 * Main window whose image tiles each open a new, non-modal list window; repeated clicks open
 * further instances.
 */
using System.Windows;
using System.Windows.Input;

using MyChurchManager.Tools;
using MyChurchManager.Views;
using MyChurchManager.Controller;

namespace MyChurchManager
{
    public partial class Start : Window
    {
        public Start()
        {
            InitializeComponent();

            // Check, which language should be used:
            Window wnd = this;
            // The language key is fixed here rather than read from ConfigurationCtrl as
            // PeopleListView does, so this window always merges the English dictionary.
            LanguageCtrl.Instance.SetWindowLanguage(ref wnd, "english");
        }

        private void imgPerson_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Show returns at once, so this window stays usable while the list is open.
            PeopleListView peopleView = new PeopleListView();
            peopleView.Show();
        }

        private void imgGroups_MouseDown(object sender, MouseButtonEventArgs e)
        {
            GroupListView groupsView = new GroupListView();
            groupsView.Show();
        }

        private void imgFamilies_MouseDown(object sender, MouseButtonEventArgs e)
        {
            FamilyListView familyView = new FamilyListView();
            familyView.Show();
        }

        private void imgCalendar_MouseDown(object sender, MouseButtonEventArgs e)
        {
            EventListView eventView = new EventListView();
            eventView.Show();
        }

        private void imgBirthdays_MouseDown(object sender, MouseButtonEventArgs e)
        {
            BirthdayListView birthdaysView = new BirthdayListView();
            birthdaysView.Show();
        }

        private void imgDocuments_MouseDown(object sender, MouseButtonEventArgs e)
        {
            DocumentListView documentsView = new DocumentListView();
            documentsView.Show();
        }
    }
}
