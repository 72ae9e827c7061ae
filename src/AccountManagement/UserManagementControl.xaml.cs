using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace RalleVik.AccountManagement
{
    /// <summary>
    /// Interaction logic for UserManagementControl.xaml
    /// </summary>
    public partial class UserManagementControl : UserControl
    {
        private UserManagementViewModel userManagementViewModel;
        /// <summary>
        /// The view model is both the binding source and the sender of the mode events this control
        /// reacts to.
        /// </summary>
        public UserManagementControl(UserManagementViewModel userManagementViewModel)
        {
            InitializeComponent();
            this.userManagementViewModel = userManagementViewModel;
            this.DataContext = this.userManagementViewModel;
            this.userManagementViewModel.UserEditModeEntered += ViewModel_UserEditModeEntered;
            this.userManagementViewModel.PasswordChangeModeEntered += ViewModel_PasswordChangeModeEntered;
        }

        /// <summary>
        /// A new account starts in the user name box, an existing one in the first name box.
        /// SelectAll runs after the caret move, so typing replaces the whole text.
        /// </summary>
        private void ViewModel_UserEditModeEntered(object sender, EventArgs e)
        {
            // Ensure focus is set after UI update, use Dispatcher to delay focus setting
            this.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(() =>
            {
                if (userManagementViewModel.IsAddingNewUser)
                {
                    txtUserName.Focus();
                    txtUserName.CaretIndex = txtUserName.Text.Length; // Place cursor at the end
                    txtUserName.SelectAll(); // Optionally select all text
                }
                else
                {
                    txtFirstName.Focus();
                    txtFirstName.CaretIndex = txtFirstName.Text.Length; // Place cursor at the end
                    txtFirstName.SelectAll(); // Optionally select all text
                }
                

            }));
        }

        private void ViewModel_PasswordChangeModeEntered(object sender, EventArgs e)
        {
            // Ensure focus is set after UI update, use Dispatcher to delay focus setting
            this.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(() =>
            {
                txtPassword.Focus();

            }));
        }

        /// <summary>
        /// PasswordBox.Password cannot be data-bound, so each key release copies the current text
        /// into the view model.
        /// </summary>
        private void txtPassword_KeyUp(object sender, KeyEventArgs e)
        {
            userManagementViewModel.Password = (sender as PasswordBox).Password;
        }

        private void txtConfirmPassword_KeyUp(object sender, KeyEventArgs e)
        {
            userManagementViewModel.ConfirmedPassword = (sender as PasswordBox).Password;
        }

        /// <summary>
        /// Text is selected only when focus arrives by Tab, so a mouse click keeps the caret where
        /// the user clicked.
        /// </summary>
        private void TextBox_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.KeyboardDevice.IsKeyDown(Key.Tab)) ((TextBox)sender).SelectAll();
        }
    }
}
