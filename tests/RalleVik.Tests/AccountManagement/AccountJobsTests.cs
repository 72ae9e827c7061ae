/*
 * Integration tests for login, logout, password change and user management that run against a live
 * database. Each test gets a fresh bootstrapper and a recorder of shown messages from
 * TestBootstrap.StartAsync, seeds rows through its helpers or raw SQL, and drives view models
 * through their commands. It then checks the messages shown, the static ApplicationSession and
 * what the account service reads back. Messages are compared as kind and text, as in "Alert: ...".
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Docmo_Common.Infrastructure;
using Docmo_Common.Infrastructure.Services;
using RalleVik.AccountManagement;
using Xunit;

namespace RalleVik.Tests.AccountManagement
{
    /// <summary>
    /// Tests in this collection run one at a time, never in parallel with each other, because they
    /// all log in and out of the static ApplicationSession.
    /// </summary>
    [Collection("ApplicationSession")]
    public class AccountJobsTests
    {
        [Fact]
        public async Task LoginSetsTheSessionAndLogoutClearsIt()
        {
            var (bootstrapper, messages) = await TestBootstrap.StartAsync();
            int storeId = await bootstrapper.AddStoreAsync(TestBootstrap.UniqueName("Store"));
            var user = await bootstrapper.AddUserAsync("pw-login", false, 0);
            // The store mapping with a NULL department is inserted and RefreshRoleMappingForUser
            // is run for the user before login; the asserts below expect this to make the user
            // that store's manager and list the store among its inventory stores.
            await bootstrapper.QueryAsync("INSERT INTO user_store_departments(user_id, store_id, department_id) VALUES(@UserId, @StoreId, NULL); CALL RefreshRoleMappingForUser(@UserId);",
                ("UserId", user.Id), ("StoreId", storeId));
            bool loginPublished = false;
            // Subscribed before Login so the flag catches the LoginSuccessfulEvent that a
            // successful login must publish.
            bootstrapper.EventAggregator.Subscribe<LoginSuccessfulEvent>(e => loginPublished = true);

            Assert.Equal("Info: Logged in as Ann Lee", bootstrapper.Login(messages, user.UserName, "pw-login"));

            Assert.True(loginPublished);
            Assert.True(ApplicationSession.IsUserLoggedIn);
            var sessionUser = ApplicationSession.LoggedInUser;
            Assert.Equal(user.Id, sessionUser.Id);
            Assert.True(sessionUser.IsStoreManager);
            // Exactly one store is expected in each list: the one mapped above.
            Assert.Equal(new[] { storeId }, sessionUser.ManagedStores.Select(s => s.Id));
            Assert.Equal(new[] { storeId }, sessionUser.AssociatedInventoryStores.Select(s => s.Id));

            // Logout happens only through the event, so this checks that a LogoutEvent subscriber
            // clears the session.
            bootstrapper.EventAggregator.Publish(new LogoutEvent());
            Assert.False(ApplicationSession.IsUserLoggedIn);
            Assert.Null(ApplicationSession.LoggedInUser);
        }

        [Fact]
        public async Task WrongPasswordOrUnknownUserSetsNothing()
        {
            var (bootstrapper, messages) = await TestBootstrap.StartAsync();
            var user = await bootstrapper.AddUserAsync("pw-right", true, 0);
            // Clears any session an earlier test in the collection left, so the final asserts see
            // only the effect of the failed logins.
            bootstrapper.EventAggregator.Publish(new LogoutEvent());

            Assert.Equal("Error: Invalid username and/or password!", bootstrapper.Login(messages, user.UserName, "pw-wrong"));
            // An unknown user name must give the same message as a wrong password.
            Assert.Equal("Error: Invalid username and/or password!", bootstrapper.Login(messages, TestBootstrap.UniqueName("nobody"), "pw-right"));

            Assert.False(ApplicationSession.IsUserLoggedIn);
            Assert.Null(ApplicationSession.LoggedInUser);
            // A failed login is expected to empty the login form's user name.
            Assert.Equal(string.Empty, bootstrapper.LoginViewModel.UserName);
        }

        [Fact]
        public async Task MaintenanceLoginHashesLegacyPasswords()
        {
            var (bootstrapper, messages) = await TestBootstrap.StartAsync();
            string userName = TestBootstrap.UniqueName("legacy");
            // A legacy row: plain text password and an empty salt, with is_admin set.
            await bootstrapper.QueryAsync("INSERT INTO users(username, first_name, is_admin, is_active, password, salt) VALUES(@Name, 'Legacy', 1, 1, 'legacy-pw', '')",
                ("Name", userName));

            Assert.Equal("Info: Hash Generation Complete. Please restart application!", bootstrapper.Login(messages, "mongooseadmin", "<MAINTENANCE_PASSWORD>"));

            var row = (await bootstrapper.QueryAsync("SELECT password, salt FROM users WHERE username = @Name", ("Name", userName))).Rows[0];
            // The row now has a salt, and its password column no longer holds the plain text. The
            // old password still logs in, so login must check it against the new hash.
            Assert.NotEqual("", row["salt"]);
            Assert.NotEqual("legacy-pw", row["password"]);
            Assert.Equal("Info: Logged in as Legacy", bootstrapper.Login(messages, userName, "legacy-pw"));
            // is_admin = 1 in the seeded row is expected to give the admin role.
            Assert.True(ApplicationSession.LoggedInUser.HasRole(Constants.ADMIN_ROLE_NAME));
        }

        [Fact]
        public async Task ChangePasswordChecksItsInputsAndSavesTheNewPassword()
        {
            var (bootstrapper, messages) = await TestBootstrap.StartAsync();
            var user = await bootstrapper.AddUserAsync("pw-old", true, 0);
            bootstrapper.Login(messages, user.UserName, "pw-old");
            var viewModel = bootstrapper.ChangePasswordViewModel;
            // Sets the three fields and runs the save. It passes WaitForMessage the count of
            // messages shown before the save, so it returns the message this save produced.
            Func<string, string, string, string> save = (current, newPassword, confirmed) =>
            {
                int before = messages.Shown.Count;
                viewModel.CurrentPassword = current;
                viewModel.NewPassword = newPassword;
                viewModel.ConfirmedPassword = confirmed;
                viewModel.SaveNewPasswordCommand.Execute(null);
                return messages.WaitForMessage(before);
            };

            // Each failing save leaves the stored password as pw-old, so the final call can still
            // use it; a whitespace-only current password is refused even though the new ones
            // match.
            Assert.Equal("Alert: Please provide current password.", save(" ", "pw-new", "pw-new"));
            // Only the confirmation is blank here, and it is reported with its own text.
            Assert.Equal("Alert: Password must not be empty or white space", save("pw-old", "pw-new", " "));
            Assert.Equal("Alert: Current password is incorrect", save("pw-wrong", "pw-new", "pw-new"));
            // With the right current password, a mismatching confirmation is still refused.
            Assert.Equal("Alert: Passwords don't match.", save("pw-old", "pw-new", "pw-other"));
            Assert.Equal("Attention: Successfully updated password.", save("pw-old", "pw-new", "pw-new"));

            // After the successful save the new password works and the old one no longer does.
            Assert.NotNull(await bootstrapper.AccountManagementService.ValidateUserCredentialsAsync(user.UserName, "pw-new"));
            Assert.Null(await bootstrapper.AccountManagementService.ValidateUserCredentialsAsync(user.UserName, "pw-old"));

            // A failed save reports on the thread that made the view model.
            var uiContext = SynchronizationContext.Current;
            // The offline bootstrapper and its view models are created while SendingContext is
            // current; the test's own context is restored straight after.
            SynchronizationContext.SetSynchronizationContext(new SendingContext());
            // The wrong password in the connection string makes every database call of the offline
            // bootstrapper fail, so its save must report an error.
            var offline = new Bootstrapper(Environment.GetEnvironmentVariable("RALLEVIK_TEST_DB") + ";Password=wrong", messages, new LogService());
            SynchronizationContext.SetSynchronizationContext(uiContext);
            bool hiddenOnViewModelThread = false;
            // Records whether HideBusyEvent is published from inside SendingContext, the context
            // the offline view model was created under.
            offline.EventAggregator.Subscribe<HideBusyEvent>(e => hiddenOnViewModelThread = SendingContext.Inside);
            // The save lambda captured the variable viewModel, not its value, so from here on it
            // drives the offline view model.
            viewModel = offline.ChangePasswordViewModel;
            Assert.Equal("Alert: Error updating password", save("pw-new", "pw-third", "pw-third"));
            Assert.True(hiddenOnViewModelThread);
        }

        [Fact]
        public async Task UserManagementAddsAndEditsAUser()
        {
            var (bootstrapper, messages) = await TestBootstrap.StartAsync();
            int storeId = await bootstrapper.AddStoreAsync(TestBootstrap.UniqueName("Store"));
            var admin = await bootstrapper.AddUserAsync("pw-admin", true, 0);
            bootstrapper.Login(messages, admin.UserName, "pw-admin");
            var viewModel = bootstrapper.UserManagementViewModel;
            // The initialise and save commands run through RunUntilNotBusy before their results
            // are read.
            bootstrapper.RunUntilNotBusy(() => viewModel.InitializeUserManagementCommand.Execute(null));
            Assert.Contains(viewModel.Users, u => u.Id == admin.Id);

            // Starts a new user in SelectedUser; the lines below fill it in.
            viewModel.AddNewUserCommand.Execute(null);
            string userName = TestBootstrap.UniqueName("new");
            viewModel.SelectedUser.UserName = userName;
            viewModel.SelectedUser.FirstName = "Ben";
            // true is the command parameter and marks the user active.
            viewModel.SetActiveStatusCommand.Execute(true);
            viewModel.Password = viewModel.ConfirmedPassword = "pw-new";
            // Single requires exactly one mapping row for the new store and one inventory
            // department in it. Ticking that department is what the role check below expects to
            // give the inventory manager and leaderboard viewer roles.
            var storeRow = viewModel.UserStoreDepartmentMappings.Single(m => m.Store.Id == storeId);
            storeRow.DepartmentSelections.Single(d => d.Entity.DepartmentCode == Constants.INVENTORY_DEPARTMENT_CODE).IsSelected = true;
            bootstrapper.RunUntilNotBusy(() => viewModel.SaveUserCommand.Execute(null));

            var added = await bootstrapper.AccountManagementService.ValidateUserCredentialsAsync(userName, "pw-new");
            // The roles are sorted first, so the order in RolesStr does not matter.
            Assert.Equal(Constants.INVENTORY_MANAGER_ROLE_NAME + "," + Constants.LEADERBOARD_VIEWER_ROLE_NAME,
                string.Join(",", added.RolesStr.Split(',').OrderBy(r => r)));
            // After saving, the view model's selected user must carry the new user's id.
            Assert.Equal(added.Id, viewModel.SelectedUser.Id);

            viewModel.EditUserCommand.Execute(null);
            // The logged-in admin is expected to be allowed to grant the admin role.
            Assert.True(viewModel.CanManageAdminRole);
            viewModel.SelectedUser.LastName = "Stone";
            viewModel.SetAdminStatusCommand.Execute(true);
            // The user becomes manager of the store through its mapping row, not through a
            // department.
            viewModel.UserStoreDepartmentMappings.Single(m => m.Store.Id == storeId).IsStoreManager = true;
            bootstrapper.RunUntilNotBusy(() => viewModel.SaveUserCommand.Execute(null));

            var edited = await bootstrapper.AccountManagementService.GetUserByIdAsync(added.Id);
            Assert.Equal("Stone", edited.LastName);
            // IsActive, set when the user was added, must survive the edit.
            Assert.True(edited.IsAdmin && edited.IsActive);
            Assert.Contains(Constants.ADMIN_ROLE_NAME, edited.RolesStr.Split(','));
            Assert.Contains(Constants.STORE_MANAGER_ROLE_NAME, edited.RolesStr.Split(','));
            var mappings = await bootstrapper.AccountManagementService.GetUserStoreDepartmentMappingsAsync();
            // Single also requires the edit to leave exactly one mapping row for the user.
            Assert.True(mappings.Single(m => m.UserId == added.Id).IsStoreManager);
        }

        [Fact]
        public async Task UserManagementResetsAPassword()
        {
            var (bootstrapper, messages) = await TestBootstrap.StartAsync();
            var admin = await bootstrapper.AddUserAsync("pw-admin", true, 0);
            var user = await bootstrapper.AddUserAsync("pw-before", false, admin.Id);
            bootstrapper.Login(messages, admin.UserName, "pw-admin");
            var viewModel = bootstrapper.UserManagementViewModel;
            bootstrapper.RunUntilNotBusy(() => viewModel.InitializeUserManagementCommand.Execute(null));

            viewModel.SelectedUser = viewModel.Users.Single(u => u.Id == user.Id);
            // Reset is read without RunUntilNotBusy, so it is expected to enter password mode at
            // once.
            viewModel.ResetPasswordCommand.Execute(null);
            Assert.True(viewModel.IsUpdatePasswordMode);
            viewModel.Password = viewModel.ConfirmedPassword = "pw-after";
            bootstrapper.RunUntilNotBusy(() => viewModel.SavePasswordCommand.Execute(null));

            // Saving is expected to leave password mode and replace the old password with the new
            // one.
            Assert.False(viewModel.IsChangingPassword);
            Assert.NotNull(await bootstrapper.AccountManagementService.ValidateUserCredentialsAsync(user.UserName, "pw-after"));
            Assert.Null(await bootstrapper.AccountManagementService.ValidateUserCredentialsAsync(user.UserName, "pw-before"));
        }
    }
}
