/*
 * Window listing all stored documents, with buttons to add, edit, view and delete them. Adding
 * uses a modal DocumentView and reloads the grid afterwards. Editing and viewing open non-modal
 * windows on the selected Document.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MyChurchManager.Tools;
using NDatabase.Api.Query;
using MyChurchManager.Controller;
using MyChurchManager.Model;

namespace MyChurchManager.Views
{
    /// <summary>
    /// Interaction logic for DocumentListView.xaml
    /// </summary>
    public partial class DocumentListView : Window
    {
        public DocumentListView()
        {
            this.InitializeComponent();
            this.PreviewKeyDown += HandleEsc;

            Window buffer = this;
            LanguageCtrl.Instance.SetWindowLanguage(ref buffer, ConfigurationCtrl.Instance.parameters.Language);

            RefreshView();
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
            // Each call reloads all documents from DatabaseCtrl.
            datView.ItemsSource = DatabaseCtrl.Instance.GetDocuments();
            datView.Items.Refresh();
        }

        private void btnAddDoc_Click(object sender, RoutedEventArgs e)
        {
            DocumentView view = new DocumentView(null, WindowControlMode.Create);
            // Blocks until the dialog closes, so the reload below includes a newly saved document.
            view.ShowDialog();
            RefreshView();
        }

        private void btnDelDoc_Click(object sender, RoutedEventArgs e)
        {
            // Removal needs both a selected row and a Yes answer to the localized confirmation.
            if ((datView.SelectedIndex > -1) && (MessageBox.Show((string)this.FindResource("msg_del_doc"), (string)this.FindResource("msg_del_doc_title"),MessageBoxButton.YesNo,MessageBoxImage.Question) == MessageBoxResult.Yes))
            {
                DatabaseCtrl.Instance.RemoveDocument((Document)datView.SelectedItem);
                RefreshView();
            }
        }

        private void btnEditDoc_Click(object sender, RoutedEventArgs e)
        {
            if (datView.SelectedIndex > -1)
            {
                // The edit window writes into this same Document instance, which raises
                // PropertyChanged for each field it sets.
                DocumentView view = new DocumentView((Document)datView.SelectedItem, WindowControlMode.Edit);
                view.Show();
            }
        }

        private void datView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (datView.SelectedIndex > -1)
            {
                // Show mode starts read-only; the window's Edit button can switch it to edit mode.
                DocumentView view = new DocumentView((Document)datView.SelectedItem, WindowControlMode.Show);
                view.Show();
            }

        }
    }
}
