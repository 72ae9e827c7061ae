/*
 * Turns data-access DataTables into User and mapping objects, and handles password hashing and
 * credential checks. Loading mappings fetches the mapping rows and the full department list at the
 * same time. It then groups rows per user and store and flags a store manager wherever a
 * department is null. Saving first rebuilds each mapping's Departments from its selections,
 * because the data layer reads Departments. Passwords are compared by hashing the UTF-8 password
 * with the UTF-8 salt and comparing the result to the stored value.
 */
using RalleVik.DepartmentManagement;
using RalleVik.StoreManagement;
using Docmo_Common.Infrastructure.Extensions;
using Docmo_Common.Wpf.Lib;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Docmo_Common.Infrastructure.Components;

namespace RalleVik.AccountManagement
{
    public class AccountManagementService : IAccountManagementService
    {
        private IAccountDataAccess accountDataAccess;
        private IDepartmentManagementService departmentManagementService;

        public AccountManagementService(IAccountDataAccess accountDataAccess, IDepartmentManagementService departmentManagementService)
        {
            this.accountDataAccess = accountDataAccess;
            this.departmentManagementService = departmentManagementService;
        }

        public User GetNewUser()
        {
            // Id -1 marks an unsaved user; the data layer treats Id <= 0 as new and writes the
            // generated id back.
            return new User{Id = -1};
        }

        public async Task<List<User>> GetUsersAsync()
        {
            var dataTable = await accountDataAccess.GetUsersAsync();
            return dataTable.ToList<User>();
        }

        public async Task<User> GetUserByIdAsync(int id)
        {
            var dataTable = await accountDataAccess.GetUserAsync(id);
            var users = dataTable.ToList<User>();
            // Returns null when the procedure yields no row.
            return users.FirstOrDefault();
        }

        public async Task<User> GetUserByUserNameAsync(string userName)
        {
            var dataTable = await accountDataAccess.GetUserAsync(userName);
            var users = dataTable.ToList<User>();
            return users.FirstOrDefault();
        }

        public async Task<List<UserStoreDepartmentMapping>> GetUserStoreDepartmentMappingsAsync()
        {
            var userStoreDepartmentMappingsTask = accountDataAccess.GetUserStoreDepartmentMappingsAsync();
            var allDepartmentsTask = departmentManagementService.GetDepartmentsAsync();
            // Both calls are started before awaiting, so they run concurrently; reading Result
            // after WhenAll does not block.
            await Task.WhenAll(userStoreDepartmentMappingsTask, allDepartmentsTask);

            var mappingsDataTable = userStoreDepartmentMappingsTask.Result;
            var allDepartments = allDepartmentsTask.Result;

            var mappingDtos = mappingsDataTable.ToList<UserStoreDepartmentDto>();

            // Rows are grouped per user, store id and store name. Example: rows (user 1, store 2,
            // dept "5") and (1, 2, null) give one mapping with Departments [5, null]. int.Parse
            // throws on a non-numeric DeptIdStr, and every mapping gets a selection list of all
            // departments, each unselected.
            var mappings = mappingDtos.GroupBy(usd => new { usd.UserId, usd.StoreId, usd.StoreName }).Select(usd =>
                        new UserStoreDepartmentMapping
                        {
                            UserId = usd.Key.UserId,
                            Store = new Store { Id = usd.Key.StoreId, StoreName = usd.Key.StoreName },
                            Departments = new List<Department>(usd.Select(x => x.DeptIdStr != null ? new Department { Id = int.Parse(x.DeptIdStr), DepartmentName = x.DeptNameStr } : null)),
                            DepartmentSelections = new ObservableCollection<EntitySelection<Department>>(allDepartments.Select(d => new EntitySelection<Department>{Entity=d, IsSelected=false}))
                        }).ToList();

            mappings.ForEach(sd => sd.IsStoreManager = sd.Departments.Any(d => d == null)); //Having null as Department signifies isStoreManager role
            
            return mappings;
        }

        public async Task SaveUserAsync(User user, int modifierUserId)
        {
            foreach (var sd in user.StoreDepartmentMappings)
            {
                // Needed before saving because the data layer builds its rows from Departments,
                // not from DepartmentSelections.
                sd.SyncDepartmentsFromDepartmentSelections(); //Populate base class list from the selections
            }
            await accountDataAccess.SaveUserAsync(user, modifierUserId);
        }

        public async Task SaveUserProfileAsync(User user)
        {
            await accountDataAccess.SaveUserProfileAsync(user);
        }


        public async Task<User> ValidateUserCredentialsAsync(string userName, string plainTextPassword)
        {
            // Stays null for an empty or whitespace user name or password, an unknown user name,
            // or a wrong password.
            User authenticatedUser = null;

            if (!string.IsNullOrWhiteSpace(userName) && !string.IsNullOrWhiteSpace(plainTextPassword)) //1. Values are not empty 
            {
                User user = await this.GetUserByUserNameAsync(userName);   //2. Read user from DB

                if (user != null)
                {
                    // 3. Compare password with the value retrieved from database.  
                    var isValid = this.IsPasswordMatched(user, plainTextPassword);
                    if (isValid) authenticatedUser = user;     
                }
            }
            return authenticatedUser;
        }

        public bool IsPasswordMatched(User user, string plainTextPassword)
        {
            // A null Salt is hashed as an empty salt; the match is plain string equality with the
            // stored hash.
            var passwordHash = DocmoAuthSecurityProvider.ComputeHash(Encoding.UTF8.GetBytes(plainTextPassword), Encoding.UTF8.GetBytes(user.Salt ?? string.Empty));
            return passwordHash == user.Password;
        }

        public async Task GenerateHashedPasswordsAsync()
        {
            // Users with an empty Salt are treated as holding a plain-text Password, which is
            // salted, hashed and saved. The save and the role refresh for each user are started
            // without awaiting, so neither their order nor their order across users is fixed.
            // WhenAll then surfaces any failure.
            var users = await GetUsersAsync();
            var tasks = new List<Task>();

            foreach(var user in users.Where(u=>string.IsNullOrEmpty(u.Salt)))
                {
                string salt = Docmo_Common.Infrastructure.Components.DocmoAuthSecurityProvider.GenerateSalt();
                string hashedPassword = Docmo_Common.Infrastructure.Components.DocmoAuthSecurityProvider.ComputeHash(Encoding.UTF8.GetBytes(user.Password), Encoding.UTF8.GetBytes(salt));
                user.Salt = salt;
                user.Password = hashedPassword;
                var taskSaveUser = accountDataAccess.SaveUserProfileAsync(user);
                var taskRefreshUserRoleMapping = accountDataAccess.RefreshRoleMappingForUserAsync(user.Id);
                tasks.Add(taskSaveUser);
                tasks.Add(taskRefreshUserRoleMapping);
            }

            await Task.WhenAll(tasks);
        }

        /// <summary>
        /// Changes only the in-memory user; nothing is stored until the caller saves, for example
        /// through SaveUserProfileAsync.
        /// </summary>
        public void UpdateUserPassword(User user, string password)
        {
            // Generate a "salt" for this user for hashing the password
            string salt = DocmoAuthSecurityProvider.GenerateSalt();
            //Hash the password with the above salt 
            string hashedPassword = DocmoAuthSecurityProvider.ComputeHash(Encoding.UTF8.GetBytes(password), Encoding.UTF8.GetBytes(salt));
            user.Salt = salt;
            user.Password = hashedPassword;
        }
    }
}
