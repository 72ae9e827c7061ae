/*
 * Code-behind for the change-password view. It copies each PasswordBox's text into the view model
 * on key release, since PasswordBox.Password cannot be data-bound. It also reacts to the view
 * model's events by focusing or clearing the boxes on the dispatcher.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace RalleVik.AccountManagement
{
    /// <summary>
    /// Interaction logic for ChangePasswordControl.xaml
    /// </summary>
    public partial class ChangePasswordControl : UserControl
    {
        private readonly ChangePasswordViewModel viewModel;
        public ChangePasswordControl(ChangePasswordViewModel viewModel)
        {
            this.InitializeComponent();
            this.viewModel = viewModel;
            this.DataContext = viewModel;
            viewModel.PasswordResetInitiated -= ViewModel_PasswordResetInitiated;
            viewModel.PasswordResetInitiated += ViewModel_PasswordResetInitiated;

            viewModel.PasswordResetCompleted -= ViewModel_PasswordResetCompleted;
            viewModel.PasswordResetCompleted += ViewModel_PasswordResetCompleted;
        }

        private void ViewModel_PasswordResetInitiated(object sender, System.EventArgs e)
        {
            // Queued at ContextIdle so focus is set only after pending higher-priority dispatcher
            // work, such as layout, has run.
            this.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(() =>
            {
                txtCurrentPassword.Focus();
            }));
        }

        private void ViewModel_PasswordResetCompleted(object sender, System.EventArgs e)
        {
            this.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(() =>
            {
                // Clearing the boxes raises no KeyUp, so the view model's three password
                // properties keep their old values until the next key release in each box.
                txtCurrentPassword.Clear(); txtNewPassword.Clear(); txtConfirmNewPassword.Clear(); txtCurrentPassword.Focus();
            }));
        }
     

        private void txtCurrentPassword_KeyUp(object sender, KeyEventArgs e)
        {
            // Updates the view model on every key release, so it always holds the box's current
            // text after typing.
            viewModel.CurrentPassword = (sender as PasswordBox).Password;
        }

        private void txtNewPassword_KeyUp(object sender, KeyEventArgs e)
        {
            viewModel.NewPassword = (sender as PasswordBox).Password;
        }

        private void txtConfirmNewPassword_KeyUp(object sender, KeyEventArgs e)
        {
            viewModel.ConfirmedPassword = (sender as PasswordBox).Password;
        }
    }
}
