/*
 * Account rules are checked against a real database through a started Bootstrapper. Each test adds
 * its own stores and users with AddUserAsync, then reads the results back through services, view
 * models or raw SQL. The user-management tests need a fixed order of calls: Login first, then
 * InitializeUserManagementCommand through RunUntilNotBusy, and only after that are the view
 * model's Users and mappings read. Stored role strings are split on commas and compared as sets or
 * sorted lists, so the order they are stored in does not matter.
 */
using System.Linq;
using Docmo_Common.Infrastructure.Services;
using System.Threading.Tasks;
using RalleVik.AccountManagement;
using Xunit;

namespace RalleVik.Tests.AccountManagement
{
    [Collection("ApplicationSession")]
    public class AccountRulesTests
    {
        [Fact]
        public async Task StoreManagerChangesOnlyTheStoresTheyManage()
        {
            // StartAsync gives the bootstrapper together with the recording message service that
            // Login and the validation checks read.
            var (bootstrapper, messages) = await TestBootstrap.StartAsync();
            int managedStore = await bootstrapper.AddStoreAsync(TestBootstrap.UniqueName("Store"));
            int otherStore = await bootstrapper.AddStoreAsync(TestBootstrap.UniqueName("Store"));
            // The admin is saved with modifier id 0 because no earlier user exists to act as the
            // modifier.
            var admin = await bootstrapper.AddUserAsync("pw-admin", true, 0);
            // The null department code makes this user manager of managedStore only, with no
            // department rows and no rights in otherStore.
            var manager = await bootstrapper.AddUserAsync("pw-manager", false, admin.Id, (managedStore, null));
            // The user has rows in both stores, so the test can show that the manager sees and
            // changes only the managedStore row.
            var user = await bootstrapper.AddUserAsync("pw-user", false, admin.Id, (managedStore, Constants.INVENTORY_DEPARTMENT_CODE), (otherStore, Constants.SERVICE_DEPARTMENT_CODE));
            bootstrapper.Login(messages, manager.UserName, "pw-manager");
            var viewModel = bootstrapper.UserManagementViewModel;
            bootstrapper.RunUntilNotBusy(() => viewModel.InitializeUserManagementCommand.Execute(null));

            // The user has two stores, but the manager's view lists only the mapping for the store
            // the manager manages.
            viewModel.SelectedUser = viewModel.Users.Single(u => u.Id == user.Id);
            Assert.Equal(new[] { managedStore }, viewModel.UserStoreDepartmentMappings.Select(m => m.Store.Id));
            viewModel.EditUserCommand.Execute(null);
            // A manager who is not an admin cannot grant or remove the admin role while editing.
            Assert.False(viewModel.CanManageAdminRole);
            var row = viewModel.UserStoreDepartmentMappings.Single();
            // Inventory is cleared and Online is ticked in the single visible row, which swaps the
            // user's department in managedStore.
            row.DepartmentSelections.Single(d => d.Entity.DepartmentCode == Constants.INVENTORY_DEPARTMENT_CODE).IsSelected = false;
            row.DepartmentSelections.Single(d => d.Entity.DepartmentCode == Constants.ONLINE_DEPARTMENT_CODE).IsSelected = true;
            bootstrapper.RunUntilNotBusy(() => viewModel.SaveUserCommand.Execute(null));

            // The query reads the saved rows straight from the tables, so the check does not
            // depend on the service's own read path.
            var rows = await bootstrapper.QueryAsync("SELECT usd.store_id, d.department_code FROM user_store_departments usd JOIN departments d ON d.id = usd.department_id WHERE usd.user_id = @UserId ORDER BY usd.store_id",
                ("UserId", user.Id));
            // The otherStore row must survive unchanged even though the manager never saw it; for
            // example, stores 7 and 8 give "7 ONL" and "8 SRV". The expected order assumes
            // managedStore got the lower id.
            Assert.Equal(new[] { managedStore + " ONL", otherStore + " SRV" }, rows.Rows.Cast<System.Data.DataRow>().Select(r => r[0] + " " + r[1]));
            var saved = await bootstrapper.AccountManagementService.GetUserByIdAsync(user.Id);
            // Saving recomputes the roles from the departments: leaving Inventory drops the
            // inventory manager role, and joining Online adds the online viewer role.
            Assert.DoesNotContain(Constants.INVENTORY_MANAGER_ROLE_NAME, saved.RolesStr.Split(','));
            Assert.Contains(Constants.ONLINE_VIEWER_ROLE_NAME, saved.RolesStr.Split(','));
        }

