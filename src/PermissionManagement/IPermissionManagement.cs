using System.Data;
using System.Threading.Tasks;

namespace RalleVik.PermissionManagement
{
    #region [ DataAccess Class ]

    /// <summary>
    /// Interface to declare methods that are required to be implemented by permission management data access class.
    /// </summary>
    public interface IPermissionDataAccess
    {
        /// <summary>
        /// Gets all the permissions.
        /// </summary>
        /// <returns>Permissions list</returns>
        Task<DataTable> GetPermissionsAsync();

        /// <summary>
        /// Gets all the roles.
        /// </summary>
        /// <returns>Roles list</returns>
        Task<DataTable> GetRolesAsync();

        /// <summary>
        /// Gets all the store and department mapped to the given user.
        /// </summary>
        /// <param name="userId">UserId to retrieve mapping for.</param>
        /// <returns>Store-department list</returns>
        Task<DataTable> GetStoreDepartmentMappingForUserAsync(int userId);
    }

    #endregion

    #region [ Service Class ]

    /// <summary>
    /// Interface to declare methods that are required to be implemented by permission management service class.
    /// </summary>
    public interface IPermissionManagementService
    {
        #region [ General ]

        /// <summary>
        /// Gets a role with the given name.
        /// </summary>
        /// <param name="name">Role name.</param>
        /// <returns>Matching role or null.</returns>
        Role GetRole(string name);

        /// <summary>
        /// Gets all the roles in the system.
        /// </summary>
        /// <returns>Roles list.</returns>
        Task<System.Collections.Generic.List<Role>> GetRolesAsync();

        /// <summary>
        /// Gets all the permissions in the system.
        /// </summary>
        /// <returns>Permission list.</returns>
        Task<System.Collections.Generic.List<Permission>> GetPermissionsAsync();

        #endregion

        #region [ Setters ]

        /// <summary>
        /// Fetches the roles and permissions from the system and assigns to the instance.
        /// </summary>
        /// <remarks>
        /// This method should be called once when the application is bootstrapping.
        /// </remarks>
        Task LoadRolesAndPermissionsAsync();

        /// <summary>
        /// Loads the roles and permission for the given user.
        /// </summary>
        /// <param name="user">User instance to load roles and permissions.</param>
        Task LoadUserRoles(AccountManagement.User user);

        /// <summary>
        /// Loads all the store and departments the given user belongs to.
        /// </summary>
        /// <param name="user">User instance to load the mappings.</param>
        Task LoadStoreDepartmentMappingForUser(AccountManagement.User user);

        #endregion
    }

    #endregion
}
