/*
 * Lists every family returned by DatabaseCtrl in the datView grid and opens FamilyView to create,
 * edit or show one. Adding uses a modal FamilyView and reloads the list once it closes. Editing
 * and double-click open a modeless FamilyView on the selected Family object. Deleting asks for
 * confirmation, then removes the family and reloads the list.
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
    /// Interaction logic for FamilyListView.xaml
    /// </summary>
    public partial class FamilyListView : Window
    {
        public FamilyListView()
        {
            // set language
            InitializeComponent();
            // PreviewKeyDown tunnels from the window down to its children, so Escape closes the
            // window even when a child control has focus and would otherwise handle the key.
            this.PreviewKeyDown += new KeyEventHandler(HandleEsc);

            // SetWindowLanguage takes the window by ref, and `this` cannot be passed by ref, so a
            // local copy of the reference is passed instead.
            Window dialog = this;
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
            datView.ItemsSource = DatabaseCtrl.Instance.GetFamilies();
            datView.Items.Refresh();
        }

        private void btnAddFamily_Click(object sender, RoutedEventArgs e)
        {
            FamilyView fv = new FamilyView(null, WindowControlMode.Create);
            // ShowDialog blocks until the FamilyView closes, so the reload below picks up a family
            // that was saved there.
            fv.ShowDialog();
            RefreshView();
        }

        private void btnDelFamily_Click(object sender, RoutedEventArgs e)
        {
            // SelectedIndex is -1 when no row is selected, and then the click does nothing.
            if (datView.SelectedIndex > -1)
            {
                MessageBoxResult res;
                res = MessageBox.Show((string)FindResource("msg_del_family"), (string)FindResource("msg_del_family_title"), MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (res == MessageBoxResult.Yes)
                {
                    // The selected grid item is cast to Family, which holds because the grid is
                    // filled from GetFamilies in RefreshView.
                    DatabaseCtrl.Instance.RemoveFamily((Model.Family)datView.SelectedItem);
                    RefreshView();
                }
            }
        }

        private void btnEditFamily_Click(object sender, RoutedEventArgs e)
        {
            if (datView.SelectedIndex > -1)
            {
                FamilyView fv = new FamilyView((Model.Family)datView.SelectedItem, WindowControlMode.Edit);
                fv.Show();
            }
        }

        private void datView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (datView.SelectedIndex > -1)
            {
                FamilyView fv = new FamilyView((Model.Family)datView.SelectedItem, WindowControlMode.Show);
                fv.Show();
            }
        }
    }
}
