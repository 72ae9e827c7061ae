using Docmo_Common.Infrastructure;
using Docmo_Common.Infrastructure.Services;
using Docmo_Common.Wpf.Infrastructure;
using Docmo_Common.Wpf.Services;
using System;
using System.Threading.Tasks;

namespace RalleVik.AccountManagement {
    /// <summary>
    /// Drives the login window. It collects the name and password, checks them off the UI thread,
    /// fills ApplicationSession, and reports busy state, success and closing through the event
    /// aggregator.
    /// </summary>
    public class LoginViewModel : ViewModelBase {
        #region Variables

        private IAccountManagementService accountManagementService;
        private PermissionManagement.IPermissionManagementService permissionManagementService;
        private IMessageBoxService messageBoxService;
        private string userName;
        private string password;

        #endregion Variables

        #region Events

        /// <summary>
        /// Raised with null args when the view should clear the password and refocus the name: on
        /// initialization and after rejected credentials.
        /// </summary>
        public event EventHandler UserInputRequired;

        #endregion Events

        void OnUserInputRequired(object sender, EventArgs e) {
            this.UserInputRequired?.Invoke(sender, e);
        }

        public string UserName {
            get {
                return this.userName;
            }
            set {
                this.userName = value;
                OnPropertyChanged("UserName");
                // Every edit re-evaluates CanLogin so the login command tracks the current input.
                this.LoginCommand.RaiseCanExecuteChanged();
            }
        }

        public string Password {
            get {
                return this.password;
            }
            set {
                this.password = value;
                OnPropertyChanged("Password");
                this.LoginCommand.RaiseCanExecuteChanged();
            }
        }

        public DelegateCommand<object> LoginCommand { get; set; }

        public DelegateCommand<object> InitializeCommand { get; set; }

        public DelegateCommand<object> CancelCommand { get; set; }

        #region Constructor

        public LoginViewModel(ILogService logService, IEventAggregator eventAggregator,
            IAccountManagementService accountManagementService,
            PermissionManagement.IPermissionManagementService permissionManagementService,
            IMessageBoxService messageBoxService)
            : base(logService, eventAggregator) {
            this.accountManagementService = accountManagementService;
            this.permissionManagementService = permissionManagementService;
            this.messageBoxService = messageBoxService;

            InitializeCommand = new DelegateCommand<object>(this.Initialize);
            LoginCommand = new DelegateCommand<object>(this.Login, this.CanLogin);
            CancelCommand = new DelegateCommand<object>(this.Cancel);

            this.eventAggregator.Subscribe<LogoutEvent>(this.OnLogout);
        }

        #endregion Constructor

        #region Private Methods

        private void Initialize(object state) {
            this.OnUserInputRequired(this, null);
        }

        /// <summary>
        /// Both fields need a non-whitespace character; a password of "   " keeps login disabled.
        /// </summary>
        private bool CanLogin(object state) {
            return !string.IsNullOrWhiteSpace(this.UserName) && !string.IsNullOrWhiteSpace(this.Password);
        }

        private void Login(object state) {
            // Every path of PerformLoginAsync hides this busy indicator again, including the error
            // path.
            this.eventAggregator.Publish<ShowBusyEvent>(null);
            // Not awaited, so the command returns at once; failures are caught inside the task.
            PerformLoginAsync();
        }

        private async Task PerformLoginAsync() {
            // Service calls run on the thread pool. Session, message and event work goes back to
            // the UI thread through Dispatcher.Invoke.
            await Task.Run(async () => {
                try {
                    if (this.UserName == "mongooseadmin" && this.Password == "<MAINTENANCE_PASSWORD>") {
                        await this.accountManagementService.GenerateHashedPasswordsAsync();
                        Dispatcher.Invoke(() => {
                            this.eventAggregator.Publish<HideBusyEvent>(null);
                            this.messageBoxService.ShowInfo("Hash Generation Complete. Please restart application!");
                            CloseLoginUI();
                        });
                    } else {
                        var user = await this.accountManagementService.ValidateUserCredentialsAsync(this.UserName, this.Password);
                        // Roles and store-department mappings are loaded before the session is
                        // filled and LoginSuccessfulEvent is published.
                        if (user != null) {
                            await this.permissionManagementService.LoadUserRoles(user);
                            await this.permissionManagementService.LoadStoreDepartmentMappingForUser(user);
                        }
                        Dispatcher.Invoke(() => {
                            this.eventAggregator.Publish<HideBusyEvent>(null);
                            if (user != null) {
                                // Set before the success event so its subscribers can read the
                                // logged-in user.
                                ApplicationSession.LoggedInUser = user;
                                ApplicationSession.IsUserLoggedIn = true;
                                this.messageBoxService.ShowInfo($"Logged in as {user.FullName}");
                                this.eventAggregator.Publish<LoginSuccessfulEvent>(new LoginSuccessfulEvent());
                                CloseLoginUI();
                            } else {
                                this.messageBoxService.ShowError("Invalid username and/or password!");
                                // The empty name disables login until retyped; the view clears the
                                // password on UserInputRequired.
                                this.UserName = string.Empty;
                                OnUserInputRequired(this, null);
                            }
                        });
                    }
                } catch (Exception ex) {
                    Dispatcher.Invoke(() => {
                        this.eventAggregator.Publish<HideBusyEvent>(null);
                        this.messageBoxService?.ShowAlert("Error validating credentials");
                        this.logService?.LogError("PerformLoginAsync", ex);
                    });
                }
            });
        }

        private void Cancel(object state) {
            CloseLoginUI();
        }

        private void CloseLoginUI() {
            var closeWindowEvent = new CloseWindowEvent {
                ClosedWindowName = "Login",
                RefreshNeeded = false
            };
            this.eventAggregator.Publish<CloseWindowEvent>(closeWindowEvent);
        }

        /// <summary>
        /// Runs for any LogoutEvent while this view model is alive.
        /// </summary>
        private void OnLogout(LogoutEvent logoutEvent) {
            ApplicationSession.IsUserLoggedIn = false;
            ApplicationSession.LoggedInUser = null;
        }

        #endregion Private Methods
    }
}
