/*
 * Drives the change-password dialog: it validates the three entries against the logged-in session
 * user, rehashes the new password onto that user, and saves it in the background. SaveNewPassword
 * snapshots the user before overwriting the hash and salt. If the save throws, the catch restores
 * both fields from that snapshot. The two events ask the view to focus the current-password box
 * after init or a failed check, or to clear all boxes after success. Cancel publishes a
 * CloseWindowEvent.
 */
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows.Threading;
using Docmo_Common.Infrastructure;
using Docmo_Common.Infrastructure.Components;
using Docmo_Common.Infrastructure.Services;
using Docmo_Common.Wpf.Infrastructure;
using Docmo_Common.Wpf.Services;

namespace RalleVik.AccountManagement
{
    public class ChangePasswordViewModel : ViewModelBase
    {
        #region Fields

        private readonly IMessageBoxService messageBoxService;
        private readonly IAccountManagementService accountManagementService;
        #endregion

        #region Events

        /// <summary>
        /// Raised on InitializePasswordReset and after a failed validation so the view moves focus
        /// to the current-password box.
        /// </summary>
        public event EventHandler PasswordResetInitiated;
        private void OnPasswordResetInitiated(object sender, EventArgs e)
        {
            PasswordResetInitiated?.Invoke(sender, e);
        }

        /// <summary>
        /// Raised only after the profile save succeeds, on the dispatcher thread.
        /// </summary>
        public event EventHandler PasswordResetCompleted;
        private void OnPasswordResetCompleted(object sender, EventArgs e)
        {
            PasswordResetCompleted?.Invoke(sender, e);
        }

        #endregion

        #region Properties
        /// <summary>
        /// Filled by the view's KeyUp handlers rather than by binding.
        /// </summary>
        public string CurrentPassword { get; set; }
        public string NewPassword { get; set; }
        public string ConfirmedPassword { get; set; }
        #endregion

        #region Commands and commands initialization
        public DelegateCommand<object> SaveNewPasswordCommand { get; private set; }
        public DelegateCommand<object> CancelPasswordResetCommand { get; private set; }
        public DelegateCommand<object> InitializePasswordResetCommand { get; private set; }

        /// <summary>
        /// Snapshot of the session user taken before the password changes; the failure path
        /// restores Password and Salt from it.
        /// </summary>
        private User editingUser;


        public ChangePasswordViewModel(ILogService logService, IEventAggregator eventAggregator, IMessageBoxService messageBoxService, IAccountManagementService accountManagementService) : base(logService, eventAggregator)
        {
            this.messageBoxService = messageBoxService;
            this.accountManagementService = accountManagementService;
            InitializeCommands();
        }

        private void InitializeCommands()
        {
            SaveNewPasswordCommand = new DelegateCommand<object>(SaveNewPassword);
            CancelPasswordResetCommand = new DelegateCommand<object>(Cancel);
            InitializePasswordResetCommand = new DelegateCommand<object>(InitializePasswordReset);
        }

        private void InitializePasswordReset(object state)
        {
            this.OnPasswordResetInitiated(this, null);
        }

        private void SaveNewPassword(object state)
        {
            (bool validInput, string invalidMessage) = ValidatePasswordInputs();
            if (validInput)
            {
                // The clone must come before UpdateUserPassword, which overwrites Salt and
                // Password on the session user in place.
                editingUser = ApplicationSession.LoggedInUser.Clone();
                accountManagementService.UpdateUserPassword(ApplicationSession.LoggedInUser, NewPassword);
                eventAggregator.Publish<ShowBusyEvent>(null);
                // Not awaited, so the command returns at once. Errors are handled inside the task,
                // and HideBusyEvent is published on both outcomes to close the busy state opened
                // just above.
                SavePasswordAsync();
            }
            else
            {
                messageBoxService.ShowAlert(invalidMessage);
                this.OnPasswordResetInitiated(this, null);
            }
        }

        /// <summary>
        /// Checks run in order and the first failure wins. Example: an empty current password with
        /// mismatched new entries yields "Please provide current password." The hash comparison
        /// runs only once all three fields are non-blank.
        /// </summary>
        private (bool valid, string message) ValidatePasswordInputs()
        {
            bool valid = false;
            string message = string.Empty;
            var loggedInUser = ApplicationSession.LoggedInUser;
            if (string.IsNullOrWhiteSpace(CurrentPassword))
            {
                message = "Please provide current password.";
            }
            else if (string.IsNullOrWhiteSpace(NewPassword) || string.IsNullOrWhiteSpace(ConfirmedPassword))
            {
                message = "Password must not be empty or white space";
            }
            else if (!accountManagementService.IsPasswordMatched(loggedInUser, CurrentPassword)) 
            {
                message = "Current password is incorrect";
            }
            else if (NewPassword != ConfirmedPassword)
            {
                message = "Passwords don't match.";
            }
            else
            {
                valid = true;
            }

            return (valid, message);
        }

      
        private async Task SavePasswordAsync()
        {
            // Task.Run moves the save off the UI thread; all UI work and event raising is
            // marshalled back through Dispatcher.Invoke.
            await Task.Run(async()=>
            {
                try
                {
                    await accountManagementService.SaveUserProfileAsync(ApplicationSession.LoggedInUser);
                    
                    Dispatcher.Invoke(() =>
                    {
                        eventAggregator.Publish<HideBusyEvent>(null);
                        messageBoxService.ShowAttention("Successfully updated password.");
                        this.OnPasswordResetCompleted(this, null);
                    });
                }
                catch (Exception ex)
                {
                    // Puts back the old hash and salt so the session user again holds the
                    // credentials it had before this attempt.
                    ApplicationSession.LoggedInUser.Password = editingUser.Password;
                    ApplicationSession.LoggedInUser.Salt = editingUser.Salt;
                    Dispatcher.Invoke(() =>
                    {
                        eventAggregator.Publish<HideBusyEvent>(null);
                        messageBoxService?.ShowAlert("Error updating password");
                        logService?.LogError(nameof(SavePasswordAsync), ex);
                    });
                }
            });
        }

        private void Cancel(object state)
        {
            // Closes the window with RefreshNeeded false; the entered passwords are not cleared.
            CloseUI();
        }

        private void CloseUI()
        {
            CloseWindowEvent appevent = new CloseWindowEvent { RefreshNeeded = false };
            eventAggregator.Publish<CloseWindowEvent>(appevent);
        }

        #endregion

    }
}
