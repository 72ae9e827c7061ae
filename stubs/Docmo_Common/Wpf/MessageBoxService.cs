// Replacement for the maker's Docmo_Common library: messages shown with WPF message boxes.
using System.Windows;

namespace Docmo_Common.Wpf.Services
{
    /// <summary>
    /// Shows messages to the user.
    /// </summary>
    public interface IMessageBoxService
    {
        /// <summary>
        /// Shows a warning.
        /// </summary>
        void ShowAlert(string message);

        /// <summary>
        /// Shows an information.
        /// </summary>
        void ShowInfo(string message);

        /// <summary>
        /// Shows an error.
        /// </summary>
        void ShowError(string message);

        /// <summary>
        /// Shows a notice that needs attention.
        /// </summary>
        void ShowAttention(string message);
    }

    public class MessageBoxService : IMessageBoxService
    {
        public void ShowAlert(string message)
        {
            MessageBox.Show(message, "Alert", MessageBoxButton.OK, MessageBoxImage.Warning);
        }

        public void ShowInfo(string message)
        {
            MessageBox.Show(message, "Information", MessageBoxButton.OK, MessageBoxImage.Information);
        }

        public void ShowError(string message)
        {
            MessageBox.Show(message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
        }

        public void ShowAttention(string message)
        {
            MessageBox.Show(message, "Attention", MessageBoxButton.OK, MessageBoxImage.Exclamation);
        }
    }
}
