/*
 * Defines the inventory category entities, their validators and the GM sales data rows. Category
 * and CategoryGroup send their editable text properties through OnPropertyChanged from
 * NotifierEntityBase. Their DbFieldMap attributes pair each property with a column name. Both
 * validators follow one pattern. ValidateAsync collects blank-field errors in an
 * EntityValidationResult and, for unsaved entities only, asks IInventoryManagementService whether
 * the name is already taken. Validate runs that same check synchronously on a thread-pool task.
 * The GM sales classes hold only auto-properties and have no behaviour.
 */
using System;
using System.Threading.Tasks;

namespace RalleVik.InventoryManagement
{
    /// <summary>
    /// Id, StoreId and GroupId are plain auto-properties with no change notification. Only the four
    /// string properties raise it, each under its own property name.
    /// </summary>
    public class Category : Docmo_Common.Wpf.Infrastructure.NotifierEntityBase
    {
        private string storeName;
        private string categoryName;
        private string categoryDescription;
        private string categoryStatus;

        [Docmo_Common.Infrastructure.Components.DbFieldMap("id")]
        public int Id { get; set; }

        [Docmo_Common.Infrastructure.Components.DbFieldMap("store_id")]
        public int StoreId { get; set; }

        [Docmo_Common.Infrastructure.Components.DbFieldMap("store")]
        public string StoreName
        {
            get { return storeName; }
            set
            {
                storeName = value;
                OnPropertyChanged("StoreName");
            }
        }

        [Docmo_Common.Infrastructure.Components.DbFieldMap("category_name")]
        public string CategoryName
        {
            get { return categoryName; }
            set
            {
                categoryName = value;
                OnPropertyChanged("CategoryName");
            }
        }

        [Docmo_Common.Infrastructure.Components.DbFieldMap("category_description")]
        public string CategoryDescription
        {
            get { return categoryDescription; }
            set
            {
                categoryDescription = value;
                OnPropertyChanged("CategoryDescription");
            }
        }

        [Docmo_Common.Infrastructure.Components.DbFieldMap("category_status")]
        public string CategoryStatus
        {
            get { return categoryStatus; }
            set
            {
                categoryStatus = value;
                OnPropertyChanged("CategoryStatus");
            }
        }

        [Docmo_Common.Infrastructure.Components.DbFieldMap("category_group_id")]
        public int GroupId { get; set; }

        /// <summary>
        /// Read-only and not mapped to a column. It joins name and description, so "Tools" and
        /// "Hand tools" give "Tools - Hand tools". A null part concatenates as an empty string,
        /// giving "Tools - ". It raises no notification of its own when either part changes.
        /// </summary>
        public string CategoryLabel
        {
            get { return CategoryName + " - " + CategoryDescription; }
        }

        /// <summary>
        /// Copies the store fields and the three text fields but not Id or GroupId, so the copy has
        /// Id 0. CategoryValidator.ValidateAsync treats Id &lt;= 0 as unsaved and runs the
        /// duplicate-name lookup on it.
        /// </summary>
        public Category Clone()
        {
            return new Category
            {
                CategoryName = CategoryName,
                CategoryStatus = CategoryStatus,
                CategoryDescription = CategoryDescription,
                StoreName = StoreName,
                StoreId = StoreId
            };
        }
    }

    public class CategoryGroup : Docmo_Common.Wpf.Infrastructure.NotifierEntityBase
    {
        private string groupName;
        private string description;
        private string status;

        [Docmo_Common.Infrastructure.Components.DbFieldMap("id")]
        public int Id { get; set; }

        /// <summary>
        /// Mapped, but unlike GroupName and GroupDescription this is a plain auto-property with no
        /// change notification.
        /// </summary>
        [Docmo_Common.Infrastructure.Components.DbFieldMap("group_name_with_desc")]
        public string NameWithDescription { get; set; }

        [Docmo_Common.Infrastructure.Components.DbFieldMap("group_name")]
        public string GroupName
        {
            get { return groupName; }
            set
            {
                groupName = value;
                OnPropertyChanged("GroupName");
            }
        }

        [Docmo_Common.Infrastructure.Components.DbFieldMap("group_description")]
        public string GroupDescription
        {
            get { return description; }
            set
            {
                description = value;
                OnPropertyChanged("GroupDescription");
            }
        }

        [Docmo_Common.Infrastructure.Components.DbFieldMap("status")]
        public string GroupStatus
        {
            get { return status; }
            set
            {
                status = value;
                OnPropertyChanged("GroupStatus");
            }
        }

        /// <summary>
        /// Has no DbFieldMap attribute, so no column name is attached to it here.
        /// </summary>
        public string AddedBy { get; set; }

