/*
 * Imports external items from a CSV file and books users onto them. ExecuteLogic first calls
 * ReadCSV, which loads the rows into a table shaped by the configured mapping and, unless the mode
 * is CreateItemsOnly, resolves user names to ids in _userMapping. Each row then becomes an
 * ExternalItem, whose item is found through the _externalItems cache or through
 * CreateOrGetExternalItem; the row's user is then added to that item's AssignmentCollector.
 * AssignUserToItem runs per collected user only after all rows are processed. One result code is
 * passed by reference through every step: problems raise Success to Warning, and some failures set
 * Terminated outright.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Veldabex.Core;
using Veldabex.BizObjects;
using log4net;
using Veldabex.Core.Enums;
using Veldabex.BizObjects.DataLayer;
using WELRODOR.Utils;
using static Veldabex.BizObjects.BOExternalItems;
using System.IO;
using Veldabex.BizObjects.Model.AdminTool.ContentManagement;

namespace ExternalItemImporter.classes
{
    /// <summary>
    /// Business logic for:
    ///  - ExternalItem Integration
    /// </summary>
    public class ExternalItemImportLogic : IFrameworkLogic
    {
        protected static readonly ILog log = LogManager.GetLogger(typeof(ExternalItemImportLogic));

        /// <summary>
        /// Built from the command-line arguments in the constructor. Its mode decides which columns
        /// are read, whether users are resolved and whether items may be created.
        /// </summary>
        private ExternalItemImportConfiguration _config;
        /// <summary>
        /// Maps a CSV user name to a positive user id. Only ReadCSV fills it, so user assignment in
        /// ExecuteLogic depends on ReadCSV having run first. Names that were not found are never
        /// stored.
        /// </summary>
        Dictionary<string, int> _userMapping = new Dictionary<string, int>();

        /// <summary>
        /// Gathers the users to assign, with their dates, for one item id. Users are keyed by id,
        /// so each user is booked at most once per item.
        /// </summary>
        class AssignmentCollector
        {
            private Guid _itemId;
            private Dictionary<int, UserAssignment> _userAssignments = new Dictionary<int, UserAssignment>();

            public AssignmentCollector (Guid itemId)
            {
                _itemId = itemId;
            }            

            public Dictionary<int, UserAssignment> UserAssignments
            {
                get { return _userAssignments; }
            }

            public void AddUser(int userId, DateTime? startDate, DateTime? endDate)
            {
                // A user already present is ignored, so when several rows name the same user for
                // one item, the first row's dates win.
                if (! _userAssignments.Keys.Contains(userId))
                {
                    _userAssignments.Add(userId, new UserAssignment() { UserId = userId, StartDate = startDate, EndDate= endDate });
                }
            }

            public Guid ItemId
            {
                get { return _itemId; }
            }
        }

        /// <summary>
        /// Both dates stay null when neither the row nor the item model supplies one.
        /// </summary>
        class UserAssignment
        {
            public int UserId;
            public DateTime? StartDate; 
            public DateTime? EndDate;
        }

        /// <summary>
        /// Holds one collector per item, keyed as "tag|@|" followed by the item type. Rows with the
        /// same tag and type therefore share one lookup or creation and one user list.
        /// </summary>
        Dictionary<string, AssignmentCollector> _externalItems = new Dictionary<string, AssignmentCollector>();

        public class ExternalItem : ExternalItemModel
        {
            /// <summary>
            /// Fills the model from one prepared row. Title, TitleForLearner, CodeKey, ItemType,
            /// StartDate and EndDate are read outside any try, so a missing column or a failed cast
            /// there throws to the caller. Every later field sits in its own try with an empty
            /// catch, so a missing optional column just leaves that property unset. A null record
            /// leaves every property at its default.
            /// </summary>
            public ExternalItem(Guid mandatorId, DataRow record, ExternalItemImportConfiguration.ImportMode mode)
            {
                if (record != null)
                {
                    // In AssignItemUser mode only the tag, the dates and the optional fields are
                    // read. Title, TitleForLearners, ItemType and Description keep their defaults,
                    // and that default ItemType then becomes part of the cache key in
                    // ExecuteLogic.
                    if (mode != ExternalItemImportConfiguration.ImportMode.AssignItemUser)
                    {
                        Title = record["Title"].ToString();
                    }

                    if (mode != ExternalItemImportConfiguration.ImportMode.AssignItemUser)
                    {
                        TitleForLearners = record["TitleForLearner"].ToString();
                    }

                    // The CodeKey column becomes the Tag, which CreateOrGetExternalItem searches
                    // by; an empty tag means no item is found or created.
                    Tag = record["CodeKey"].ToString();

                    if (mode != ExternalItemImportConfiguration.ImportMode.AssignItemUser)
                    {
                        ItemType = (ItemType)record["ItemType"];
                    }

                    if (mode != ExternalItemImportConfiguration.ImportMode.AssignItemUser)
                    {
                        Description = record["Description"].ToString();
                    }

                    // A date is assigned only when GetDate yields a value, so an empty or
                    // unreadable cell keeps the model's existing value.
                    if (CommonHelper.GetDate(record["StartDate"]).HasValue)
                    {
                        StartDate = CommonHelper.GetDate(record["StartDate"]).Value;
                    }

                    if (CommonHelper.GetDate(record["EndDate"]).HasValue)
                    {
                        EndDate = CommonHelper.GetDate(record["EndDate"]).Value;
                    }

                    //this fields are optional --> if this optional filed cant be handled go on with saving
                    try
                    {
                        if (record["LearningTarget"] != DBNull.Value)
                        {
                            LearningTarget = record["LearningTarget"].ToString();
                        }
                    }
                    catch (Exception)
                    {
                    }

                    try
                    {
                        if (record["Location"] != DBNull.Value)
                        {
                            Location = record["Location"].ToString();
                        }
                    }
                    catch (Exception)
                    {
                    }

                    try
                    {
                        if (record["LearningDuration"] != DBNull.Value)
                        {
                            CourseUnits = record["LearningDuration"].ToString();
                        }
                    }
                    catch (Exception)
                    {
                    }

                    try
                    {
                        if (record["Organizer"] != DBNull.Value)
                        {
                            Organizer = record["Organizer"].ToString();
                        }
                    }
                    catch (Exception)
                    {
                    }

                    try
                    {
                        // The visibility flag is read from its own "EduCationCard" column, and
                        // only becomes set when that value reads as a boolean.
                        if (CommonHelper.GetBool(record["EduCationCard"]).HasValue)
                        {
                            IsVisibleInEducationCard = CommonHelper.GetBool(record["EduCationCard"]).Value;
                        }
                    }
                    catch (Exception)
                    {
                    }

                    try
                    {
                        if (record["EducationTime"] != DBNull.Value)
                        {                            
                            // EducationTime falls back to 0 when GetInt cannot read a number,
                            // whereas LearningTypeId below takes GetInt's result without a
                            // default.
                            EducationTime = CommonHelper.GetInt(record["EducationTime"],0);
                        }
                    }
                    catch (Exception)
                    {
                    }

                    try
                    {
                        if(record["LearningType"] != DBNull.Value)
                        {
                            LearningTypeId = CommonHelper.GetInt(record["LearningType"]);
                        }
                    }
                    catch (Exception)
                    {
                    }

                    try
                    {
                        if(record["LearningContent"] != DBNull.Value)
                        {
                            LearningContent = record["LearningContent"].ToString();
                        }
                    }
                    catch (Exception)
                    {
                    }

                    try
                    {
                        if(record["ExternalItemCategory"] != DBNull.Value)
                        {
                            int count = 0;

                            // The category is looked up by its title within the mandator and
                            // sorted by title, and the id of the first returned row is used. No
                            // match leaves ExternalItemCategoryId unset, which ExecuteLogic checks
                            // when a category is mandatory.
                            DataTable model = BOObjects.GetObjects(
                                                BOObjects.ObjectType.ExternalItemCategory,
                                                mandatorId,
                                                BOObjects.SortSpec.TitleAsc,
                                                title: record["ExternalItemCategory"].ToString(),
                                                min: 1,
                                                rowCount: out count
                                                );

                            if(model != null &&model.Rows.Count > 0)
                            {
                                ExternalItemCategoryId = (Guid)model.Rows[0]["id"];
                            }
                        }
                    }
                    catch(Exception )
                    {
                    }
                }
            }

            /// <summary>
            /// Hides the base member. Each access builds a new BOExternalItem from the dates,
            /// CourseUnits, LearningTarget, Location and Organizer, always with IsReadOnly false.
            /// </summary>
            public new BOExternalItem HelperModel
            {
                get
                {
                    return new BOExternalItem()
                    {
                        CourseUnits = CourseUnits,
                        EndDate = EndDate,
                        IsReadOnly = false,
                        LearningTarget = LearningTarget,
                        Location = Location,
                        Organizer = Organizer,
                        StartDate = StartDate
                    };
                }
            }
        }
        /// <summary>
        /// Konstruktor mit Initialisierung der Konfiguration    
        /// </summary>
        /// <param name="args">Kommandozeilenargumente</param>
        public ExternalItemImportLogic(string[] args)
        {
            // Parsing the arguments here makes _config available to ShowUsage, Arguments and
            // ExecuteLogic.
            _config = new ExternalItemImportConfiguration(args);
        }

        /// <summary>
        /// Anzeige der Help-Nachricht    
        /// </summary>
        string IFrameworkLogic.ShowUsage()
        {
            // The help text names only the -u option.
            StringBuilder text = new StringBuilder(200);
            text.AppendLine("");
            text.AppendLine("Optional Arguments:");
            text.AppendLine("\t-u: the user which should be used for importing the items");

            return text.ToString();
        }

        /// <summary>
        /// Gibt die entsprechenden Argumente zurück
        /// </summary>

        IFrameworkArguments IFrameworkLogic.Arguments => _config;

        /// <summary>
        /// Returns null when the file has no rows; otherwise returns the records table holding each
        /// row that mapped and resolved without error. Skipped rows are logged. A failed column or
        /// row raises result from Success to Warning, and an unknown user sets Terminated.
        /// </summary>
        private DataTable ReadCSV(Guid mandatorId, ref FrameworkLogic.ResultCode result)
        {

            DataTable records = null;

            //Read CSV-File
            WELRODOR.Utils.CSVReader csvReader = new WELRODOR.Utils.CSVReader(((IFrameworkLogic)this).Arguments.ImportFile, _config.CSVSeparator, _config.HasHeaderRow);
            csvReader.ReadFile();
            if (csvReader.RowCount > 0)
            {
                for (int row = 0; row < csvReader.RowCount; row++)
                {
                    #region add csv information to the processing datastructure
                    // records is fetched from the mapping's Structure again on every row, and the
                    // table assigned on the last row is the one the method returns.
                    records = _config.Mapping.Structure;
                    DataRow record = records.NewRow();

                    foreach (string columnName in _config.Mapping.Mapping.Keys)
                    {
                        try
                        {
                            // Each target column reads the CSV column that the mapping names for
                            // it. An empty value becomes DBNull only when the column allows null;
                            // otherwise the empty string itself is stored.
                            string value = csvReader.GetStringValue(_config.Mapping.Mapping[columnName], row);
                            if (records.Columns[columnName].AllowDBNull && string.IsNullOrEmpty(value))
                            {
                                record[columnName] = DBNull.Value;
                            }
                            else
                            {
                                record[columnName] = value;
                            }
                        }
                        catch (Exception ex)
                        {                            
                            // Clearing the record keeps a row with any failed column out of the
                            // table.
                            record = null;
                            log.ErrorFormat("The column information '{0}' couldn't be handled correctly for row '{1}'. Record will be ignored. Please check given error: {2}",
                                columnName, row, FrameworkLogic.GetErrorMessage(ex));
                            // Warning only replaces Success, so an earlier Terminated is never
                            // lowered.
                            if (result == FrameworkLogic.ResultCode.Success)
                            {
                                result = FrameworkLogic.ResultCode.Warning;
                            }
                        }
                    }
                    try
                    {
                        // User names are resolved only in modes that assign users. Each name is
                        // looked up once: a found id is cached in _userMapping, and later rows
                        // with that name skip the query.
                        if (record != null && _config.Mode != ExternalItemImportConfiguration.ImportMode.CreateItemsOnly)
                        {
                            if (record["UserName"] != DBNull.Value && !_userMapping.ContainsKey(record["UserName"].ToString()))
                            {
                                int userId = 0;
                                DataRow user = BOUser.Select(record["UserName"].ToString(), mandatorId);
                                if (user != null)
                                {
                                    userId = CommonHelper.GetInt(user["intUserCn"], 0);
                                }
                                // An id of 0 or less counts as not found; this includes a missing
                                // intUserCn, which GetInt turns into 0.
                                if (userId > 0)
                                {
                                    _userMapping[record["UserName"].ToString()] = userId;
                                }
                                else
                                {
                                    log.ErrorFormat("The user '{0}' with the row index '{1}' couldn't be found in the given mandator! User will be ignored.",
                                        record["UserName"].ToString(), row);
                                    record = null;
                                    // An unknown user drops the whole row and sets Terminated
                                    // directly, overriding any Warning. The name is not cached, so
                                    // every later row with it is queried, dropped and logged
                                    // again.
                                    result = FrameworkLogic.ResultCode.Terminated;
                                }
                            }
                        }
                        
                        if(record != null)
                        {
                            records.Rows.Add(record);
                            // AcceptChanges after each add marks the new row as unchanged right
                            // away.
                            records.AcceptChanges();
                        }                        
                    }
                    catch (Exception ex)
                    {
                        log.ErrorFormat("The row '{0}' couldn't be added to the processing data structure. Please check given error: {1}", 
                            row, FrameworkLogic.GetErrorMessage(ex));
                        if (result == FrameworkLogic.ResultCode.Success)
                        {
                            result = FrameworkLogic.ResultCode.Warning;
                        }
                    }

                    #endregion
                }
            }


            csvReader = null;

            return records;
        }



        /// <summary>
        /// Provides the business logic
        /// 
        /// - load csv file 
        /// - CreateOrGetExternalItem
        /// - load csv file 
        /// - assign users to external items
        /// </summary>
        /// <param name="mandatorId"></param>
        /// <param name="fallbackUser"></param>
        /// <returns></returns>
        FrameworkLogic.ResultCode IFrameworkLogic.ExecuteLogic(Guid mandatorId, AppUser fallbackUser)
        {
            FrameworkLogic.ResultCode returnCode = FrameworkLogic.ResultCode.Success;
         
            // ReadCSV also fills _userMapping, which the assignment step below relies on.
            DataTable externalItemRecords = ReadCSV(mandatorId,ref returnCode);
         
            // A null table means the file had no rows; then nothing is created and the code from
            // ReadCSV is returned.
            if(externalItemRecords != null)
            {
                #region create external items and assign them to or . . . 
                               
                int rowIndex = 0;
                var mandator = BOMandator.GetMandator(mandatorId);
                foreach (DataRow record in externalItemRecords.Rows)
                {
                    ExternalItem externalItem = new ExternalItem(mandatorId, record, _config.Mode);

                    // When the mandator requires a category, a row whose category title found no
                    // match is skipped before any item lookup or creation.
                    if(mandator.VeldabexSettings.AdminTool.Validations.ItemProperties.MandatoryProperties.IsExternalItemCategoryMandatory())
                    {
                        if(!externalItem.ExternalItemCategoryId.HasValue)
                        {
                            log.WarnFormat("Mandatory category is missing fo item '{0}'. Item will be ignored for the further process.",record["Title"].ToString());
                            continue;
                        }
                    }
                    
                   
                    Guid? itemId = null;
                    
                        // A cached key reuses the item id without a new query. Only non-empty ids
                        // are cached, so when an item could not be created or found, the next row
                        // with the same key tries again.
                        if (_externalItems != null && _externalItems.ContainsKey(string.Format("{0}|@|{1}", externalItem.Tag, externalItem.ItemType)))
                        {
                            itemId = _externalItems[string.Format("{0}|@|{1}", externalItem.Tag, externalItem.ItemType)].ItemId;
                        }
                        else
                        {
                            itemId = CreateOrGetExternalItem(externalItem, fallbackUser, ref returnCode);
                            if (itemId.HasValue && itemId.Value != Guid.Empty)
                            {
                                _externalItems[string.Format("{0}|@|{1}", externalItem.Tag, externalItem.ItemType)] = new AssignmentCollector((Guid)itemId);
                            }
                        }
                   

                    
                    // Guid.Empty, which CreateOrGetExternalItem returns when the stored id cannot
                    // be read, is treated like null: the row is only logged.
                    if (itemId.HasValue && itemId.Value!= Guid.Empty)
                    {
                        ExternalItemModel externalItemModel = new ExternalItemModel()
                        {
                            Id = itemId
                        };

                        // After InitPageData with the fallback user, the model's StartDate and
                        // EndDate serve as defaults for the booking dates.
                        externalItemModel.InitPageData(fallbackUser);

                        if (record["UserName"] != DBNull.Value && !string.IsNullOrEmpty(record["UserName"].ToString()))
                        {
                            if (_userMapping.ContainsKey(record["UserName"].ToString()))
                            {
                                // use given start- and end-dates or default item start- and end-dates
                                DateTime? startTime = CommonHelper.GetDate(record["UserStartDate"]);
                                DateTime? endTime = CommonHelper.GetDate(record["UserEndDate"]);

                                    // Each date falls back on its own. For example, a row with a
                                    // UserStartDate but no UserEndDate keeps its start and takes
                                    // the item's end date.
                                    if (!startTime.HasValue)
                                    {
                                        startTime = externalItemModel.StartDate;
                                    }

                                    if (!endTime.HasValue)
                                    {
                                        endTime = externalItemModel.EndDate;
                                    }
                                
                                // The collector for this key always exists here. This branch needs
                                // a non-empty id, and such an id was either read from the cache or
                                // was just stored in it.
                                _externalItems[string.Format("{0}|@|{1}", externalItem.Tag, externalItem.ItemType)].AddUser(_userMapping[record["UserName"].ToString()], startTime, endTime);
                            }
                            else
                            {
                                // In CreateItemsOnly mode _userMapping stays empty, so every row
                                // with a user name ends up here.
                                log.WarnFormat("The given user '{0}' at row index {1} couldn't be found for retrieving the userId. User will be ignored for the further process.",
                                    record["UserName"].ToString(), rowIndex);
                            }
                        }
                    }
                    else
                    {
                        log.WarnFormat("External Item with the rowId '{0}' couldn't be created or found. Will be ignored for the further process.", rowIndex);
                    }

                    rowIndex++;
                }
            
                // Users are booked only after every row has been read, so all rows for one item
                // add to its collector first.
                if (_config.Mode != ExternalItemImportConfiguration.ImportMode.CreateItemsOnly)
                {
                    #region assign users to external items
                    foreach (AssignmentCollector item in _externalItems.Values)
                    {
                        foreach (int userId in item.UserAssignments.Keys) {

                            // Each user is passed alone in a new one-element list, so each gets
                            // their own start and end date; a false result raises Success to
                            // Warning.
                            if (!AssignUserToItem(item.ItemId, fallbackUser, new List<int>() { userId },ref returnCode, item.UserAssignments[userId].StartDate, item.UserAssignments[userId].EndDate))
                            {
                                log.WarnFormat("Assigning users to the external item '{0}' failed due of an internal error, users couldn't be assigned", item.ItemId);
                                if (returnCode == FrameworkLogic.ResultCode.Success)
                                {
                                    returnCode = FrameworkLogic.ResultCode.Warning;
                                }
                            }
                        }                           
                    }
                    #endregion
                }
                else  //ExternalItemImportConfiguration.ImportMode.CreateItemsOnly
                {
                    log.Info("Since the Mode for the current configuration is not providing information for User->Item assignment no assignments are performed");
                    
                }
                #endregion
            }

            return returnCode;
        }

        /// <summary>
        /// Create or get an exsting external item based on the import file
        /// </summary>
        /// <param name="ExternalItem"></param>
        /// <returns></returns>
        private Guid? CreateOrGetExternalItem(ExternalItem ExternalItem, AppUser executedUser, ref FrameworkLogic.ResultCode result)
        {
            Guid? itemId = null;

            // Without a tag, nothing is looked up or saved and null is returned, which
            // ExecuteLogic logs as not created or found.
            if (!string.IsNullOrEmpty(ExternalItem.Tag))
            {
                int rowCount = 0;
                // The query lists external items carrying this tag, scoped to the executing user's
                // mandator and user id.
                DataTable existingItems = BOItems.GetItems(
                    executingMdtId: executedUser.MandantId,
                    userId: executedUser.UserId,
                    owner: false,
                    itemType: ItemType.ExternalItem,
                    tag: ExternalItem.Tag,
                    min: null,
                    max: null,
                    rowCount: out rowCount);

                DataRow validExternalItem = null;
                //looking for an Item which has the same tag 
                if (existingItems != null && existingItems.Rows.Count > 0 && rowCount > 0)
                {
                    // Only a row whose tag equals Tag exactly is kept. The comparison is ordinal
                    // and case-sensitive, so "abc" does not match "ABC", and the first such row
                    // wins.
                    validExternalItem = existingItems.Select().AsEnumerable()
                                                                            .Where(r => ExternalItem.Tag.Equals(r["tag"]))
                                                                            .FirstOrDefault();                     
                }

                if (validExternalItem != null)
                {
                    // In AssignItemUser mode any found item is used, whatever its type. In the
                    // other modes the stored type must equal the row's ItemType; otherwise the
                    // existing item blocks the tag, the run is marked Terminated and null is
                    // returned.
                    int? validItemType = CommonHelper.GetInt(validExternalItem["itemType"]);

                    //assignment mode can handle every item type and equality of items
                    //but createitemsonly mode only can handle external items (with existing and not (requires import))
                    if ((validItemType.Value == (int)ExternalItem.ItemType
                        && _config.Mode != ExternalItemImportConfiguration.ImportMode.AssignItemUser)
                        || (_config.Mode == ExternalItemImportConfiguration.ImportMode.AssignItemUser))
                    {
                        itemId = CommonHelper.GetGuid(validExternalItem["id"], Guid.Empty);
                    }
                    else
                    {
                        log.ErrorFormat("There is already an existing item in the VELDABEX with the given tag '{0}'", ExternalItem.Tag);
                        result = FrameworkLogic.ResultCode.Terminated;                        
                    }
                }
                else
                {
                    // A missing item is created only outside AssignItemUser mode; in that mode
                    // null is returned without a log entry here.
                    if (_config.Mode != ExternalItemImportConfiguration.ImportMode.AssignItemUser)
                    {                       
                        // Save runs as the executing user, and success is judged only by whether
                        // the model then has an Id.
                        ExternalItem.Save(executedUser);
                        if (ExternalItem.Id.HasValue)
                        {
                            itemId = ExternalItem.Id.Value;
                        }
                        else
                        {
                            log.ErrorFormat("The external item couldn't be created for the given tag '{0}'.", ExternalItem.Tag);
                        }
                    }
                }
            }


            return itemId;
        }

        /// <summary>
        /// Assigns users to a given external item
        /// </summary>
        /// <param name="itemId">target item for the selected users</param>
        /// <param name="executingUser">authorized user for execution of the action</param>        
        /// <param name="users">list of user i.e. userIds of the users</param>
        /// <returns></returns>
        private bool AssignUserToItem(Guid itemId, AppUser executingUser, List<int> users, ref FrameworkLogic.ResultCode result, DateTime? startDate = null, DateTime? endDate = null)
        {
            int rowCount = 0;
            // Returns false only for an empty item id or a null or empty user list. Otherwise it
            // returns true when no user is left to book, or else the result of AssignUsers.
            if (itemId != Guid.Empty && users != null && users.Count>0)
            {               
                //get existing assignments
                DataTable existingAssignments = BOExternalItems.SelectUsers(
                    itemId,
                    string.Empty, //select without name filter
                    true,
                    0,
                    0,
                    null,
                    out rowCount,
                    executingUser);

                //find unnecessary assignments
                if (existingAssignments != null)
                {
                    // Users already booked on the item are removed from users, which changes the
                    // caller's list, and each one raises Success to Warning. Example: users [42,
                    // 57] with an existing booking for 42 leaves [57], so only 57 goes to
                    // AssignUsers.
                    foreach (DataRow assignment in existingAssignments.Rows)
                    {
                        int userId = CommonHelper.GetInt(assignment["user_id"],0);
                        if(userId >0 && users.Contains(userId))
                        {
                            users.Remove(userId);
                            if(result == FrameworkLogic.ResultCode.Success){
                                result = FrameworkLogic.ResultCode.Warning;
                            }
                            log.WarnFormat("Given user with the userId '{0}' is already booked on external item with the itemId '{1}' ", userId, itemId);
                        }
                    }
                }

                if (users != null && users.Count>0)
                {
                    return BOExternalItems.AssignUsers(itemId, executingUser, users,startDate,endDate);
                }
                else
                {
                    log.InfoFormat("Du of already assignments, the given user list is empty and no assignment willl take place for this item '{0}'", itemId);
                }
                // A list emptied because every user was already booked still counts as success, so
                // ExecuteLogic does not warn a second time.
                return true;
            }

            return false;
        }

    }
}
