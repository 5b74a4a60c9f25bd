using System.Windows;
using MyChurchManager.Model;
using MyChurchManager.Tools;
using MyChurchManager.Controller;

namespace MyChurchManager
{
    /// <summary>
    /// Interaktionslogik für "App.xaml"
    /// </summary>
    public partial class App : Application
    {
    }
}
