/*
 * The main window shown after login. Each button opens an account screen as a modal dialog over
 * it, or publishes a logout that App answers by hiding this window and showing the login dialog
 * again.
 */
using System.Windows;
using Docmo_Common.Infrastructure;
using RalleVik.AccountManagement;

namespace RalleVik
{
    /// <summary>
    /// Opens the account screens of the signed-in user and logs out.
    /// </summary>
    public partial class MainWindow : Window
    {
        private readonly Bootstrapper bootstrapper;
        private UserManagementControl userManagementControl;
        private ChangePasswordControl changePasswordControl;

        public MainWindow(Bootstrapper bootstrapper)
        {
            InitializeComponent();
            this.bootstrapper = bootstrapper;
        }

        private void UserManagement_Click(object sender, RoutedEventArgs e)
        {
            // Each control is built on the first click and kept, so the same control and view
            // model are reused on later openings.
            if (userManagementControl == null)
                userManagementControl = new UserManagementControl(bootstrapper.UserManagementViewModel);
            ShowDialog(Constants.USER_MANAGEMENT_TITLE, userManagementControl, () => bootstrapper.UserManagementViewModel.InitializeUserManagementCommand.Execute(null));
        }

        private void ChangePassword_Click(object sender, RoutedEventArgs e)
        {
            if (changePasswordControl == null)
                changePasswordControl = new ChangePasswordControl(bootstrapper.ChangePasswordViewModel);
            ShowDialog(Constants.CHANGE_PASSWORD_TITLE, changePasswordControl, () => bootstrapper.ChangePasswordViewModel.InitializePasswordResetCommand.Execute(null));
        }

        private void Logout_Click(object sender, RoutedEventArgs e)
        {
            bootstrapper.EventAggregator.Publish(new LogoutEvent());
        }

        /// <summary>
        /// Wraps a control in a new modal window owned by this one. The initialize action runs once
        /// the content has rendered, and Content is cleared after closing so the cached control can
        /// go into the next window, since a WPF element can have only one parent.
        /// </summary>
        private void ShowDialog(string title, FrameworkElement control, System.Action initialize)
        {
            var window = new Window
            {
                Title = title,
                Content = control,
                Owner = this,
                SizeToContent = SizeToContent.WidthAndHeight,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };
            window.ContentRendered += (sender, args) => initialize();
            window.ShowDialog();
            window.Content = null;
        }
    }
}