        /// <summary>
        /// Copies only the three text fields. Id, NameWithDescription and AddedBy keep their
        /// defaults, so the copy has Id 0 and counts as unsaved for CategoryGroupValidator.
        /// </summary>
        public CategoryGroup Clone()
        {
            return new CategoryGroup
            {
                GroupName = GroupName,
                GroupDescription = GroupDescription,
                GroupStatus = GroupStatus
            };
        }
    }

    public class CategoryGroupValidator : Docmo_Common.Infrastructure.Components.IEntityValidator<CategoryGroup>
    {
        private IInventoryManagementService inventoryManagementService;
        /// <summary>
        /// Bound to TaskScheduler.Default with no cancellation token and no options. Validate uses
        /// it to start ValidateAsync on a thread-pool thread.
        /// </summary>
        private System.Threading.Tasks.TaskFactory taskFactory;

        public CategoryGroupValidator(IInventoryManagementService inventoryManagementService)
        {
            this.inventoryManagementService = inventoryManagementService;
            this.taskFactory = new System.Threading.Tasks.TaskFactory(System.Threading.CancellationToken.None, 
                                                                      System.Threading.Tasks.TaskCreationOptions.None, 
                                                                      System.Threading.Tasks.TaskContinuationOptions.None, 
                                                                      System.Threading.Tasks.TaskScheduler.Default);
        }

        public Docmo_Common.Infrastructure.Components.EntityValidationResult Validate(CategoryGroup categoryGroup)
        {
            // StartNew returns a Task<Task<...>>. Unwrap yields the inner validation task, and
            // GetAwaiter().GetResult blocks until it finishes, rethrowing its exception directly
            // rather than inside an AggregateException. Because the task starts on the default
            // scheduler, the awaits inside have no caller SynchronizationContext to resume on. So
            // a UI thread blocking here is not waiting on a continuation queued back to itself.
            return taskFactory.StartNew(() => ValidateAsync(categoryGroup)).Unwrap().GetAwaiter().GetResult();
        }

        public async System.Threading.Tasks.Task<Docmo_Common.Infrastructure.Components.EntityValidationResult> ValidateAsync(CategoryGroup categoryGroup)
        {
            // Errors accumulate rather than stopping the check: a group missing both name and
            // description gets two errors.
            var result = new Docmo_Common.Infrastructure.Components.EntityValidationResult();

            if (string.IsNullOrWhiteSpace(categoryGroup.GroupName))
                result.AddError("Group Name cannot be empty");

            if (string.IsNullOrWhiteSpace(categoryGroup.GroupDescription))
                result.AddError("Group Description cannot be empty");

            // The lookup runs only when both fields passed and the group is unsaved (Id zero or
            // negative). A non-null result means another group already holds the name. A saved
            // group, such as one with Id 12, skips the lookup entirely.
            if (result.IsValid && categoryGroup.Id <= 0)
            {
                var duplicateGroup = await inventoryManagementService.GetCategoryGroupByGroupNameAsync(categoryGroup.GroupName);
                if (duplicateGroup != null)
                    result.AddError("The group name is already in use. Please try a different one");
            }

            return result;
        }
    }

    public class CategoryValidator : Docmo_Common.Infrastructure.Components.IEntityValidator<Category>
    {
        private IInventoryManagementService inventoryManagementService;
        private System.Threading.Tasks.TaskFactory taskFactory;

        public CategoryValidator(IInventoryManagementService inventoryManagementService)
        {
            this.inventoryManagementService = inventoryManagementService;
            this.taskFactory = new System.Threading.Tasks.TaskFactory(System.Threading.CancellationToken.None,
                                                                      System.Threading.Tasks.TaskCreationOptions.None,
                                                                      System.Threading.Tasks.TaskContinuationOptions.None,
                                                                      System.Threading.Tasks.TaskScheduler.Default);
        }

        public Docmo_Common.Infrastructure.Components.EntityValidationResult Validate(Category category)
        {
            // Same synchronous bridge as CategoryGroupValidator.Validate: ValidateAsync runs on
            // the default scheduler and the calling thread blocks for its result.
            return taskFactory.StartNew(() => ValidateAsync(category)).Unwrap().GetAwaiter().GetResult();
        }

        public async System.Threading.Tasks.Task<Docmo_Common.Infrastructure.Components.EntityValidationResult> ValidateAsync(Category category)
        {
            var result = new Docmo_Common.Infrastructure.Components.EntityValidationResult();

            if (string.IsNullOrWhiteSpace(category.CategoryName))
                result.AddError("Category Name cannot be empty");

            if (string.IsNullOrWhiteSpace(category.CategoryDescription))
                result.AddError("Category Description cannot be empty");

            // Same gating as for groups. The service is called only for an unsaved category whose
            // name and description are both non-blank, and any category it returns counts as a
            // duplicate.
            if (result.IsValid && category.Id <= 0)
            {
                var duplicateCategory = await inventoryManagementService.GetCategoryByCateogryNameAsync(category.CategoryName);
                if (duplicateCategory != null)
                    result.AddError("The cateogry name is already in use. Please try a different one");
            }

            return result;
        }
    }

