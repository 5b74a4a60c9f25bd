using System.IO;
using System.Globalization;
using System.Threading;
using MyChurchManager.Controller;
using Xunit;

// The controllers are singletons on config.xml, db.obj and docdb.obj in the working folder.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MyChurchManager.Tests
{
    /// <summary>
    /// Each test starts on an empty object database, in the German culture the program's dates
    /// are written in.
    /// </summary>
    public abstract class DatabaseTest
    {
        protected DatabaseCtrl Db = DatabaseCtrl.Instance;

        protected DatabaseTest()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            File.Delete(ConfigurationCtrl.Instance.parameters.DbFile);
        }
    }
}
