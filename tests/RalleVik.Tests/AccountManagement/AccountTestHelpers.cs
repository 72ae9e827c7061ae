using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Docmo_Common.Infrastructure;
using Docmo_Common.Wpf.Lib;
using RalleVik.AccountManagement;
using RalleVik.DepartmentManagement;
using RalleVik.StoreManagement;
using Xunit;

namespace RalleVik.Tests.AccountManagement
{
    /// <summary>
    /// The account tests share ApplicationSession, so they run one at a time.
    /// </summary>
    [CollectionDefinition("ApplicationSession")]
    public class ApplicationSessionCollection { }

    public static class AccountTestHelpers
    {
        /// <summary>
        /// Saves a user named "Ann Lee" through AccountManagementService, with a row per store: a
        /// null department code makes the user the store's manager.
        /// </summary>
        public static async Task<User> AddUserAsync(this Bootstrapper bootstrapper, string password, bool isAdmin, int modifierUserId,
            params (int storeId, string departmentCode)[] assignments)
        {
            var departments = await bootstrapper.DepartmentManagementService.GetDepartmentsAsync();
            var user = bootstrapper.AccountManagementService.GetNewUser();
            user.UserName = TestBootstrap.UniqueName("user");
            user.FirstName = "Ann";
            user.LastName = "Lee";
            user.IsActive = true;
            user.IsAdmin = isAdmin;
            bootstrapper.AccountManagementService.UpdateUserPassword(user, password);
            user.StoreDepartmentMappings = assignments.GroupBy(a => a.storeId).Select(store => new UserStoreDepartmentMapping
            {
                Store = new Store { Id = store.Key },
                IsStoreManager = store.Any(a => a.departmentCode == null),
                Departments = new List<Department>(),
                DepartmentSelections = new ObservableCollection<EntitySelection<Department>>(departments.Select(d =>
                    new EntitySelection<Department> { Entity = d, IsSelected = store.Any(a => a.departmentCode == d.DepartmentCode) }))
            }).ToList();
            await bootstrapper.AccountManagementService.SaveUserAsync(user, modifierUserId);
            return user;
        }

        /// <summary>
        /// Logs in through LoginViewModel and returns the message it shows; after a success, waits
        /// for the login window to be closed.
        /// </summary>
        public static string Login(this Bootstrapper bootstrapper, RecordingMessageBoxService messages, string userName, string password)
        {
            bool closed = false;
            bootstrapper.EventAggregator.Subscribe<CloseWindowEvent>(e => closed = true);
            int before = messages.Shown.Count;
            bootstrapper.LoginViewModel.UserName = userName;
            bootstrapper.LoginViewModel.Password = password;
            bootstrapper.LoginViewModel.LoginCommand.Execute(null);
            var message = messages.WaitForMessage(before);
            if (message.StartsWith("Info"))
                TestBootstrap.WaitFor(() => closed, "the login window to close");
            return message;
        }

        /// <summary>
        /// Runs a command of a view model and waits for the HideBusyEvent that ends its work.
        /// </summary>
        public static void RunUntilNotBusy(this Bootstrapper bootstrapper, System.Action command)
        {
            int hidden = 0;
            bootstrapper.EventAggregator.Subscribe<HideBusyEvent>(e => hidden++);
            command();
            TestBootstrap.WaitFor(() => hidden > 0, "HideBusyEvent");
        }
    }

    /// <summary>
    /// Runs sent work at once and tells whether the current thread is inside such a send, i.e.
    /// whether a view model made under it marshalled the work back.
    /// </summary>
    public class SendingContext : SynchronizationContext
    {
        [System.ThreadStatic] public static bool Inside;

        public override void Send(SendOrPostCallback d, object state)
        {
            Inside = true;
            try { d(state); } finally { Inside = false; }
        }
    }
}