    /// <summary>
    /// Unlike the other sales classes here, this one carries no DbFieldMap attributes, and its
    /// numbers get no range checks in this file.
    /// </summary>
    public class GmSalesDataCreationDto
    {
        public int StoreId { get; set; }
        public int Month { get; set; }
        public int Year { get; set; }
        public int NumberOfMonths { get; set; }
        public double ProjectedIncrease { get; set; }
        public double ProjectedMargin { get; set; }
        public double ProjectedTurns { get; set; }
    }

    /// <summary>
    /// Where DbFieldMap has two names, the first is a spaced display-style name and the second a
    /// snake_case one, for example "MTD Sales" and "sales". GmSalesDataId, Category and
    /// CategoryDescription carry only the display-style name, and the five projected fields carry
    /// only the snake_case one.
    /// </summary>
    public class GmSalesDataEntry
    {
        [Docmo_Common.Infrastructure.Components.DbFieldMap("GM Sales Data ID")]
        public int GmSalesDataId { get; set; }

        [Docmo_Common.Infrastructure.Components.DbFieldMap("GM Sales ID", "sales_id")]
        public int SalesId { get; set; }

        [Docmo_Common.Infrastructure.Components.DbFieldMap("Category ID", "category_id")]
        public int CategoryId { get; set; }

        [Docmo_Common.Infrastructure.Components.DbFieldMap("Status", "status")]
        public string Status { get; set; }

        [Docmo_Common.Infrastructure.Components.DbFieldMap("Category")]
        public string Category { get; set; }

        [Docmo_Common.Infrastructure.Components.DbFieldMap("Category Description")]
        public string CategoryDescription { get; set; }

        [Docmo_Common.Infrastructure.Components.DbFieldMap("Today's Inventory Level", "inventory_level")]
        public double InventoryLevel { get; set; }

        [Docmo_Common.Infrastructure.Components.DbFieldMap("Current Month Expected Delivery", "future_order_expected")]
        public double OrderExpected { get; set; }
        
        [Docmo_Common.Infrastructure.Components.DbFieldMap("MTD Sales", "sales")]
        public double Sales { get; set; }

        [Docmo_Common.Infrastructure.Components.DbFieldMap("MTD COGS", "cogs")]
        public double Cogs { get; set; }

        [Docmo_Common.Infrastructure.Components.DbFieldMap("Non-Moving Inventory", "nonmoving_inventory")]
        public double NonMovingInventory { get; set; }

        [Docmo_Common.Infrastructure.Components.DbFieldMap("projected_increase")]
        public double ProjectedIncrease { get; set; }

        [Docmo_Common.Infrastructure.Components.DbFieldMap("projected_margin")]
        public double ProjectedMargin { get; set; }

        [Docmo_Common.Infrastructure.Components.DbFieldMap("projected_turns")]
        public double ProjectedTurns { get; set; }

        [Docmo_Common.Infrastructure.Components.DbFieldMap("projected_sales_override")]
        public double ProjectedSalesOverride { get; set; }

        [Docmo_Common.Infrastructure.Components.DbFieldMap("projected_cogs_override")]
        public double ProjectedCogsOverride { get; set; }

        /// <summary>
        /// Unmapped flag that nothing in this file sets, so it stays false unless other code sets
        /// it.
        /// </summary>
        public bool IsModified { get; set; }
    }

    /// <summary>
    /// Every property except IsModified maps to a single snake_case name. LastUpdateDate is a
    /// non-nullable DateTime, so it holds DateTime.MinValue when never set.
    /// </summary>
    public class GmSalesEntry
    {
        [Docmo_Common.Infrastructure.Components.DbFieldMap("id")]
        public int Id { get; set; }

        [Docmo_Common.Infrastructure.Components.DbFieldMap("store")]
        public string Store { get; set; }

        [Docmo_Common.Infrastructure.Components.DbFieldMap("month")]
        public int Month { get; set; }

        [Docmo_Common.Infrastructure.Components.DbFieldMap("year")]
        public int Year { get; set; }

        [Docmo_Common.Infrastructure.Components.DbFieldMap("date_updated")]
        public DateTime LastUpdateDate { get; set; }

        [Docmo_Common.Infrastructure.Components.DbFieldMap("status")]
        public string Status { get; set; }

        [Docmo_Common.Infrastructure.Components.DbFieldMap("business_days_in_month")]
        public int BusinessDaysInMonth { get; set; }

        [Docmo_Common.Infrastructure.Components.DbFieldMap("business_days_completed")]
        public int BusinessDaysCompleted { get; set; }

        [Docmo_Common.Infrastructure.Components.DbFieldMap("store_id")]
        public int StoreId { get; set; }

        public bool IsModified { get; set; }
    }
}
