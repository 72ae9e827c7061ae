using System.Data;
using System.Threading.Tasks;

namespace RalleVik.AccountManagement
{
    #region [ DataAccess Class ]

    /// <summary>
    /// Interface for account management data access class.
    /// </summary>
    public interface IAccountDataAccess
    {
        /// <summary>
        /// Gets all the system users.
        /// </summary>
        /// <returns>users DataTable</returns>
        Task<DataTable> GetUsersAsync();

        /// <summary>
        /// Gets a user by user given id.
        /// </summary>
        /// <param name="id">User given id to retrieve the record for.</param>
        /// <returns>User as a DataTable</returns>
        Task<DataTable> GetUserAsync(int id);

        /// <summary>
        /// Gets a user for the given username.
        /// </summary>
        /// <param name="userName">Username to search the record for.</param>
        /// <returns>User as a DataTable</returns>
        Task<DataTable> GetUserAsync(string userName);

        /// <summary>
        /// Gets all the roles and permissions present in the system.
        /// </summary>
        /// <returns>Roles and permissions table.</returns>
        Task<DataTable> GetUserStoreDepartmentMappingsAsync();

        /// <summary>
        /// Saves the given user to database.
        /// </summary>
        /// <param name="user">User entity to save.</param>
        /// <param name="modifierUserId">The user who is saving.</param>
        /// <returns>Task marked async</returns>
        Task SaveUserAsync(User user, int modifierUserId);

        /// <summary>
        /// Saves the given user to database.
        /// </summary>
        /// <param name="user">User entity to save.</param>
        /// <returns>Task marked async</returns>
        Task SaveUserProfileAsync(User user);

        /// <summary>
        /// Updates all roles for the given user.
        /// </summary>
        /// <param name="userId">The user id for which role mapping needs to be refreshed.</param>
        /// <returns>Task marked async</returns>
        Task RefreshRoleMappingForUserAsync(int userId);
    }

    #endregion

    #region [ Service Class ]

    /// <summary>
    /// Interface declaration for the account management service class.
    /// </summary>
    public interface IAccountManagementService
    {
        /// <summary>
        /// Gets a new user entity for creating new users.
        /// </summary>
        /// <returns>New User entity</returns>
        User GetNewUser();

        /// <summary>
        /// Updates the user's password.
        /// </summary>
        /// <param name="user">User to update the password for.</param>
        /// <param name="password">New password.</param>
        void UpdateUserPassword(User user, string password);

        /// <summary>
        /// Gets all system user.
        /// </summary>
        /// <returns>Users list</returns>
        Task<System.Collections.Generic.List<User>> GetUsersAsync();

        /// <summary>
        /// Gets a user by the given id.
        /// </summary>
        /// <param name="id">The id to search the user for.</param>
        /// <returns>User entity or null if the user is not found.</returns>
        Task<User> GetUserByIdAsync(int id);

        /// <summary>
        /// Gets a user by the given username.
        /// </summary>
        /// <param name="userName">The username to search the user for.</param>
        /// <returns>User entity or null if the user is not found.</returns>
        Task<User> GetUserByUserNameAsync(string userName);

        /// <summary>
        /// Gets the roles for store-department entities are marked for assignment for users.
        /// </summary>
        /// <returns>List of entities.</returns>
        Task<System.Collections.Generic.List<UserStoreDepartmentMapping>> GetUserStoreDepartmentMappingsAsync();

        /// <summary>
        /// Saves the given user.
        /// </summary>
        /// <param name="user">User entity to save.</param>
        /// <param name="modifierUserId">The user who is saving.</param>
        /// <returns>Task marked async</returns>
        Task SaveUserAsync(User user, int modifierUserId);

        /// <summary>
        /// Saves the given user's profile.
        /// </summary>
        /// <param name="user">User entity to save.</param>
        /// <returns>Task marked async</returns>
        Task SaveUserProfileAsync(User user);

        /// <summary>
        /// Validates the user's credentials.
        /// </summary>
        /// <param name="userName">User's username</param>
        /// <param name="plainTextPassword">User's password.</param>
        /// <returns>User entity if username/password are matching. Otherwise null</returns>
        Task<User> ValidateUserCredentialsAsync(string userName, string plainTextPassword);

        /// <summary>
        /// Validates User's password.
        /// </summary>
        /// <param name="user">User entity instance.</param>
        /// <param name="plainTextPassword">User's password</param>
        /// <returns>Boolean flag indicating whether the user is valid or not.</returns>
        bool IsPasswordMatched(User user, string plainTextPassword);

        /// <summary>
        /// Generates hashed passwords for all users and save them in their respective hased password fields.
        /// </summary>
        /// <returns>Task marked async.</returns>
        Task GenerateHashedPasswordsAsync();
        
    }

    #endregion
}
