/*
 * Window showing the events for a day, week or month around the date picked in a calendar, grouped
 * by start date. Changing the selected date, the displayed month or the view mode each reloads the
 * list from DatabaseCtrl. New events open in a modal dialog and the list reloads when it closes;
 * viewing and editing open non-modal EventView windows on the selected event.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using MyChurchManager.Tools;
using NDatabase.Api.Query;
using MyChurchManager.Controller;
using MyChurchManager.Model;


namespace MyChurchManager.Views
{
    /// <summary>
    /// Interaction logic for CalendarView.xaml
    /// </summary>
    public partial class EventListView : Window
    {
        /// <summary>
        /// Current result set; RefreshView replaces it with the list returned for the chosen view
        /// mode.
        /// </summary>
        private List<Model.Event> events = new List<Event>();

        public EventListView()
        {
            this.InitializeComponent();
            this.PreviewKeyDown += HandleEsc;

            Window buffer = this;
            LanguageCtrl.Instance.SetWindowLanguage(ref buffer, ConfigurationCtrl.Instance.parameters.Language);


            // Selects the first view mode so that RefreshView finds a selected combo item to read.
            cboViewMode.SelectedIndex = 0;
            RefreshView();
        }

        void RefreshView()
        {
            DateTime SelectedDate;

            // With no selection the nullable SelectedDate formats as an empty string, so the date
            // of the displayed month is used instead.
            if (!calCalendar.SelectedDate.ToString().Equals(""))
            {
                DateTime.TryParse(calCalendar.SelectedDate.ToString(), out SelectedDate);
            }
            else
            {
                SelectedDate = calCalendar.DisplayDate;
            }

            events.Clear();
            // Modes are matched against the localized resource strings, so the combo items'
            // content must come from the same resources; if none matches, the list stays empty.
            String ViewMode = ((ComboBoxItem)cboViewMode.SelectedItem).Content.ToString();
            if (ViewMode.Equals((string)FindResource("day_view")))
            {
                events = DatabaseCtrl.Instance.GetEventsOfDay(SelectedDate);
            }
            else if (ViewMode.Equals((string)FindResource("week_view")))
            {
                events = DatabaseCtrl.Instance.GetEventsOfWeek(SelectedDate);
            }
            else if (ViewMode.Equals((string)FindResource("month_view")))
            {
                events = DatabaseCtrl.Instance.GetEventsOfMonth(SelectedDate);
            }

            ListCollectionView members = new ListCollectionView(events);
            // Groups the rows by the event's start-date property, whose name Event supplies.
            members.GroupDescriptions.Add(new PropertyGroupDescription(Event.GetFromDatePropertyName));

            datEvents.ItemsSource = members;
            datEvents.Items.Refresh();

        }

        private void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                this.Close();
            }
        }

        private void datEvents_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (datEvents.SelectedIndex > -1)
            {
                // Show mode opens a separate window on each double-click without blocking this
                // one.
                EventView view = new EventView((Event)datEvents.SelectedItem, WindowControlMode.Show);
                view.Show();
            }
        }

        private void calCalendar_SelectedDatesChanged(object sender, SelectionChangedEventArgs e)
        {
            RefreshView();
        }

        private void calCalendar_DisplayDateChanged(object sender, CalendarDateChangedEventArgs e)
        {
            RefreshView();
        }

        private void cboViewMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            RefreshView();
        }

        private void btnNewEvent_Click(object sender, RoutedEventArgs e)
        {
            // Modal, so RefreshView runs only after the dialog closes and picks up a newly saved
            // event.
            EventView view = new EventView(null, WindowControlMode.Create);
            view.ShowDialog();
            RefreshView();
        }

        private void btnRemoveEvent_Click(object sender, RoutedEventArgs e)
        {
            // Deletes only when a row is selected and the user answers Yes to the localized
            // confirmation.
            if ((datEvents.SelectedIndex > -1) && (MessageBox.Show((string)this.FindResource("msg_del_event"), (string)this.FindResource("msg_del_event_title"), MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes))
            {
                DatabaseCtrl.Instance.RemoveEvent((Event)datEvents.SelectedItem);
                RefreshView();
            }
        }

        private void btnEditEvent_Click(object sender, RoutedEventArgs e)
        {
            if (datEvents.SelectedIndex > -1)
            {
                // The edit window writes its changes into the selected Event object itself.
                EventView view = new EventView((Event)datEvents.SelectedItem, WindowControlMode.Edit);
                view.Show();
            }
        }
    }
}
