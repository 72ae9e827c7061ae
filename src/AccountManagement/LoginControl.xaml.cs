using System;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace RalleVik.AccountManagement {
    /// <summary>
    /// Interaction logic for LoginControl.xaml
    /// </summary>
    public partial class LoginControl : UserControl {
        #region Variables

        private LoginViewModel viewModel;

        #endregion Variables

        #region Constructor

        public LoginControl(LoginViewModel loginViewModel) {
            this.InitializeComponent();
            this.viewModel = loginViewModel;
            this.DataContext = this.viewModel;
            this.viewModel.UserInputRequired -= this.ViewModel_UserInputRequired;
            this.viewModel.UserInputRequired += this.ViewModel_UserInputRequired;
        }

        private void ViewModel_UserInputRequired(object sender, EventArgs e) {
            // Queued at ContextIdle so focus lands after pending layout work. The password is
            // cleared so it must be retyped, and the caret is put after any kept name.
            this.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle,
                new Action(() => {
                    this.txtPassword.Password = string.Empty;
                    this.txtUserName.Focus();
                    this.txtUserName.CaretIndex = this.txtUserName.Text.Length;
                }));
        }

        /// <summary>
        /// PasswordBox.Password is not bindable, so each key release copies it into the view model,
        /// which also re-checks whether login is allowed.
        /// </summary>
        private void PasswordBox_KeyUp(object sender, KeyEventArgs e) {
            this.viewModel.Password = (sender as PasswordBox).Password;
        }

        #endregion Constructor
    }
}
