/*
 * Window listing upcoming birthdays, with an up-down control choosing how many entries to show.
 * The chosen count is loaded from the saved configuration at start and is written back and saved
 * every time the list is refreshed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MyChurchManager.Tools;
using NDatabase.Api.Query;
using MyChurchManager.Controller;


namespace MyChurchManager.Views
{
    /// <summary>
    /// Interaction logic for BirthdayListView.xaml
    /// </summary>
    public partial class BirthdayListView : Window
    {
        public BirthdayListView()
        {
            this.InitializeComponent();
            this.PreviewKeyDown += HandleEsc;

            Window buffer = this;
            // SetWindowLanguage takes the window by ref, and this cannot be passed by ref, so a
            // local copy is passed instead.
            LanguageCtrl.Instance.SetWindowLanguage(ref buffer, ConfigurationCtrl.Instance.parameters.Language);

            upEntries.Value = ConfigurationCtrl.Instance.parameters.BirthdayEntryCount;
        }

        private void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                this.Close();
            }
        }

        void RefreshView()
        {
            // Guards against a call that arrives before the grid has been created.
            if (datBirthdays == null)
                return;

            // Clearing ItemsSource first makes the grid rebind even if the returned list is the
            // same object.
            datBirthdays.ItemsSource = null;
            datBirthdays.ItemsSource = DatabaseCtrl.Instance.GetBirthdayList(DateTime.Now, upEntries.Value.Value);
            datBirthdays.Items.Refresh();
            ConfigurationCtrl.Instance.parameters.BirthdayEntryCount = upEntries.Value.Value;
            ConfigurationCtrl.Instance.SaveConfig();
        }

        private void upEntries_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            RefreshView();
        }
    }
}