        [Fact]
        public async Task RoleRefreshGrantsAdminStoreManagerAndDepartmentRoles()
        {
            var (bootstrapper, _) = await TestBootstrap.StartAsync();
            int firstStore = await bootstrapper.AddStoreAsync(TestBootstrap.UniqueName("Store"));
            int secondStore = await bootstrapper.AddStoreAsync(TestBootstrap.UniqueName("Store"));
            var admin = await bootstrapper.AddUserAsync("pw-admin", true, 0);
            // This user is an admin, manages firstStore and has Accounting in secondStore, so
            // admin, manager and department roles all come from one save.
            var user = await bootstrapper.AddUserAsync("pw-user", true, admin.Id, (firstStore, null), (secondStore, Constants.ACCOUNTING_DEPARTMENT_CODE));
            var departmentUser = await bootstrapper.AddUserAsync("pw-user", false, admin.Id, (firstStore, Constants.CIT_DEPARTMENT_CODE));

            // The roles are sorted so the assertion can list the expected names in a fixed order.
            var roles = (await bootstrapper.AccountManagementService.GetUserByIdAsync(user.Id)).RolesStr.Split(',').OrderBy(r => r);
            // Besides the admin, store manager and accounting viewer roles, the CIT viewer role is
            // expected even though no CIT department was assigned.
            Assert.Equal(new[] { Constants.ACCOUNTING_VIEWER_ROLE_NAME, Constants.ADMIN_ROLE_NAME, Constants.CIT_VIEWER_ROLE_NAME, Constants.STORE_MANAGER_ROLE_NAME }, roles);
            roles = (await bootstrapper.AccountManagementService.GetUserByIdAsync(departmentUser.Id)).RolesStr.Split(',').OrderBy(r => r);
            // A plain CIT department member gets both the editor and the viewer role for CIT.
            Assert.Equal(new[] { Constants.CIT_EDITOR_ROLE_NAME, Constants.CIT_VIEWER_ROLE_NAME }, roles);
        }

        [Fact]
        public async Task LeaderboardDepartmentsAreTheDefaultsForAStoreManagerAndTheirOwnForOthers()
        {
            var (bootstrapper, _) = await TestBootstrap.StartAsync();
            string firstStoreName = TestBootstrap.UniqueName("Store");
            int firstStore = await bootstrapper.AddStoreAsync(firstStoreName);
            int secondStore = await bootstrapper.AddStoreAsync(TestBootstrap.UniqueName("Store"));
            var admin = await bootstrapper.AddUserAsync("pw-admin", true, 0);
            // The manager runs firstStore and works in Service at secondStore, so the two stores
            // must give different leaderboard lists.
            var manager = await bootstrapper.AddUserAsync("pw", false, admin.Id, (firstStore, null), (secondStore, Constants.SERVICE_DEPARTMENT_CODE));
            // The clerk holds one department per store and manages neither store.
            var clerk = await bootstrapper.AddUserAsync("pw", false, admin.Id, (firstStore, Constants.INVENTORY_DEPARTMENT_CODE), (secondStore, Constants.SERVICE_DEPARTMENT_CODE));
            string blankRole = TestBootstrap.UniqueName("Blank");
            // The role is inserted directly with a NULL department mapping and store-specific
            // flag, then given to the clerk, so the mapping load has to cope with a role that
            // points to no department.
            await bootstrapper.QueryAsync("INSERT INTO roles(role_name, department_mapping, is_store_specific) VALUES(@Name, NULL, 1); INSERT INTO user_roles(user_id, role_id) VALUES(@UserId, LAST_INSERT_ID());",
                ("Name", blankRole), ("UserId", clerk.Id));
            // Not started: LoadUserRoles loads the roles itself before the mappings are read.
            var permissions = new Bootstrapper(System.Environment.GetEnvironmentVariable("RALLEVIK_TEST_DB"), new RecordingMessageBoxService(), new LogService()).PermissionManagementService;
            // These are the five default leaderboard departments, in the order the service returns
            // them.
            var defaults = new[] { "General Merchandise", "Parts OTC", "Service", "Online", "Technician" };

            var managerUser = await bootstrapper.AccountManagementService.GetUserByIdAsync(manager.Id);
            await permissions.LoadUserRoles(managerUser);
            await permissions.LoadStoreDepartmentMappingForUser(managerUser);
            Assert.Equal(defaults, managerUser.AssociatedLeaderboardDepartments.Select(d => d.DepartmentName));
            // In a store they manage, the manager gets every default department, no matter which
            // departments are assigned there.
            Assert.Equal(defaults, managerUser.AssociatedStorewiseLeaderboardDepartments[firstStore].Select(d => d.DepartmentName));
            // In a store they do not manage, only the manager's own department counts.
            Assert.Equal(new[] { "Service" }, managerUser.AssociatedStorewiseLeaderboardDepartments[secondStore].Select(d => d.DepartmentName));

            var clerkUser = await bootstrapper.AccountManagementService.GetUserByIdAsync(clerk.Id);
            await permissions.LoadUserRoles(clerkUser);
            await permissions.LoadStoreDepartmentMappingForUser(clerkUser);
            // Inventory maps to the General Merchandise leaderboard department and Service to
            // Service; the names are sorted because the order across stores is not part of the
            // rule.
            Assert.Equal(new[] { "General Merchandise", "Service" }, clerkUser.AssociatedLeaderboardDepartments.Select(d => d.DepartmentName).OrderBy(n => n));
            Assert.Equal(new[] { "General Merchandise" }, clerkUser.AssociatedStorewiseLeaderboardDepartments[firstStore].Select(d => d.DepartmentName));
            // Only the store where the clerk is in Inventory counts as an inventory store.
            Assert.Equal(new[] { firstStore }, clerkUser.AssociatedInventoryStores.Select(s => s.Id));
            // HasRoleInStore looks the store up by name, not by id.
            Assert.True(clerkUser.HasRoleInStore(Constants.INVENTORY_MANAGER_ROLE_NAME, firstStoreName));
            Assert.Empty(clerkUser.ManagedStores);
            // The blank role still gets a key, but with no stores, because its department mapping
            // is NULL.
            Assert.Empty(clerkUser.StoresWithSpecificRoles[blankRole]);
        }

