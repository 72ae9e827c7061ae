using Docmo_Common.Infrastructure.Components;
using System.Threading.Tasks;

namespace RalleVik.AccountManagement
{
    /// <summary>
    /// This class is responsible for validating the user entity.
    /// </summary>
    public class UserValidator: IEntityValidator<User>
    {
        #region [ Private Members ]

        // We need account management service to make calls against the database.
        private IAccountManagementService accountManagementService;

        // Task factory to run sync calls in async setup.
        private System.Threading.Tasks.TaskFactory taskFactory;
        #endregion

        /// <summary>
        /// Initializes a new instance of <see cref="UserValidator"/> class
        /// </summary>
        /// <param name="accountManagementService">Account management service instance.</param>
        public UserValidator(IAccountManagementService accountManagementService)
        {
            this.accountManagementService = accountManagementService;
            // The default scheduler runs the async validation on a thread-pool thread. Its awaits
            // then never try to resume on the calling thread's synchronization context, so
            // Validate can block a WPF UI thread without waiting on itself.
            this.taskFactory = new System.Threading.Tasks.TaskFactory(System.Threading.CancellationToken.None,
                    System.Threading.Tasks.TaskCreationOptions.None,
                    System.Threading.Tasks.TaskContinuationOptions.None,
                    System.Threading.Tasks.TaskScheduler.Default);
        }

        /// <summary>
        /// Validates the given user entity.
        /// </summary>
        /// <param name="user"><see cref="User"/> to validate.</param>
        /// <returns><see cref="EntityValidationResult"/> carrying validation output.</returns>
        public EntityValidationResult Validate(User user)
        {
            // Unwrap is needed because StartNew with an async lambda returns a task of a task.
            // GetAwaiter().GetResult() rethrows the original exception rather than wrapping it in
            // an AggregateException.
            return this.taskFactory.StartNew(() => this.ValidateAsync(user))
                    .Unwrap()
                    .GetAwaiter()
                    .GetResult();
        }

        /// <summary>
        /// Validates the given user entity.
        /// </summary>
        /// <param name="user"><see cref="User"/> to validate.</param>
        /// <returns><see cref="EntityValidationResult"/> carrying validation output.</returns>
        public async Task<EntityValidationResult> ValidateAsync(User user)
        {
            EntityValidationResult result = new EntityValidationResult();

            // Only one of first or last name is required. The error is raised only when both are
            // null, empty or whitespace.
            if(string.IsNullOrWhiteSpace(user.FirstName) && string.IsNullOrWhiteSpace(user.LastName))
                result.AddError("First and last name both cannot be empty");

            if (string.IsNullOrWhiteSpace(user.UserName))
                result.AddError("Username cannot be empty");

            // The username lookup runs only when the earlier checks passed, so it is never made
            // with an empty username.
            if(result.IsValid)
            {
                User duplicateUser = await this.accountManagementService.GetUserByUserNameAsync(user.UserName);

                // Any other user returned for the name counts as a duplicate; a saved user finds
                // itself under its own name.
                if (duplicateUser != null && duplicateUser.Id != user.Id)
                    result.AddError("The username is already in use. Please try a different one");
            }
                

            // The result is returned even when it holds errors. Callers must check IsValid rather
            // than expect an exception.
            return result;
        }

    }
}
