/*
 * Scans the sources for resource keys and checks that each one is defined in both language
 * dictionaries. No database is involved, so the class does not derive from DatabaseTest.
 */
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Xunit;

namespace MyChurchManager.Tests
{
    public class LanguageTests
    {
        /// <summary>
        /// CallerFilePath supplies the path of this source file at compile time, so src is found
        /// beside the tests folder whatever the working folder is.
        /// </summary>
        static string SourceFolder([CallerFilePath] string path = "")
        {
            return Path.Combine(Path.GetDirectoryName(path), "..", "src");
        }

        [Fact]
        public void EveryResourceKeyStandsInBothDictionaries()
        {
            string src = SourceFolder();
            // Keys come from FindResource("…") calls and {DynamicResource …} markup in .cs and
            // .xaml files. The regex group that matched gives the key.
            var asked = Directory.GetFiles(src, "*.*", SearchOption.AllDirectories)
                .Where(f => f.EndsWith(".cs") || f.EndsWith(".xaml"))
                .SelectMany(f => Regex.Matches(File.ReadAllText(f), @"FindResource\(""([^""]+)""\)|\{DynamicResource (\w+)\}").Cast<Match>())
                .Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value)
                .Distinct().ToList();
            // A known key must be among those found, so a pattern that matched nothing cannot pass
            // with an empty list.
            Assert.Contains("msg_bad_event", asked);

            XNamespace x = "http://schemas.microsoft.com/winfx/2006/xaml";
            foreach (var language in new[] { "English", "Deutsch" })
            {
                var keys = XDocument.Load(Path.Combine(src, "Resources", "Languages", language + ".xaml"))
                    .Root.Elements().Select(e => (string)e.Attribute(x + "Key"));
                // Every key asked for must appear as an x:Key in each dictionary. Keys that appear
                // only in a dictionary are allowed.
                Assert.Empty(asked.Except(keys));
            }
        }
    }
}
