// Stand-in for the business-object layer's external item model and item types: the members that
// the importer calls, stored in the data file of DataStore.
using System;
using System.Data;
using System.Linq;
using Veldabex.BizObjects.DataLayer;
using Veldabex.Core.Enums;

namespace Veldabex.Core.Enums
{
    public enum ItemType
    {
        ExternalItem = 1
    }
}

namespace Veldabex.BizObjects.Model.AdminTool.ContentManagement
{
    public class ExternalItemModel
    {
        public Guid? Id { get; set; }
        public string Tag { get; set; }
        public ItemType ItemType { get; set; }
        public string Title { get; set; }
        public string TitleForLearners { get; set; }
        public string Description { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public string LearningTarget { get; set; }
        public string Location { get; set; }
        public string CourseUnits { get; set; }
        public string Organizer { get; set; }
        public bool IsVisibleInEducationCard { get; set; }
        public int EducationTime { get; set; }
        public int? LearningTypeId { get; set; }
        public string LearningContent { get; set; }
        public Guid? ExternalItemCategoryId { get; set; }

        /// <summary>
        /// Stores the model as a new item of the user's mandator and sets its Id.
        /// </summary>
        public void Save(AppUser user)
        {
            DataSet data = DataStore.Load();
            DataRow row = data.Tables["Item"].NewRow();
            Id = Guid.NewGuid();
            row["id"] = Id.Value;
            row["mandantId"] = user.MandantId;
            row["tag"] = Tag;
            row["itemType"] = (int)ItemType;
            row["title"] = Title;
            row["titleForLearners"] = TitleForLearners;
            row["description"] = Description;
            row["startDate"] = (object)StartDate ?? DBNull.Value;
            row["endDate"] = (object)EndDate ?? DBNull.Value;
            row["learningTarget"] = LearningTarget;
            row["location"] = Location;
            row["courseUnits"] = CourseUnits;
            row["organizer"] = Organizer;
            row["isVisibleInEducationCard"] = IsVisibleInEducationCard;
            row["educationTime"] = EducationTime;
            row["learningTypeId"] = (object)LearningTypeId ?? DBNull.Value;
            row["learningContent"] = LearningContent;
            row["externalItemCategoryId"] = (object)ExternalItemCategoryId ?? DBNull.Value;
            data.Tables["Item"].Rows.Add(row);
            DataStore.Save(data);
        }

        /// <summary>
        /// Loads the item of the user's mandator with this Id into the model.
        /// </summary>
        public void InitPageData(AppUser user)
        {
            DataRow row = DataStore.Load().Tables["Item"].AsEnumerable().First(r => Id.Equals(r["id"]) && user.MandantId.Equals(r["mandantId"]));
            Tag = row["tag"] as string;
            ItemType = (ItemType)(int)row["itemType"];
            Title = row["title"] as string;
            TitleForLearners = row["titleForLearners"] as string;
            Description = row["description"] as string;
            StartDate = row["startDate"] as DateTime?;
            EndDate = row["endDate"] as DateTime?;
            LearningTarget = row["learningTarget"] as string;
            Location = row["location"] as string;
            CourseUnits = row["courseUnits"] as string;
            Organizer = row["organizer"] as string;
            IsVisibleInEducationCard = true.Equals(row["isVisibleInEducationCard"]);
            EducationTime = row["educationTime"] as int? ?? 0;
            LearningTypeId = row["learningTypeId"] as int?;
            LearningContent = row["learningContent"] as string;
            ExternalItemCategoryId = row["externalItemCategoryId"] as Guid?;
        }
    }
}
