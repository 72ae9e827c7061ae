/*
 * Starts the program: reads the RalleVik connection string, builds the Bootstrapper, wires UI
 * reactions to its event aggregator, loads start data, then alternates between a modal login
 * dialog and the main window. The login control and main window are created once and reused on
 * every log out and log in. A login dialog that closes without ApplicationSession.IsUserLoggedIn
 * set, or closing the main window, ends the program.
 */
using System.Configuration;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Docmo_Common.Infrastructure;
using Docmo_Common.Infrastructure.Services;
using Docmo_Common.Wpf.Services;
using RalleVik.AccountManagement;

namespace RalleVik
{
    /// <summary>
    /// The start: joins the parts, asks for a login, then shows the main window until log out.
    /// </summary>
    public partial class App : Application
    {
        private Bootstrapper bootstrapper;
        private LoginControl loginControl;
        private MainWindow mainWindow;

        protected override async void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            // The indexer gives null for a missing name, so a config without a RalleVik entry
            // fails here with a NullReferenceException.
            var connectionString = ConfigurationManager.ConnectionStrings["RalleVik"].ConnectionString;
            bootstrapper = new Bootstrapper(connectionString, new MessageBoxService(), new LogService());

            var eventAggregator = bootstrapper.EventAggregator;
            // Subscriptions are made before StartAsync, so events raised while starting are
            // already handled; the busy handlers go through Dispatcher.Invoke so they can be
            // published from a non-UI thread.
            eventAggregator.Subscribe<CloseWindowEvent>(OnCloseWindow);
            eventAggregator.Subscribe<ShowBusyEvent>(busy => Dispatcher.Invoke(() => Mouse.OverrideCursor = Cursors.Wait));
            eventAggregator.Subscribe<HideBusyEvent>(busy => Dispatcher.Invoke(() => Mouse.OverrideCursor = null));
            eventAggregator.Subscribe<LogoutEvent>(logout =>
            {
                // Hiding rather than closing keeps the main window for the next login; closing it
                // would fire the Closed handler below and shut the program down.
                mainWindow.Hide();
                ShowLogin();
            });

            await bootstrapper.StartAsync();
            loginControl = new LoginControl(bootstrapper.LoginViewModel);
            mainWindow = new MainWindow(bootstrapper);
            mainWindow.Closed += (sender, args) => Shutdown();
            ShowLogin();
        }

        /// <summary>
        /// Shows the login dialog; after a login the main window, without one the program ends.
        /// </summary>
        private void ShowLogin()
        {
            var loginWindow = new Window
            {
                Title = Constants.LOGIN_TITLE,
                Content = loginControl,
                SizeToContent = SizeToContent.WidthAndHeight,
                WindowStartupLocation = WindowStartupLocation.CenterScreen
            };
            // The initialize command runs once the dialog has drawn its content, not before it
            // opens.
            loginWindow.ContentRendered += (sender, args) => bootstrapper.LoginViewModel.InitializeCommand.Execute(null);
            loginWindow.ShowDialog();
            // Clearing Content detaches the shared loginControl, because a WPF element can have
            // only one parent and the next login window must take it.
            loginWindow.Content = null;

            if (ApplicationSession.IsUserLoggedIn)
                mainWindow.Show();
            else
                Shutdown();
        }

        /// <summary>
        /// Closes the window the event names, or the dialog in front when it names none.
        /// </summary>
        private void OnCloseWindow(CloseWindowEvent closeWindowEvent)
        {
            Dispatcher.Invoke(() =>
            {
                var windows = Windows.OfType<Window>().ToList();
                // A title match wins; otherwise the active window other than the main window is
                // chosen, so the main window closes only when named. If neither matches, nothing
                // closes.
                var window = windows.FirstOrDefault(w => w.Title == closeWindowEvent.ClosedWindowName)
                    ?? windows.FirstOrDefault(w => w.IsActive && w != mainWindow);
                window?.Close();
            });
        }
    }
}
