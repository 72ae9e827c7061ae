/*
 * Runs a user-administration screen. It loads users, stores, departments and per-user
 * store/department mappings, lets the operator select, edit or add a user or reset a password, and
 * saves through the account service. Commands are built once in the constructor, and their
 * CanExecute checks read the mode flags IsEditUserMode, IsChangingPassword and IsAddingNewUser.
 * The setters for IsEditUserMode and IsChangingPassword re-raise CanExecuteChanged, so buttons
 * follow the current mode. Selecting a user rebuilds UserStoreDepartmentMappings from the cached
 * dictionary and the full store and department lists, which InitializeUserManagement fills.
 * Service results are applied on the UI thread through Dispatcher.Invoke, with ShowBusyEvent and
 * HideBusyEvent around each load or save.
 */
using Docmo_Common.Infrastructure;
using Docmo_Common.Infrastructure.Components;
using Docmo_Common.Infrastructure.Services;
using Docmo_Common.Wpf.Infrastructure;
using Docmo_Common.Wpf.Lib;
using Docmo_Common.Wpf.Services;
using RalleVik.DepartmentManagement;
using RalleVik.StoreManagement;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace RalleVik.AccountManagement
{
    public class UserManagementViewModel : ViewModelBase
    {
        private IAccountManagementService accountManagementService;
        private IDepartmentManagementService departmentManagementService;
        private IStoreManagementService storeManagementService;
        private IMessageBoxService messageBoxService;

        /// <summary>
        /// SaveUserAsync checks the user with this before persisting, and only the first error
        /// message of a failed result is shown.
        /// </summary>
        private IEntityValidator<User> userValidator;

        #region Private store

        /// <summary>
        /// Snapshot clone of the selected user, taken by EditUser, AddNewUser and SavePassword.
        /// CancelUserEdit copies five fields back from it, and SavePasswordAsync restores Password
        /// and Salt from it when the save fails.
        /// </summary>
        private User editingUser;
        /// <summary>
        /// Full store list from initialization. It is used only when an admin is logged in; other
        /// users get their own ManagedStores when default mappings are built.
        /// </summary>
        private List<Store> stores;
        /// <summary>
        /// Full department list. Every store mapping built for display gets all of these as
        /// checkbox entries.
        /// </summary>
        private List<Department> departments;
        /// <summary>
        /// Maps a user id to that user's saved mappings.
        /// CreateUserStoreDepartmentMappingsDictionary replaces it as a whole, SaveUserAsync
        /// overwrites one entry, and users without saved mappings have no key.
        /// </summary>
        private Dictionary<int, List<UserStoreDepartmentMapping>> allUserStoreDepartmentMappings;
        private ObservableCollection<User> users;
        private User selectedUser;
        /// <summary>
        /// Mapping view for the selected user, rebuilt by SetStoreDepartmentMappingsForSelectedUser
        /// on each selection. SaveUser copies it onto the user.
        /// </summary>
        private ObservableCollection<UserStoreDepartmentMapping> userStoreDepartmentMappings;
        private string password;
        private string confirmedPassword;
        private bool isEditUserMode;
        private bool isChangingPassword;
        private bool isAddingNewUser;
        /// <summary>
        /// Password labels. AddNewUser and ResetPassword set them to different texts for the two
        /// password modes.
        /// </summary>
        private string passwordTitle;
        private string confirmPasswordTitle;

        #endregion

        #region Events

        /// <summary>
        /// Raised by EditUser and AddNewUser with null event args once edit mode is on.
        /// </summary>
        public event EventHandler<EventArgs> UserEditModeEntered;
        private void OnUserEditModeEntered(object sender, EventArgs e)
        {
            if (UserEditModeEntered != null)
                UserEditModeEntered(sender, e);
        }

        /// <summary>
        /// Raised by ResetPassword with null event args after password mode is switched on.
        /// </summary>
        public event EventHandler<EventArgs> PasswordChangeModeEntered;
        private void OnPasswordChangeModeEntered(object sender, EventArgs e)
        {
            if (PasswordChangeModeEntered != null)
                PasswordChangeModeEntered(sender, e);
        }

        #endregion

        #region Properties

        public DelegateCommand<object> InitializeUserManagementCommand { get; private set; }

        public DelegateCommand<object> AddNewUserCommand { get; private set; }

        public DelegateCommand<object> EditUserCommand { get; private set; }

        public DelegateCommand<object> SaveUserCommand { get; private set; }

        public DelegateCommand<object> SavePasswordCommand { get; private set; }

        public DelegateCommand<object> CancelUserEditCommand { get; private set; }

        public DelegateCommand<object> ResetPasswordCommand { get; private set; }

        public DelegateCommand<object> CancelPasswordResetCommand { get; private set; }
        
        public DelegateCommand<bool> SetAdminStatusCommand { get; private set; }

        public DelegateCommand<bool> SetActiveStatusCommand { get; private set; }

        public ObservableCollection<User> Users
        {
            get
            {
                return this.users;
            }
            set
            {
                this.users = value;
                base.OnPropertyChanged("Users");
            }
        }

        /// <summary>
        /// Setting this rebuilds the mapping view and refreshes EditUserCommand. The rebuild reads
        /// allUserStoreDepartmentMappings, stores and departments, so those must be loaded first. A
        /// null value leaves the previous mapping view in place, because the rebuild does nothing
        /// without a user.
        /// </summary>
        public User SelectedUser
        {
            get
            {
                return this.selectedUser;
            }
            set
            {
                this.selectedUser = value;
                base.OnPropertyChanged("SelectedUser");
                SetStoreDepartmentMappingsForSelectedUser();
                EditUserCommand.RaiseCanExecuteChanged();
            }
        }

        public ObservableCollection<UserStoreDepartmentMapping> UserStoreDepartmentMappings
        {
            get
            {
                return this.userStoreDepartmentMappings;
            }
            set
            {
                this.userStoreDepartmentMappings = value;
                base.OnPropertyChanged("UserStoreDepartmentMappings");
            }
        }

        public string Password
        {
            get
            {
                return this.password;
            }
            set
            {
                this.password = value;
                base.OnPropertyChanged("Password");
            }
        }

        public string ConfirmedPassword
        {
            get
            {
                return this.confirmedPassword;
            }
            set
            {
                this.confirmedPassword = value;
                base.OnPropertyChanged("ConfirmedPassword");
            }
        }

        public bool IsEditUserMode
        {
            get
            {
                return this.isEditUserMode;
            }
            set
            {
                // Also raises CanManageAdminRole, which is derived from this flag, and refreshes
                // the three commands whose CanExecute reads it.
                this.isEditUserMode = value;
                base.OnPropertyChanged("IsEditUserMode");
                base.OnPropertyChanged("CanManageAdminRole");
                this.EditUserCommand.RaiseCanExecuteChanged();
                this.SaveUserCommand.RaiseCanExecuteChanged();
                this.AddNewUserCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Derived and not stored: it is true while adding a user or changing a password. SaveUser
        /// then validates and applies the password, and the setters of both source flags raise its
        /// change.
        /// </summary>
        public bool IsUpdatePasswordMode
        {
            get
            {
                return IsAddingNewUser || IsChangingPassword;
            }
        }

        public bool IsChangingPassword
        {
            get
            {
                return this.isChangingPassword;
            }
            set
            {
                // Every command whose CanExecute reads this flag is refreshed here, so reset and
                // edit buttons lock while a password change is open.
                this.isChangingPassword = value;
                base.OnPropertyChanged("IsChangingPassword");
                base.OnPropertyChanged("IsUpdatePasswordMode");

                this.AddNewUserCommand.RaiseCanExecuteChanged();
                this.SavePasswordCommand.RaiseCanExecuteChanged();
                this.ResetPasswordCommand.RaiseCanExecuteChanged();
                this.EditUserCommand.RaiseCanExecuteChanged();
                this.SaveUserCommand.RaiseCanExecuteChanged();
            }
        }

        public bool IsAddingNewUser
        {
            get
            {
                return this.isAddingNewUser;
            }
            set
            {
                // Unlike the other flag setters it raises no CanExecuteChanged. Each caller in
                // this class sets IsEditUserMode next, and that setter refreshes the commands.
                this.isAddingNewUser = value;
                base.OnPropertyChanged("IsAddingNewUser");
                base.OnPropertyChanged("IsUpdatePasswordMode");
            }
        }

        /// <summary>
        /// True only while editing, and only when the logged-in session user is an admin. It reads
        /// ApplicationSession.LoggedInUser, which must be set.
        /// </summary>
        public bool CanManageAdminRole
        {
            get
            {
                return IsEditUserMode && ApplicationSession.LoggedInUser.IsAdmin;
            }
        }

        public string PasswordTitle
        {
            get
            {
                return passwordTitle;
            }

            set
            {
                passwordTitle = value;
                OnPropertyChanged("PasswordTitle");
            }
        }

        public string ConfirmPasswordTitle
        {
            get
            {
                return confirmPasswordTitle;
            }

            set
            {
                confirmPasswordTitle = value;
                OnPropertyChanged("ConfirmPasswordTitle");
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// InitializeCommands must run before any mode flag or SelectedUser is assigned, since
        /// those setters call RaiseCanExecuteChanged on the command properties.
        /// </summary>
        public UserManagementViewModel(ILogService logService,
                                       IEventAggregator eventAggregator,
                                       IAccountManagementService accountManagementService,
                                       IStoreManagementService storeManagementService,
                                       IDepartmentManagementService departmentManagementService,
                                       IEntityValidator<User> userValidator,
                                       IMessageBoxService messageBoxService) : base(logService, eventAggregator)
        {
            this.accountManagementService = accountManagementService;
            this.storeManagementService = storeManagementService;
            this.departmentManagementService = departmentManagementService;
            this.userValidator = userValidator;
            this.messageBoxService = messageBoxService;

            InitializeCommands();
        }

        #endregion

        #region Private methods

        private void InitializeCommands()
        {
            // Commands built without a CanExecute (initialize, cancel edit, admin and active
            // status, cancel reset) are always enabled.
            this.InitializeUserManagementCommand = new DelegateCommand<object>(this.InitializeUserManagement);
            this.EditUserCommand = new DelegateCommand<object>(this.EditUser, this.CanEditUser);
            this.AddNewUserCommand = new DelegateCommand<object>(this.AddNewUser, this.CanAddNewUser);
            this.CancelUserEditCommand = new DelegateCommand<object>(this.CancelUserEdit);
            this.SaveUserCommand = new DelegateCommand<object>(this.SaveUser, this.CanSaveUser);
            this.SavePasswordCommand = new DelegateCommand<object>(this.SavePassword, this.CanSavePassword);
            this.SetAdminStatusCommand = new DelegateCommand<bool>(this.SetAdminStatus);
            this.SetActiveStatusCommand = new DelegateCommand<bool>(this.SetActiveStatus);
            this.ResetPasswordCommand = new DelegateCommand<object>(this.ResetPassword, this.CanResetPassword);
            this.CancelPasswordResetCommand = new DelegateCommand<object>(this.CancelPasswordReset);
        }

        /// <summary>
        /// Clears all modes and both password fields, shows the busy indicator, then starts the
        /// load without awaiting it. The load hides the indicator on both success and failure.
        /// </summary>
        private void InitializeUserManagement(object state)
        {
            this.IsAddingNewUser = false;
            this.IsEditUserMode = false;
            this.IsChangingPassword = false;
            this.Password = string.Empty;
            this.ConfirmedPassword = string.Empty;
            eventAggregator.Publish<ShowBusyEvent>(null);

            InitializeUserManagementAsync();
        }

        private async Task InitializeUserManagementAsync()
        {
            // The whole load runs on a thread-pool thread, and UI-bound state is changed only
            // inside Dispatcher.Invoke.
            await Task.Run(async () =>
            {
                try
                {
                    // All four requests start before the await, so they run at the same time. If
                    // any of them fails, WhenAll throws and the catch below runs.
                    var getUsersTask = accountManagementService.GetUsersAsync();
                    var getUserStoreDepartmentsTask = accountManagementService.GetUserStoreDepartmentMappingsAsync();
                    var getStoresTask = storeManagementService.GetStoresAsync();
                    var getDepartmentsTask = departmentManagementService.GetDepartmentsAsync();

                    await Task.WhenAll(getUsersTask, getUserStoreDepartmentsTask, getStoresTask, getDepartmentsTask);

                    Dispatcher.Invoke(() =>
                    {
                        this.Users = new ObservableCollection<User>(getUsersTask.Result);
                        // Stores, departments and the mapping dictionary are set before
                        // SelectedUser, because the SelectedUser setter reads all three to build
                        // the mapping view.
                        this.stores = getStoresTask.Result;
                        this.departments = getDepartmentsTask.Result;
                        CreateUserStoreDepartmentMappingsDictionary(getUserStoreDepartmentsTask.Result);
                        // An empty user list gives null here, which leaves no mapping view built.
                        this.SelectedUser = this.Users.FirstOrDefault();
                        eventAggregator.Publish<HideBusyEvent>(null);
                    });
                }
                catch (Exception ex)
                {
                    Dispatcher.Invoke(() =>
                    {
                        eventAggregator.Publish<HideBusyEvent>(null);
                        messageBoxService?.ShowAlert("Error loading users");
                        logService?.LogError(nameof(InitializeUserManagementAsync), ex);
                    });
                }
            });
        }

        /// <summary>
        /// Reloads only users and mappings, keeping the cached stores and departments.
        /// SaveUserAsync calls it after a new user is stored.
        /// </summary>
        private async Task RefreshUsersWithMappingsAsync()
        {
            try
            {
                var getUsersTask = accountManagementService.GetUsersAsync();
                var getUserStoreDepartmentsTask = accountManagementService.GetUserStoreDepartmentMappingsAsync();

                await Task.WhenAll(getUsersTask, getUserStoreDepartmentsTask);

                Dispatcher.Invoke(() =>
                {
                    this.Users = new ObservableCollection<User>(getUsersTask.Result);
                    CreateUserStoreDepartmentMappingsDictionary(getUserStoreDepartmentsTask.Result);
                    // Users now holds new instances, so the selection is looked up again by Id. It
                    // becomes null if no user in the fresh list has that Id.
                    if (SelectedUser != null)
                        this.SelectedUser = this.Users.FirstOrDefault(u => u.Id == SelectedUser.Id);

                    eventAggregator.Publish<HideBusyEvent>(null);
                });
            }
            catch (Exception ex)
            {
                eventAggregator.Publish<HideBusyEvent>(null);
                messageBoxService?.ShowAlert("Error loading users");
                logService?.LogError(nameof(RefreshUsersWithMappingsAsync), ex);
            }
        }

        /// <summary>
        /// Builds one blank mapping per store the logged-in user may assign: every store for an
        /// admin, otherwise that user's ManagedStores. Each mapping gets a copy of the full
        /// department list and one unchecked selection per department, with IsStoreManager left
        /// false. For example, an admin with 3 stores and 4 departments gets 3 mappings with 4
        /// unchecked boxes each.
        /// </summary>
        private ObservableCollection<UserStoreDepartmentMapping> GetDefaultStoreDepartmentMappings()
        {
            var newMappingCollection = new ObservableCollection<UserStoreDepartmentMapping>();
            List<Store> assignableStores = (ApplicationSession.LoggedInUser.IsAdmin) ? stores.ToList() : ApplicationSession.LoggedInUser.ManagedStores.ToList();

            foreach (var store in assignableStores)
            {
                var mapping = new UserStoreDepartmentMapping()
                {
                    Store = store,
                    Departments = this.departments.ToList(),
                    DepartmentSelections = new ObservableCollection<EntitySelection<Department>>(this.departments.Select(d => new EntitySelection<Department>() { Entity = d }))
                };
                newMappingCollection.Add(mapping);
            }

            return newMappingCollection;
        }

        /// <summary>
        /// Starts from the blank defaults and overlays the selected user's saved mappings store by
        /// store, matched on store Id. Saved stores outside the assignable set are not shown. For
        /// example, a manager of stores 1 and 2 viewing a user saved for stores 2 and 5 sees store
        /// 1 blank, store 2 filled, and store 5 omitted.
        /// </summary>
        private void SetStoreDepartmentMappingsForSelectedUser()
        {
            if (SelectedUser != null)
            {
                // A user with no key in the cache gets the blank defaults unchanged.
                var userMappings = allUserStoreDepartmentMappings.ContainsKey(SelectedUser.Id) ? allUserStoreDepartmentMappings[SelectedUser.Id] : null;
                var newMappingCollection = GetDefaultStoreDepartmentMappings();

                if (userMappings != null)
                {
                    foreach (var mapping in newMappingCollection.Where(usd => userMappings.Any(m => m.Store.Id == usd.Store.Id)))
                    {
                        // If the saved list holds more than one mapping for a store, the first one
                        // wins.
                        UserStoreDepartmentMapping matchingMapping = userMappings.First(m => m.Store.Id == mapping.Store.Id);

                        mapping.IsStoreManager = matchingMapping.IsStoreManager;
                        foreach (var entitySelection in mapping.DepartmentSelections)
                            entitySelection.IsSelected = matchingMapping.Departments.Any(d => d != null && d.Id == entitySelection.Entity.Id);
                    }
                }

                this.UserStoreDepartmentMappings = newMappingCollection;
            }
        }

        /// <summary>
        /// Groups the flat mapping list by UserId into a fresh dictionary, with each list keeping
        /// input order. Empty input gives an empty dictionary.
        /// </summary>
        private void CreateUserStoreDepartmentMappingsDictionary(List<UserStoreDepartmentMapping> userStoreDepartments)
        {
            allUserStoreDepartmentMappings = new Dictionary<int, List<UserStoreDepartmentMapping>>();

            foreach (int userId in userStoreDepartments.Select(u => u.UserId).Distinct())
            {
                IEnumerable<UserStoreDepartmentMapping> mappings = userStoreDepartments.Where(m => m.UserId == userId);
                allUserStoreDepartmentMappings.Add(userId, mappings.ToList());
            }
        }

        /// <summary>
        /// Snapshots the selected user so CancelUserEdit can restore it. Edits are then made
        /// directly on the SelectedUser object.
        /// </summary>
        private void EditUser(object state)
        {
            this.editingUser = this.SelectedUser.Clone();
            this.IsAddingNewUser = false;
            this.IsEditUserMode = true;
            OnUserEditModeEntered(this, null);
        }

        private bool CanEditUser(object state)
        {
            // An Id above zero excludes a new user that is not yet stored.
            return (this.SelectedUser != null) && (this.SelectedUser.Id > 0) && !this.IsEditUserMode && !this.IsChangingPassword;
        }

        /// <summary>
        /// Restores only FirstName, LastName, RegistrationDate, IsActive and IsAdmin from the
        /// snapshot. Other fields and the mapping view are left as they are.
        /// </summary>
        private void CancelUserEdit(object state)
        {
            if (editingUser != null)
            {
                this.SelectedUser.FirstName = this.editingUser.FirstName;
                this.SelectedUser.LastName = this.editingUser.LastName;
                this.SelectedUser.RegistrationDate = this.editingUser.RegistrationDate;
                this.SelectedUser.IsActive = this.editingUser.IsActive;
                this.SelectedUser.IsAdmin = this.editingUser.IsAdmin;
            }

            CloseEditMode();
        }

        private void CloseEditMode()
        {
            IsAddingNewUser = false;
            IsEditUserMode = false;
            IsChangingPassword = false;
        }

        /// <summary>
        /// When adding a user or changing a password, the password is validated and applied through
        /// UpdateUserPassword before the save. If validation fails, an error is shown, nothing is
        /// saved and the mode stays open.
        /// </summary>
        private void SaveUser(object state)
        {
            bool success = true;

            if (IsUpdatePasswordMode)
            {
                success = ValidatePasswordUpdate();
                if (success)
                    accountManagementService.UpdateUserPassword(this.SelectedUser, this.Password);
            }

            if (success)
            {
                // Copies the displayed mapping objects onto the user, so the save sends what the
                // view currently holds.
                this.SelectedUser.StoreDepartmentMappings = this.UserStoreDepartmentMappings.ToList();
                eventAggregator.Publish<ShowBusyEvent>(null);

                // Not awaited; errors are caught and reported inside SaveUserAsync.
                SaveUserAsync();
            }
        }

        private async Task SaveUserAsync()
        {
            await Task.Run(async () =>
            {
                try
                {
                    // Captured before the save: an Id of zero or less marks a user not yet stored,
                    // and that needs a full reload afterwards.
                    bool needReload = (this.SelectedUser.Id <= 0);

                    EntityValidationResult validationResult = await userValidator.ValidateAsync(this.SelectedUser);

                    // On a failed validation, the busy indicator is hidden and edit mode stays
                    // open so the operator can correct the input.
                    if (!validationResult.IsValid)
                    {
                        Dispatcher.Invoke(() =>
                        {
                            eventAggregator.Publish<HideBusyEvent>(null);
                            messageBoxService.ShowError(validationResult.ErrorMessages.First());
                        });
                    }
                    else
                    {
                        await accountManagementService.SaveUserAsync(this.SelectedUser, ApplicationSession.LoggedInUser.Id);

                        Dispatcher.Invoke(() =>
                        {
                            CloseEditMode();
                            if (needReload)
                            {
                                RefreshUsersWithMappingsAsync();
                            }
                            else
                            {
                                // For an existing user, the cache entry is replaced with the
                                // mappings just saved, so later selections show them without a
                                // reload.
                                this.allUserStoreDepartmentMappings[this.SelectedUser.Id] = this.SelectedUser.StoreDepartmentMappings;
                                // Re-assigning runs the SelectedUser setter, which rebuilds the
                                // mapping view from the updated cache.
                                this.SelectedUser = this.Users.FirstOrDefault(u => u.Id == this.SelectedUser.Id);
                                eventAggregator.Publish<HideBusyEvent>(null);
                            }
                        });
                    }
                }
                catch (Exception ex)
                {
                    Dispatcher.Invoke(() =>
                    {
                        eventAggregator.Publish<HideBusyEvent>(null);
                        messageBoxService?.ShowAlert("Error saving users");
                        logService?.LogError(nameof(SaveUserAsync), ex);
                    });
                }
            });
        }

        private bool CanSaveUser(object state)
        {
            // Save is offered in either edit mode or password mode.
            return (IsEditUserMode || IsChangingPassword);
        }

        private void AddNewUser(object state)
        {
            // Setting the service's blank user rebuilds the mapping view; with no cached entry for
            // its Id, every assignable store shows as unassigned.
            this.SelectedUser = this.accountManagementService.GetNewUser();
            this.editingUser = this.SelectedUser.Clone();
            this.IsAddingNewUser = true;
            this.IsEditUserMode = true;
            this.PasswordTitle = "PASSWORD";
            this.ConfirmPasswordTitle = "CONFIRM PASSWORD";
            OnUserEditModeEntered(this, null);
        }

        private bool CanAddNewUser(object state)
        {
            // Adding is blocked while any edit or password change is open.
            return !this.IsEditUserMode && !this.IsChangingPassword;
        }

        /// <summary>
        /// Enters password mode only. The fields stay on the same selected user, and
        /// SavePasswordCommand stores the change.
        /// </summary>
        private void ResetPassword(object state)
        {
            this.IsChangingPassword = true;
            this.PasswordTitle = "NEW PASSWORD";
            this.ConfirmPasswordTitle = "CONFIRM NEW PASSWORD";
            OnPasswordChangeModeEntered(this, null);
        }

        private bool CanResetPassword(object state)
        {
            return !this.IsEditUserMode && !this.IsChangingPassword;
        }

        /// <summary>
        /// Whitespace-only or empty passwords are rejected first; otherwise the two entries must
        /// match exactly as strings. For example, "abc" against "abc " fails as a mismatch. Only
        /// one error is shown per call.
        /// </summary>
        private bool ValidatePasswordUpdate()
        {
            bool success = true;

            if (string.IsNullOrWhiteSpace(this.Password))
            {
                success = false;
                messageBoxService.ShowError("Password must not be empty or white space");
            }
            else if (this.Password != this.ConfirmedPassword)
            {
                success = false;
                messageBoxService.ShowError("Passwords don't match.");
            }

            return success;
        }

        private void SavePassword(object state)
        {
            var success = ValidatePasswordUpdate();
            if (success)
            {
                // The snapshot is taken before UpdateUserPassword changes the user, so a failed
                // save can put the old Password and Salt back.
                this.editingUser = this.SelectedUser.Clone();
                accountManagementService.UpdateUserPassword(this.SelectedUser, this.Password);
                eventAggregator.Publish<ShowBusyEvent>(null);

                SavePasswordAsync();
            }
        }

        private async Task SavePasswordAsync()
        {
            await Task.Run(async () =>
            {
                try
                {
                    // Only the profile is saved here, not the store and department mappings.
                    await accountManagementService.SaveUserProfileAsync(this.SelectedUser);

                    Dispatcher.Invoke(() =>
                    {
                        CloseEditMode();
                        IsChangingPassword = false;
                        eventAggregator.Publish<HideBusyEvent>(null);
                    });
                }
                catch (Exception ex)
                {
                    // Restores the previous Password and Salt on the user object before reporting
                    // the error.
                    this.SelectedUser.Password = this.editingUser.Password;
                    this.SelectedUser.Salt = this.editingUser.Salt;
                    Dispatcher.Invoke(() =>
                    {
                        eventAggregator.Publish<HideBusyEvent>(null);
                        messageBoxService?.ShowAlert("Error updating password");
                        logService?.LogError(nameof(SavePasswordAsync), ex);
                    });
                }
            });
        }

        private bool CanSavePassword(object state)
        {
            // Enabled only while a password change is open.
            return this.IsChangingPassword;
        }

        private void CancelPasswordReset(object state)
        {
            // Leaves the entered password text in place.
            this.IsChangingPassword = false;
        }

        private void SetAdminStatus(bool isAdmin)
        {
            // Writes straight to the selected user; CancelUserEdit can undo it through the edit
            // snapshot.
            this.SelectedUser.IsAdmin = isAdmin;
        }

        private void SetActiveStatus(bool isActive)
        {
            this.SelectedUser.IsActive = isActive;
        }

        #endregion
    }
}
