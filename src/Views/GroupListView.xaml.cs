/*
 * Lists every group returned by DatabaseCtrl in the datView grid and opens GroupView for them.
 * Create opens as a modal dialog and the list reloads afterwards. Edit and Show open as modeless
 * windows on the selected Group. Deleting happens only after a Yes in a confirmation box and is
 * followed by a reload.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using MyChurchManager.Controller;
using MyChurchManager.Tools;
using MyChurchManager.Model;

namespace MyChurchManager.Views
{
    /// <summary>
    /// Interaction logic for GroupListView.xaml
    /// </summary>
    public partial class GroupListView : Window
    {
        public GroupListView()
        {
            // set language
            InitializeComponent();
            // Escape is caught on the tunnelling PreviewKeyDown, so it closes the window whichever
            // control has focus.
            this.PreviewKeyDown += new KeyEventHandler(HandleEsc);

            Window dialog = this;
            // The window is passed through a local variable because SetWindowLanguage takes it by
            // ref.
            LanguageCtrl.Instance.SetWindowLanguage(ref dialog, ConfigurationCtrl.Instance.parameters.Language);

            RefreshView();
        }

        void HandleEsc(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
                this.Close();

        }

        private void RefreshView()
        {
            datView.ItemsSource = DatabaseCtrl.Instance.GetGroups();
            datView.Items.Refresh();
        }

        private void btnAddGroup_Click(object sender, RoutedEventArgs e)
        {
            GroupView gv = new GroupView(null, WindowControlMode.Create);
            // ShowDialog waits for GroupView to close, so the reload runs afterwards and a newly
            // created group appears in the grid.
            gv.ShowDialog();
            RefreshView();
        }

        private void btnDelGroup_Click(object sender, RoutedEventArgs e)
        {
            // With no row selected (SelectedIndex -1) the click is ignored and no confirmation box
            // is shown.
            if (datView.SelectedIndex > -1)
            {
                MessageBoxResult res;
                res = MessageBox.Show((string)FindResource("msg_del_group"), (string)FindResource("msg_del_group_title"), MessageBoxButton.YesNo, MessageBoxImage.Question);
                // Only an explicit Yes removes the group. No leaves both the database and the grid
                // unchanged.
                if (res == MessageBoxResult.Yes)
                {
                    DatabaseCtrl.Instance.RemoveGroup((Group)datView.SelectedItem);
                    RefreshView();
                }
            }
        }

        private void btnEditGroup_Click(object sender, RoutedEventArgs e)
        {
            if (datView.SelectedIndex > -1)
            {
                // The modeless window edits the selected Group while the list stays usable. The
                // list is not reloaded when that window closes.
                GroupView gv = new GroupView((Group)datView.SelectedItem, WindowControlMode.Edit);
                gv.Show();
            }
        }

        private void datView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (datView.SelectedIndex > -1)
            {
                GroupView gv = new GroupView((Group)datView.SelectedItem, WindowControlMode.Show);
                gv.Show();
            }
        }
    }
}