        [Fact]
        public async Task AddingAUserChecksPasswordsNamesAndAUserNameInUse()
        {
            var (bootstrapper, messages) = await TestBootstrap.StartAsync();
            var admin = await bootstrapper.AddUserAsync("pw-admin", true, 0);
            bootstrapper.Login(messages, admin.UserName, "pw-admin");
            var viewModel = bootstrapper.UserManagementViewModel;
            bootstrapper.RunUntilNotBusy(() => viewModel.InitializeUserManagementCommand.Execute(null));
            // AddNewUserCommand puts a fresh user in SelectedUser, which the later steps fill in
            // one field at a time.
            viewModel.AddNewUserCommand.Execute(null);
            // The message count is taken before each save so that WaitForMessage returns the
            // message this save produced, not an older one.
            System.Func<string, string, string> save = (password, confirmed) =>
            {
                int before = messages.Shown.Count;
                viewModel.Password = password;
                viewModel.ConfirmedPassword = confirmed;
                viewModel.SaveUserCommand.Execute(null);
                return messages.WaitForMessage(before);
            };

            // The checks run in a fixed order: blank password, password mismatch, empty names,
            // empty username, then username in use. Each following step clears one error so that
            // the next check is reached.
            Assert.Equal("Error: Password must not be empty or white space", save(" ", " "));
            Assert.Equal("Error: Passwords don't match.", save("pw-1", "pw-2"));
            Assert.Equal("Error: First and last name both cannot be empty", save("pw-1", "pw-1"));
            viewModel.SelectedUser.LastName = "Lee";
            Assert.Equal("Error: Username cannot be empty", save("pw-1", "pw-1"));
            viewModel.SelectedUser.UserName = admin.UserName;
            Assert.Equal("Error: The username is already in use. Please try a different one", save("pw-1", "pw-1"));
            // The validator does not flag a username as in use when it belongs to the same user
            // being checked.
            Assert.True(bootstrapper.UserValidator.Validate(admin).IsValid);
            var other = await bootstrapper.AddUserAsync("pw-other", false, admin.Id);
            other.UserName = admin.UserName;
            // A different saved user who takes the admin's name fails, and the validator returns
            // the message without the "Error: " prefix that the message box shows.
            Assert.Equal(new[] { "The username is already in use. Please try a different one" }, bootstrapper.UserValidator.Validate(other).ErrorMessages);
        }
    }
}
