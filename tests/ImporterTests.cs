/*
 * Drives the importer end to end through ImportRun. Each test writes a job config and a CSV, runs
 * them with command-line style arguments, then checks the exit code, the logged messages and the
 * rows left in the Item, Object and Assignment tables. The exit codes asserted are 0 for the clean
 * runs, 1 for a bad cell or a warning, and 9 for usage output and for errors such as an unknown
 * mandator, an unknown user or a conflicting tag. Tags and Assignments turn table rows into
 * strings so a whole result compares in one assertion.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using CsvUserImport.ResourceObjects;
using Veldabex.BizObjects.DataLayer;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Runs the importer as its Main does. The default job config maps the columns CodeKey;
    /// ItemType; Title; StartDate; EndDate; UserName; UserStartDate; UserEndDate;
    /// ExternalItemCategory.
    /// </summary>
    public class ImporterTests
    {
        /// <summary>
        /// Usage ends with 9 for an explicit -?, even next to valid options, and also when only a
        /// config is given.
        /// </summary>
        [Theory]
        [InlineData("-?")]
        [InlineData("-c=job.config")]
        [InlineData("-c=job.config", "-i=items.csv", "-?")]
        public void UsageShowsTheJobsOwnArgumentsAndEndsWith9(params string[] args)
        {
            using ImportRun run = new ImportRun();
            // Console output is captured so the usage text can be inspected, and the original
            // writer is kept to put back afterwards.
            StringWriter output = new StringWriter();
            TextWriter console = Console.Out;
            Console.SetOut(output);
            try
            {
                Assert.Equal(9, run.Run(args));
            }
            finally
            {
                // Restored in finally so that a failing assertion does not leave later tests
                // writing into this StringWriter.
                Console.SetOut(console);
            }
            Assert.Contains("Usage:", output.ToString());
            // The usage text lists the job's own -u option, not only the generic ones.
            Assert.Contains("-u: the user which should be used", output.ToString());
        }

        [Fact]
        public void UnknownMandatorIsLoggedAndEndsWith9()
        {
            using ImportRun run = new ImportRun();
            // Config takes the mode first, then key=value settings that override the default job
            // config; this name matches no mandator in the store.
            string config = run.Config("CreateItemsOnly", "MandatorName=Nobody");

            Assert.Equal(9, run.Run("-c=" + config, "-i=" + run.Csv("FS-01;1;Fire safety;2027-03-01;2027-03-31;;;;")));
            Assert.Contains("ERROR Mandator Nobody not found.", run.Messages);
            // An unknown mandator stops the run before any item is written.
            Assert.Empty(run.Table("Item").Rows);
        }

        [Fact]
        public void CreateItemsOnlyCreatesOneItemATagWithTheRowsFields()
        {
            using ImportRun run = new ImportRun();
            // Maps the extra columns 9 to 18 of the rows below onto the item's optional fields.
            string config = run.Config("CreateItemsOnly", "Column.Description=9", "Column.TitleForLearner=10", "Column.LearningTarget=11",
                "Column.Location=12", "Column.LearningDuration=13", "Column.Organizer=14", "Column.EduCationCard=15",
                "Column.EducationTime=16", "Column.LearningType=17", "Column.LearningContent=18");
            // Two rows share FS-01, so two items are expected, and the FS-01 item keeps the first
            // row's field values.
            string csv = run.Csv(
                "FS-01;1;Fire safety;2027-03-01;2027-03-31;anna;;;Safety;Exits;Fire!;Know exits;Hall A;4;Safety office;1;90;2;Video",
                "FS-01;1;Fire safety;2027-03-01;2027-03-31;ben;;;Safety;;;;;;;;;;",
                "FA-02;1;First aid;2027-04-01;2027-04-02;;;;;;;;;;;;;;");

            Assert.Equal(0, run.Run("-c=" + config, "-i=" + csv));

            DataTable items = run.Table("Item");
            Assert.Equal(new[] { "FS-01", "FA-02" }, Tags(run));
            DataRow item = items.Rows[0];
            // Cells arrive as strings and come back typed: "2027-03-01" becomes a DateTime and the
            // item type "1" an int.
            Assert.Equal(new object[] { 1, "Fire safety", "Fire!", "Exits", new DateTime(2027, 3, 1), new DateTime(2027, 3, 31) },
                new[] { item["itemType"], item["title"], item["titleForLearners"], item["description"], item["startDate"], item["endDate"] });
            // Column 13 "4" stays the string courseUnits, while 15 "1" becomes true, 16 "90" the
            // int 90 and 17 "2" the learningTypeId 2.
            Assert.Equal(new object[] { "Know exits", "Hall A", "4", "Safety office", true, 90, 2, "Video" },
                new[] { item["learningTarget"], item["location"], item["courseUnits"], item["organizer"], item["isVisibleInEducationCard"],
                    item["educationTime"], item["learningTypeId"], item["learningContent"] });
            // The Safety category links the item to the first Object row.
            Assert.Equal(run.Table("Object").Rows[0]["id"], item["externalItemCategoryId"]);
            // The user names in the rows are ignored in this mode.
            Assert.Empty(run.Table("Assignment").Rows);
        }

        [Fact]
        public void AnExistingTagIsReusedForItsTypeAndAnErrorForAnother()
        {
            using ImportRun run = new ImportRun();
            Assert.Equal(0, run.Import("CreateItemsOnly", "FS-01;1;Fire safety;2027-03-01;2027-03-31;;;;"));

            // FS-01 with type 1 again reuses the stored item; FS-01 with type 2 is rejected, so
            // the run ends with 9 and no second item is added.
            Assert.Equal(9, run.Import("CreateItemsOnly",
                "FS-01;1;Fire safety;2027-03-01;2027-03-31;;;;",
                "FS-01;2;Fire safety;2027-03-01;2027-03-31;;;;"));
            Assert.Single(run.Table("Item").Rows);
            Assert.Contains("already an existing item in the VELDABEX with the given tag 'FS-01'", run.Messages);
        }

        [Fact]
        public void CreateItemWithAssignmentAssignsEachUserWithTheirDatesOrTheItems()
        {
            using ImportRun run = new ImportRun();

            // anna's row has her own dates; ben's are empty, so his assignment takes the item's
            // 2027-03-01 to 2027-03-31. The expected user ids are 2 for anna and 3 for ben.
            Assert.Equal(0, run.Import("CreateItemWithAssignment",
                "FS-01;1;Fire safety;2027-03-01;2027-03-31;anna;2027-03-10;2027-03-12;",
                "FS-01;1;Fire safety;2027-03-01;2027-03-31;ben;;;"));

            Guid itemId = (Guid)run.Table("Item").Rows.Cast<DataRow>().Single()["id"];
            Assert.Equal(new[] { $"{itemId} 2 2027-03-10 2027-03-12", $"{itemId} 3 2027-03-01 2027-03-31" }, Assignments(run));
        }

        [Fact]
        public void AnUnknownUserDropsItsRowAndEndsWith9()
        {
            using ImportRun run = new ImportRun();

            // The unknown user drops its whole FS-01 row, item included, while FA-02 is still
            // imported; the run still ends with 9.
            Assert.Equal(9, run.Import("CreateItemWithAssignment",
                "FS-01;1;Fire safety;2027-03-01;2027-03-31;nobody;;;",
                "FA-02;1;First aid;2027-04-01;2027-04-02;anna;;;"));

            Assert.Equal(new[] { "FA-02" }, Tags(run));
            Assert.Single(run.Table("Assignment").Rows);
            // Row indexes in messages count data rows from 0.
            Assert.Contains("The user 'nobody' with the row index '0' couldn't be found", run.Messages);
        }

        [Fact]
        public void AUserAlreadyAssignedIsAWarning()
        {
            using ImportRun run = new ImportRun();
            Assert.Equal(0, run.Import("CreateItemWithAssignment", "FS-01;1;Fire safety;2027-03-01;2027-03-31;anna;;;"));

            // Repeating the same assignment adds no row and ends with 1, with a warning rather
            // than an error.
            Assert.Equal(1, run.Import("CreateItemWithAssignment", "FS-01;1;Fire safety;2027-03-01;2027-03-31;anna;;;"));
            Assert.Single(run.Table("Assignment").Rows);
            Assert.Contains("WARN Given user with the userId '2' is already booked", run.Messages);
        }

        [Fact]
        public void AssignItemUserAssignsToExistingItemsAndCreatesNone()
        {
            using ImportRun run = new ImportRun();
            // The item has to exist before AssignItemUser can find it by its tag.
            Assert.Equal(0, run.Import("CreateItemsOnly", "FS-01;5;Fire safety;2027-03-01;2027-03-31;;;;"));

            // Only the tag and user columns are filled, so the assignment takes the stored item's
            // dates. XX-99 has no item and none is created, yet the run still ends with 0.
            Assert.Equal(0, run.Import("AssignItemUser", "FS-01;;;;;anna;;;", "XX-99;;;;;ben;;;"));

            Guid itemId = (Guid)run.Table("Item").Rows.Cast<DataRow>().Single()["id"];
            Assert.Equal(new[] { $"{itemId} 2 2027-03-01 2027-03-31" }, Assignments(run));
            Assert.Contains("External Item with the rowId '1' couldn't be created or found", run.Messages);
        }

        [Fact]
        public void AMandatoryCategorySkipsRowsWhoseCategoryIsNotFound()
        {
            using ImportRun run = new ImportRun();
            // The flag is set in the store before the run so the import reads it.
            DataSet data = DataStore.Load();
            data.Tables["Mandator"].Rows[0]["categoryMandatory"] = true;
            DataStore.Save(data);

            // FA-02 names an unknown category and EX-03 none at all; both are skipped and the run
            // still ends with 0.
            Assert.Equal(0, run.Import("CreateItemsOnly",
                "FS-01;1;Fire safety;2027-03-01;2027-03-31;;;;Safety",
                "FA-02;1;First aid;2027-04-01;2027-04-02;;;;Nowhere",
                "EX-03;1;Exam;2027-05-01;2027-05-02;;;;"));

            Assert.Equal(new[] { "FS-01" }, Tags(run));
            Assert.Contains("Mandatory category is missing fo item 'First aid'", run.Messages);
        }

        [Fact]
        public void TheJobConfigGivesHeaderSeparatorModeNumberColumnsAndMandatorUnderArgument()
        {
            using ImportRun run = new ImportRun();
            // The mode is given by number, column 0 holds the user and column 5 the code key.
            // MandatorName=Nobody in the config gives way to -m=Demo, as the 0 exit code shows.
            string config = run.Config("2", "HasHeaderRow=true", "CSVSeparator=,", "MandatorName=Nobody", "Column.UserName=0", "Column.CodeKey=5");
            // The first line is a header; the 0 exit code shows it is not parsed as data.
            string csv = run.Csv("User,Type,Title,Start,End,Code,,,", "anna,1,Fire safety,2027-03-01,2027-03-31,FS-01,,,");

            Assert.Equal(0, run.Run("-c=" + config, "-i=" + csv, "-m=Demo"));

            Guid itemId = (Guid)run.Table("Item").Rows.Cast<DataRow>().Single(r => "FS-01".Equals(r["tag"]))["id"];
            Assert.Equal(new[] { $"{itemId} 2 2027-03-01 2027-03-31" }, Assignments(run));
        }

        [Fact]
        public void ABadCellDropsOnlyItsRowAndEndsWith1()
        {
            using ImportRun run = new ImportRun();

            // The unparsable StartDate drops only the FS-01 row and gives exit 1 rather than 9.
            Assert.Equal(1, run.Import("CreateItemsOnly",
                "FS-01;1;Fire safety;not a date;2027-03-31;;;;",
                "FA-02;1;First aid;2027-04-01;2027-04-02;;;;"));

            Assert.Equal(new[] { "FA-02" }, Tags(run));
            Assert.Contains("The column information 'StartDate' couldn't be handled correctly for row '0'", run.Messages);
        }

        [Fact]
        public void ArgumentsReadEachFormAndKeepTheFirstValue()
        {
            Arguments arguments = new Arguments(new[] { "-a", "one", "--b", "/c:\"x:y\"", "/d=two", "-a", "three", "'loose'", "-f", "C:\\in.csv", "-e" });

            // A switch without a value reads as "true", quotes around a value are stripped, the
            // first ':' or '=' splits name from value, a path keeps its own colon, and the
            // repeated -a keeps "one".
            Assert.Equal(new[] { "one", "true", "x:y", "two", "true", "C:\\in.csv" },
                new[] { arguments["a"], arguments["b"], arguments["c"], arguments["d"], arguments["e"], arguments["f"] });
            // With the second argument true, a bare switch gives null instead of "true", while a
            // real value is still returned.
            Assert.Null(arguments["b", true]);
            Assert.Equal("one", arguments["a", true]);
        }

        /// <summary>
        /// Tags are in the table's row order, so the assertions also check the order in which items
        /// were added.
        /// </summary>
        private static string[] Tags(ImportRun run)
        {
            return run.Table("Item").AsEnumerable().Select(r => (string)r["tag"]).ToArray();
        }

        /// <summary>
        /// One string per assignment: item id, user id, then start and end dates as yyyy-MM-dd.
        /// </summary>
        private static string[] Assignments(ImportRun run)
        {
            return run.Table("Assignment").AsEnumerable()
                .Select(r => $"{r["itemId"]} {r["user_id"]} {(DateTime)r["startDate"]:yyyy-MM-dd} {(DateTime)r["endDate"]:yyyy-MM-dd}")
                .ToArray();
        }
    }
}
