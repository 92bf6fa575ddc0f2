using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using ExternalItemImporter.classes;
using log4net;
using log4net.Appender;
using log4net.Config;
using Veldabex.BizObjects.DataLayer;

// The import reads the data file from an environment variable and the usage reads Console.In,
// both shared by the whole process.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// One import job in a folder of its own: a copy of the sample data, a job config and a CSV file,
    /// run as the program runs it, with what it logs kept.
    /// </summary>
    internal sealed class ImportRun : IDisposable
    {
        private static readonly MemoryAppender Log = new MemoryAppender();

        static ImportRun()
        {
            BasicConfigurator.Configure(LogManager.GetRepository(typeof(FrameworkLogic).Assembly), Log);
        }

        public readonly string Folder = Path.Combine(Path.GetTempPath(), "import-" + Guid.NewGuid());

        public ImportRun()
        {
            Directory.CreateDirectory(Folder);
            File.Copy(Path.Combine(AppContext.BaseDirectory, "SampleData.xml"), Path.Combine(Folder, "data.xml"));
            Environment.SetEnvironmentVariable(DataStore.PATH_VARIABLE, Path.Combine(Folder, "data.xml"));
        }

        /// <summary>
        /// Writes a job config for the sample mandator with this mode, the columns in this order
        /// and no header row; settings given as "key=value" are added or replace these.
        /// </summary>
        public string Config(string mode, params string[] settings)
        {
            Dictionary<string, string> values = new Dictionary<string, string>
            {
                { "MandatorName", "Demo" }, { "Mode", mode }, { "HasHeaderRow", "false" }, { "CSVSeparator", ";" },
                { "Column.CodeKey", "0" }, { "Column.ItemType", "1" }, { "Column.Title", "2" }, { "Column.StartDate", "3" },
                { "Column.EndDate", "4" }, { "Column.UserName", "5" }, { "Column.UserStartDate", "6" }, { "Column.UserEndDate", "7" },
                { "Column.ExternalItemCategory", "8" }
            };
            foreach (string setting in settings)
                values[setting.Split('=')[0]] = setting.Split('=')[1];

            string path = Path.Combine(Folder, "job.config");
            File.WriteAllText(path, "<configuration><appSettings>"
                + string.Concat(values.Select(v => "<add key=\"" + v.Key + "\" value=\"" + v.Value + "\" />"))
                + "</appSettings></configuration>");
            return path;
        }

        public string Csv(params string[] lines)
        {
            string path = Path.Combine(Folder, "items.csv");
            File.WriteAllLines(path, lines);
            return path;
        }

        /// <summary>
        /// Writes the config and the CSV and runs the import on them.
        /// </summary>
        public int Import(string mode, params string[] lines)
        {
            return Run("-c=" + Config(mode), "-i=" + Csv(lines));
        }

        public int Run(params string[] args)
        {
            Log.Clear();
            Console.SetIn(new StringReader(""));
            return FrameworkLogic.Main(new ExternalItemImportLogic(args));
        }

        public string Messages
        {
            get { return string.Join("\n", Log.GetEvents().Select(e => e.Level + " " + e.RenderedMessage)); }
        }

        public DataTable Table(string name)
        {
            return DataStore.Load().Tables[name];
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable(DataStore.PATH_VARIABLE, null);
            Directory.Delete(Folder, true);
        }
    }
}
