// Stand-in for the business-object layer that the importer references: the members that it calls,
// working on the data file of DataStore instead of the host application's database.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Veldabex.BizObjects.DataLayer;
using Veldabex.Core.Enums;

namespace Veldabex.BizObjects
{
    /// <summary>
    /// The user that an action runs as, and the mandator it belongs to.
    /// </summary>
    public class AppUser
    {
        public Guid MandantId { get; set; }
        public int UserId { get; set; }
    }

    public class BOMandator
    {
        public AppUser ScriptUser { get; private set; }
        public MandatorSettings VeldabexSettings { get; private set; }

        /// <summary>
        /// Returns the id of the mandator with that name, or null when there is none.
        /// </summary>
        public static Guid? MandantId(string name)
        {
            DataRow row = DataStore.Load().Tables["Mandator"].AsEnumerable().FirstOrDefault(r => name == r["name"] as string);
            if (row == null)
                return null;
            return (Guid)row["id"];
        }

        public static BOMandator GetMandator(Guid id)
        {
            DataRow row = DataStore.Load().Tables["Mandator"].AsEnumerable().First(r => id.Equals(r["id"]));
            return new BOMandator()
            {
                ScriptUser = new AppUser() { MandantId = id, UserId = (int)row["scriptUserId"] },
                VeldabexSettings = new MandatorSettings(true.Equals(row["categoryMandatory"]))
            };
        }
    }

    /// <summary>
    /// The mandator's settings, down to the one that the import reads.
    /// </summary>
    public class MandatorSettings
    {
        public MandatorSettings(bool categoryMandatory) { AdminTool = new AdminToolSettings(categoryMandatory); }
        public AdminToolSettings AdminTool { get; private set; }
    }

    public class AdminToolSettings
    {
        public AdminToolSettings(bool categoryMandatory) { Validations = new ValidationSettings(categoryMandatory); }
        public ValidationSettings Validations { get; private set; }
    }

    public class ValidationSettings
    {
        public ValidationSettings(bool categoryMandatory) { ItemProperties = new ItemPropertySettings(categoryMandatory); }
        public ItemPropertySettings ItemProperties { get; private set; }
    }

    public class ItemPropertySettings
    {
        public ItemPropertySettings(bool categoryMandatory) { MandatoryProperties = new MandatoryPropertySettings(categoryMandatory); }
        public MandatoryPropertySettings MandatoryProperties { get; private set; }
    }

    public class MandatoryPropertySettings
    {
        private readonly bool _categoryMandatory;
        public MandatoryPropertySettings(bool categoryMandatory) { _categoryMandatory = categoryMandatory; }
        public bool IsExternalItemCategoryMandatory() { return _categoryMandatory; }
    }

    public static class BOUser
    {
        /// <summary>
        /// Returns the mandator's user with that name (its id in intUserCn), or null.
        /// </summary>
        public static DataRow Select(string name, Guid mandatorId)
        {
            return DataStore.Load().Tables["User"].AsEnumerable().FirstOrDefault(r => name == r["name"] as string && mandatorId.Equals(r["mandantId"]));
        }
    }

    public static class BOItems
    {
        /// <summary>
        /// Returns the mandator's items with that tag, of any type, with the columns id, tag and
        /// itemType among others. The host pages the rows by min and max; here every row is
        /// returned, and rowCount counts them.
        /// </summary>
        public static DataTable GetItems(Guid executingMdtId, int userId, bool owner, ItemType itemType, string tag, int? min, int? max, out int rowCount)
        {
            DataTable items = DataStore.Load().Tables["Item"];
            return DataStore.Copy(items, items.AsEnumerable().Where(r => executingMdtId.Equals(r["mandantId"]) && tag == r["tag"] as string), out rowCount);
        }
    }

    public static class BOObjects
    {
        public enum ObjectType
        {
            ExternalItemCategory = 1
        }

        public enum SortSpec
        {
            TitleAsc
        }

        /// <summary>
        /// Returns the mandator's objects of that type with that title, sorted by title, with the
        /// column id. Every row is returned, from the first whatever min says.
        /// </summary>
        public static DataTable GetObjects(ObjectType objectType, Guid mandatorId, SortSpec sort, string title, int min, out int rowCount)
        {
            DataTable objects = DataStore.Load().Tables["Object"];
            return DataStore.Copy(objects, objects.AsEnumerable()
                .Where(r => mandatorId.Equals(r["mandantId"]) && ((int)objectType).Equals(r["objectType"]) && title == r["title"] as string)
                .OrderBy(r => r["title"] as string), out rowCount);
        }
    }

    public static class BOExternalItems
    {
        /// <summary>
        /// The item's fields that the host's external item pages edit.
        /// </summary>
        public class BOExternalItem
        {
            public string CourseUnits { get; set; }
            public DateTime? EndDate { get; set; }
            public bool IsReadOnly { get; set; }
            public string LearningTarget { get; set; }
            public string Location { get; set; }
            public string Organizer { get; set; }
            public DateTime? StartDate { get; set; }
        }

        /// <summary>
        /// Returns the users assigned to the item, with the column user_id. The host filters them
        /// by name and pages and sorts them; here every assignment of the item is returned.
        /// </summary>
        public static DataTable SelectUsers(Guid itemId, string name, bool assigned, int min, int max, string sort, out int rowCount, AppUser user)
        {
            DataTable assignments = DataStore.Load().Tables["Assignment"];
            return DataStore.Copy(assignments, assignments.AsEnumerable().Where(r => itemId.Equals(r["itemId"])), out rowCount);
        }

        /// <summary>
        /// Assigns the users to the item from start to end, and stores the assignments.
        /// </summary>
        public static bool AssignUsers(Guid itemId, AppUser user, List<int> userIds, DateTime? start, DateTime? end)
        {
            DataSet data = DataStore.Load();
            foreach (int userId in userIds)
                data.Tables["Assignment"].Rows.Add(itemId, userId, (object)start ?? DBNull.Value, (object)end ?? DBNull.Value);
            DataStore.Save(data);
            return true;
        }
    }
}
