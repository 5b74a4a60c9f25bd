/*
 * Loads a language resource dictionary into a WPF window, choosing the file by a language key; the
 * lock serializes calls made through the shared instance.
 */
using MyChurchManager.Tools;
using System;
using System.Windows;

namespace MyChurchManager.Controller
{
    public sealed class LanguageCtrl : SingletonBase<LanguageCtrl>
    {
        private static object lockObj = new object();
        private LanguageCtrl()
        {
        }

        public void SetWindowLanguage(ref Window window, string language)
        {
            lock (lockObj)
            {
                ResourceDictionary dict = new ResourceDictionary();
                // Only the exact text "deutsch" selects German; any other key, including null or
                // "Deutsch", falls back to English.
                switch (language)
                {
                    case "deutsch":
                        dict.Source = new Uri("..\\Resources\\Languages\\Deutsch.xaml", UriKind.Relative);
                        break;
                    case "english":
                        dict.Source = new Uri("..\\Resources\\Languages\\English.xaml", UriKind.Relative);
                        break;
                    default:
                        dict.Source = new Uri("..\\Resources\\Languages\\English.xaml", UriKind.Relative);
                        break;
                }//switch(language)
                // Each call appends another dictionary rather than replacing one.
                window.Resources.MergedDictionaries.Add(dict);
            }//lock(...)
        }
    }
}
