/*
 * Builds the program's object graph in one place: every data access class receives the same
 * database accessor, services receive data access classes and other services, validators and view
 * models receive services, and all view models share one event aggregator with App. Construction
 * does no database work; StartAsync must complete before the login view model is used. Each part
 * is made once and exposed through a property that only the constructor sets.
 */
using Docmo_Common.DataAccess.DbAccess;
using Docmo_Common.Infrastructure;
using Docmo_Common.Infrastructure.Services;
using Docmo_Common.Wpf.Services;
using RalleVik.AccountManagement;
using RalleVik.DepartmentManagement;
using RalleVik.InventoryManagement;
using RalleVik.PermissionManagement;
using RalleVik.SalesManagement;
using RalleVik.StoreManagement;
using System.Threading.Tasks;

namespace RalleVik
{
    /// <summary>
    /// Joins the program's parts: one instance of each data access class, service, validator and
    /// view model over one database accessor and one event aggregator.
    /// </summary>
    public class Bootstrapper
    {
        public Bootstrapper(string connectionString, IMessageBoxService messageBoxService, ILogService logService)
        {
            EventAggregator = new EventAggregator();
            DbAccessor = new DocmoDbAccessor(connectionString);

            // Store and department services come first because the permission and account services
            // below take them as arguments.
            StoreManagementService = new StoreManagementService(new StoreDataAccess(DbAccessor));
            DepartmentManagementService = new DepartmentManagementService(new DepartmentDataAccess(DbAccessor));
            PermissionManagementService = new PermissionManagementService(new PermissionDataAccess(DbAccessor), StoreManagementService, DepartmentManagementService);
            AccountManagementService = new AccountManagementService(new AccountDataAccess(DbAccessor), DepartmentManagementService);
            // The validator works through the same account service instance that the view models
            // receive.
            UserValidator = new UserValidator(AccountManagementService);

            // The inventory data access object is kept as a property and also passed into the
            // inventory service, so both paths reach the same instance.
            InventoryDataAccess = new InventoryDataAccess(DbAccessor);
            InventoryManagementService = new InventoryManagementService(InventoryDataAccess);
            CategoryValidator = new CategoryValidator(InventoryManagementService);
            CategoryGroupValidator = new CategoryGroupValidator(InventoryManagementService);

            VehicleDataAccess = new VehicleDataAccess(DbAccessor);

            // All three view models get the messageBoxService and logService handed in by App,
            // plus the shared EventAggregator that App subscribes to for close, busy and logout
            // events.
            LoginViewModel = new LoginViewModel(logService, EventAggregator, AccountManagementService, PermissionManagementService, messageBoxService);
            ChangePasswordViewModel = new ChangePasswordViewModel(logService, EventAggregator, messageBoxService, AccountManagementService);
            UserManagementViewModel = new UserManagementViewModel(logService, EventAggregator, AccountManagementService, StoreManagementService,
                DepartmentManagementService, UserValidator, messageBoxService);
        }

        #region [ Parts ]

        public IEventAggregator EventAggregator { get; private set; }
        public IDocmoDbAccessor DbAccessor { get; private set; }

        public IStoreManagementService StoreManagementService { get; private set; }
        public IDepartmentManagementService DepartmentManagementService { get; private set; }
        public IPermissionManagementService PermissionManagementService { get; private set; }
        public IAccountManagementService AccountManagementService { get; private set; }
        public UserValidator UserValidator { get; private set; }

        public IInventoryDataAccess InventoryDataAccess { get; private set; }
        public IInventoryManagementService InventoryManagementService { get; private set; }
        public CategoryValidator CategoryValidator { get; private set; }
        public CategoryGroupValidator CategoryGroupValidator { get; private set; }

        public IVehicleDataAccess VehicleDataAccess { get; private set; }

        public LoginViewModel LoginViewModel { get; private set; }
        public ChangePasswordViewModel ChangePasswordViewModel { get; private set; }
        public UserManagementViewModel UserManagementViewModel { get; private set; }

        #endregion

        /// <summary>
        /// Loads roles and permissions once; LoadUserRoles relies on them being there.
        /// </summary>
        public async Task StartAsync()
        {
            // App awaits this before building any window, so roles and permissions are loaded
            // before the login dialog appears.
            await PermissionManagementService.LoadRolesAndPermissionsAsync();
        }
    }
}
