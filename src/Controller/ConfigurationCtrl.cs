/*
 * Keeps the application settings as one Parameters object, loaded from and saved to an XML file
 * with SharpSerializer. The single instance comes from SingletonBase, which calls the private
 * constructor the first time Instance is read. That constructor reads config.xml from the working
 * directory; when the file is absent, it writes one filled with defaults. LoadConfig replaces both
 * the file name and the parameters, so a later SaveConfig writes to the file that was last loaded.
 */
using System.Linq;
using MyChurchManager.Tools;
using Polenter.Serialization;
using System.IO;



namespace MyChurchManager.Controller
{
    public sealed class ConfigurationCtrl : SingletonBase<ConfigurationCtrl>
    {
        /// <summary>
        /// Static lock shared by LoadConfig and SaveConfig, so a load and a save never interleave
        /// on cfgFileName and parameters.
        /// </summary>
        private static object lockObj = new object();

        public Parameters parameters;
        string cfgFileName = "config.xml";

        private ConfigurationCtrl()
        {
            // SharpSerializer
            SharpSerializer serializer = new SharpSerializer();

            // check if configuration file exists
            if (File.Exists(cfgFileName))
            {
                parameters = (Parameters)serializer.Deserialize(cfgFileName);
            }
            else
            {
                // Defaults for a first run; they are written straight back so the next start reads
                // the same values from the file.
                parameters = new Parameters();
                parameters.DbFile = "db.obj";
                parameters.DocDbFile = "docdb.obj";
                parameters.Language = "english";
                parameters.BirthdayEntryCount = 10;

                serializer.Serialize(parameters, cfgFileName);
            }
        }


        /// <summary>
        /// load configuration from xml file
        /// </summary>
        public void LoadConfig(string xmlFile)
        {
            lock (lockObj)
            {
                cfgFileName = xmlFile;

                // SharpSerializer
                SharpSerializer serializer = new SharpSerializer();

                parameters = (Parameters)serializer.Deserialize(cfgFileName);
            }
        }


        /// <summary>
        /// save configuration to xml file
        /// </summary>
        public void SaveConfig()
        {
            lock (lockObj)
            {
                // SharpSerializer
                SharpSerializer serializer = new SharpSerializer();

                serializer.Serialize(parameters, cfgFileName);
            }

        }





        /// <summary>
        /// This class contains the configuration parameters.
        /// </summary>
        public class Parameters
        {
            public string DbFile { get; set; }
            public string DocDbFile { get; set; }
            public string Language { get; set; }
            public int BirthdayEntryCount { get; set; }
        }



    }

}
