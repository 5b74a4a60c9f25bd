/*
 * Window for viewing, editing or creating a calendar event. The constructor copies a passed Event
 * into the controls, parsing its stored date and color strings. RefreshView then sets the title
 * and unlocks the controls for Edit and Create. On OK the times are checked, and in Edit or Create
 * the form is written into the held Event and saved through DatabaseCtrl.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

using MyChurchManager;
using MyChurchManager.Tools;
using MyChurchManager.Controller;
using MyChurchManager.Model;

namespace MyChurchManager.Views
{
    /// <summary>
    /// Interaction logic for EventView.xaml
    /// </summary>
    public partial class EventView : Window
    {
        /// <summary>
        /// Default instance that Create mode fills in and saves; Edit and Show replace it with the
        /// passed Event.
        /// </summary>
        private MyChurchManager.Model.Event _event = new MyChurchManager.Model.Event("", "", "", "01.01.2000", "02.01.2000", "");
        WindowControlMode _winMode;

        public EventView(MyChurchManager.Model.Event event_, WindowControlMode winMode)
        {
            // set language
            InitializeComponent();
            this.PreviewKeyDown += new KeyEventHandler(HandleEsc);

            Window dialog = this;
            LanguageCtrl.Instance.SetWindowLanguage(ref dialog, ConfigurationCtrl.Instance.parameters.Language);

            _winMode = winMode;
            if (event_ != null)
            {
                _event = event_;
                txtTitle.Text = event_.Title;
                txtLocation.Text = event_.Location;
                txtDescription.Text = event_.Description;
                // Stored times are text parsed with the current culture, so they must be in a form
                // DateTime.Parse accepts or the constructor throws.
                dtFrom.Value = DateTime.Parse(event_.FromDateTime);
                dtTill.Value = DateTime.Parse(event_.TillDateTime);
                // The color text must be in a form ColorConverter understands, such as a named
                // color or a hex value like #FF0000FF.
                colColor.SelectedColor = (Color)ColorConverter.ConvertFromString(event_.Color);
            }
            // aktualisiere die Ansicht
            RefreshView();
        }

        void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
                this.Close();

        }

        /// <summary>
        /// Makes the text fields editable, enables the date and color pickers and gives all of them
        /// a one-pixel border; the Edit button is collapsed because the window is already editing.
        /// </summary>
        private void ActivateEditMode()
        {
            Thickness borderVisibility = new Thickness(1);

            this.btnEdit.Visibility = Visibility.Collapsed;

            this.txtTitle.IsReadOnly = false;
            this.txtTitle.BorderThickness = borderVisibility;

            this.txtLocation.IsReadOnly = false;
            this.txtLocation.BorderThickness = borderVisibility;

            this.txtDescription.IsReadOnly = false;
            this.txtDescription.BorderThickness = borderVisibility;

            this.dtFrom.IsEnabled = true;
            this.dtFrom.BorderThickness = borderVisibility;

            this.dtTill.IsEnabled = true;
            this.dtTill.BorderThickness = borderVisibility;

            this.colColor.IsEnabled = true;
            this.colColor.BorderThickness = borderVisibility;
        }

        /// <summary>
        /// aktualisiere die Ansicht
        /// </summary>
        private void RefreshView()
        {
            switch (_winMode)
            {
                case WindowControlMode.Show:
                    // Show mode leaves the controls as the markup defines them.
                    this.Title = (string)FindResource("event") + _event.Title;
                    break;
                case WindowControlMode.Edit:
                    this.Title = (string)FindResource("event_edit");
                    ActivateEditMode();
                    break;
                case WindowControlMode.Create:
                    this.Title = (string)FindResource("event_new");
                    this.btnEdit.Visibility = Visibility.Collapsed;
                    ActivateEditMode();
                    break;
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void btnEdit_Click(object sender, RoutedEventArgs e)
        {
            _winMode = WindowControlMode.Edit;
            this.RefreshView();
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            // A start after the end shows a warning and keeps the window open with nothing saved;
            // equal times pass.
            if (this.dtFrom.Value > this.dtTill.Value)
                MessageBox.Show((string)FindResource("msg_bad_event"), (string)FindResource("msg_bad_event_title"), MessageBoxButton.OK, MessageBoxImage.Hand);
            else
            {

                switch (_winMode)
                {
                    case WindowControlMode.Show:
                        Close();
                        break;
                    case WindowControlMode.Edit:
                        // Writes into the same Event the caller passed in, then saves it.
                        _event.Title = txtTitle.Text;
                        _event.Description = txtDescription.Text;
                        _event.Location = txtLocation.Text;
                        // Times are stored as the pickers' display text, which the constructor
                        // parses back with DateTime.Parse when the event is reopened.
                        _event.FromDateTime = dtFrom.Text;
                        _event.TillDateTime = dtTill.Text;
                        // SelectedColorText is the text that the constructor later converts back
                        // with ColorConverter.
                        _event.Color = colColor.SelectedColorText;
                        DatabaseCtrl.Instance.SaveEvent(_event);
                        Close();
                        break;
                    case WindowControlMode.Create:
                        // An empty title leaves the window open without saving.
                        if (txtTitle.Text.Length > 0)
                        {
                            _event.Title = txtTitle.Text;
                            _event.Description = txtDescription.Text;
                            _event.Location = txtLocation.Text;
                            _event.FromDateTime = dtFrom.Text;
                            _event.TillDateTime = dtTill.Text;
                            _event.Color = colColor.SelectedColorText;
                            // Saves the default instance created when the field was initialised,
                            // now filled from the form.
                            DatabaseCtrl.Instance.SaveEvent(_event);
                            Close();
                        }
                        break;
                }
            }
        }
    }
}
