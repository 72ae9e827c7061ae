/*
 * Resolves roles, permissions and per-user store and department access. Roles and permissions are
 * loaded once from IPermissionDataAccess into fields and reused. LoadRolesAndPermissionsAsync then
 * links each permission to the cached Role objects named in its comma-separated string.
 * LoadUserRoles turns a user's RolesStr into those same Role objects, and
 * LoadStoreDepartmentMappingForUser, which reads user.Roles, must come after it. That method
 * fetches the user's mapping rows once and fills each store or department list on the user by
 * filtering those rows with department-code predicates. Stores and departments are built through
 * the store and department services and deduplicated by Id.
 */
using Docmo_Common.Infrastructure.Extensions;
using RalleVik.AccountManagement;
using RalleVik.DepartmentManagement;
using RalleVik.StoreManagement;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace RalleVik.PermissionManagement
{
    public class PermissionManagementService : IPermissionManagementService
    {
        private IPermissionDataAccess permissionDataAccess;
        private IStoreManagementService storeManagementService;
        private IDepartmentManagementService departmentManagementService;

        /// <summary>
        /// Lazy caches filled by GetRolesAsync and GetPermissionsAsync. Nothing in this class
        /// clears them, so later database changes are not seen by this instance.
        /// </summary>
        private List<Role> roles;
        private List<Permission> permissions;

        public PermissionManagementService(IPermissionDataAccess permissionDataAccess,
            IStoreManagementService storeManagementService,
            IDepartmentManagementService departmentManagementService)
        {
            this.permissionDataAccess = permissionDataAccess;
            this.storeManagementService = storeManagementService;
            this.departmentManagementService = departmentManagementService;
        }

        public async Task<List<Role>> GetRolesAsync()
        {
            if (roles == null)
            {
                var dt = await permissionDataAccess.GetRolesAsync();
                roles = dt.ToList<Role>();
            }

            return roles;
        }

        public Role GetRole(string name)
        {
            // Reads only the cache. Before GetRolesAsync has completed once, it returns null for
            // any name; afterwards it matches the name exactly and case-sensitively.
            return roles?.FirstOrDefault(r => r.RoleName == name);
        }

        public async Task<List<Permission>> GetPermissionsAsync()
        {
            if (permissions == null)
            {
                var dt = await permissionDataAccess.GetPermissionsAsync();
                permissions = dt.ToList<Permission>();
            }

            return permissions;
        }

        public async Task LoadRolesAndPermissionsAsync()
        {
            // Both loads start before either is awaited, so the two queries can run concurrently.
            // After WhenAll the roles and permissions fields are set, and the loop below relies on
            // that.
            var tRoles = GetRolesAsync();
            var tPermission = GetPermissionsAsync();

            await Task.WhenAll(tRoles, tPermission);

            // Permissions with a blank name string are skipped and keep whatever PermittedRoles
            // they already had; the others get a new list on every call. Names are matched exactly
            // without trimming: "Admin,,Manager" gives Admin and Manager, while "Admin, Manager"
            // gives " Manager", which matches no role. The result follows the order of the roles
            // list, not the order in the string.
            foreach (var p in permissions.Where(p => !string.IsNullOrWhiteSpace(p.PermittedRoleNamesStr)))
            {
                p.PermittedRoles = new List<Role>();
                var roleNames = p.PermittedRoleNamesStr.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
                p.PermittedRoles.AddRange(roles.Where(r => roleNames.Any(rn => rn == r.RoleName)).ToList());
            }
        }

        public async Task LoadUserRoles(User user)
        {
            // With a null or empty RolesStr nothing is loaded and user.Roles is left as it was.
            // Otherwise, names with no cached role are dropped. A repeated name adds the same Role
            // twice, so "Clerk,Clerk" gives two entries.
            if (!string.IsNullOrEmpty(user.RolesStr))
            {
                await LoadRolesAndPermissionsAsync();
                user.Roles = new List<Role>();
                var roleNames = user.RolesStr.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
                foreach (var roleName in roleNames)
                {
                    var role = roles.FirstOrDefault(r => r.RoleName == roleName);
                    if (role != null)
                    {
                        user.Roles.Add(role);
                    }
                }
            }
        }

        public async Task LoadStoreDepartmentMappingForUser(User user)
        {
            // The calls below append to lists already on the user, so those lists must exist
            // beforehand; only AssociatedLeaderboardDepartments is replaced, and only for store
            // managers. Rows with a null DeptIdStr act as store-wide access. Take rows (store 5,
            // no department), (store 7, GM) and (store 7, PR). AssociatedStores gets {5, 7} and
            // ManagedStores gets {5}. Leaderboard, commission and inventory stores get {5, 7}.
            // Vehicle-sales and CIT stores get {5}.
            var dt = await permissionDataAccess.GetStoreDepartmentMappingForUserAsync(user.Id);
            var userStoreDeptMappings = dt.ToList<UserStoreDeptMappingDTO>();

            // user.Roles must already be set, normally by LoadUserRoles; if it is null, the Where
            // call inside throws.
            LoadStoresWithSpecificRolesForUser(user, userStoreDeptMappings);

            Func<UserStoreDeptMappingDTO, bool> predicate = usd => true;
            AddStoresToUserFromMappingDtoCollection(userStoreDeptMappings, user.AssociatedStores, predicate);

            predicate = usd => usd.DeptIdStr == null;                
            AddStoresToUserFromMappingDtoCollection(userStoreDeptMappings, user.ManagedStores, predicate);

            predicate = usd => usd.DeptIdStr == null || (usd.DeptCode == "GM" || usd.DeptCode == "POTC" || usd.DeptCode == "SRV" || usd.DeptCode == "ONL") || usd.DeptCode == "TCH";
            AddStoresToUserFromMappingDtoCollection(userStoreDeptMappings, user.AssociatedLeaderboardStores, predicate);

            // Store managers get the fixed five-department list regardless of their mapping rows.
            // Everyone else gets only departments whose code is GM, POTC, SRV, ONL or TCH.
            if (user.IsStoreManager)
                user.AssociatedLeaderboardDepartments = GetDefaultDepartmentsForStoreManager();
            else
            {
                predicate = usd => usd.DeptCode == "GM" || usd.DeptCode == "POTC" || usd.DeptCode == "SRV" || usd.DeptCode == "ONL" || usd.DeptCode == "TCH";
                AddDepartmentsToUserFromMappingDtoCollection(userStoreDeptMappings, user.AssociatedLeaderboardDepartments, predicate);
            }

            if (user.AssociatedLeaderboardStores != null)
            {
                // Rebuilt on each call. Keys cannot collide because AssociatedLeaderboardStores
                // holds one store per Id. Each store gets the defaults when the user manages it;
                // otherwise it gets only that store's rows with the five leaderboard codes.
                user.AssociatedStorewiseLeaderboardDepartments = new Dictionary<int, List<Department>>();
                foreach (var lbStore in user.AssociatedLeaderboardStores)
                {
                    if (user.IsStoreManagerForStore(lbStore.Id))
                        user.AssociatedStorewiseLeaderboardDepartments.Add(lbStore.Id, GetDefaultDepartmentsForStoreManager());
                    else
                    {
                        predicate = usd => usd.StoreId == lbStore.Id && (usd.DeptCode == "GM" || usd.DeptCode == "POTC" || usd.DeptCode == "SRV" || usd.DeptCode == "ONL" || usd.DeptCode == "TCH");
                        var departments = new List<Department>();
                        AddDepartmentsToUserFromMappingDtoCollection(userStoreDeptMappings, departments, predicate);
                        user.AssociatedStorewiseLeaderboardDepartments.Add(lbStore.Id, departments);
                    }
                }
            }

            predicate = usd => usd.DeptIdStr == null || (usd.DeptCode == "ACT" || usd.DeptCode == "VHS") || usd.DeptCode == "FI";
            AddStoresToUserFromMappingDtoCollection(userStoreDeptMappings, user.AssociatedVechicleSalesStores, predicate);

            predicate = usd => usd.DeptIdStr == null || (usd.DeptCode == "ACT" || usd.DeptCode == "CIT" || usd.DeptCode == "VHS") || usd.DeptCode == "FI";
            AddStoresToUserFromMappingDtoCollection(userStoreDeptMappings, user.AssociatedCitStores, predicate);

            predicate = usd => usd.DeptIdStr == null || usd.DeptCode == "PR";
            AddStoresToUserFromMappingDtoCollection(userStoreDeptMappings, user.AssociatedCommissionStores, predicate);

            predicate = usd => usd.DeptIdStr == null || usd.DeptCode == "GM";
            AddStoresToUserFromMappingDtoCollection(userStoreDeptMappings, user.AssociatedInventoryStores, predicate);
        }

        /// <summary>
        /// Maps each store-specific role name to the stores whose rows carry one of that role's
        /// department codes. An existing dictionary is kept, and Add throws on an existing key, so
        /// no role name may already be present.
        /// </summary>
        private void LoadStoresWithSpecificRolesForUser(User user, List<UserStoreDeptMappingDTO> userStoreDeptMappings)
        {
            if (user.StoresWithSpecificRoles == null)
                user.StoresWithSpecificRoles = new Dictionary<string, List<Store>>();

            // Distinct drops a role that appears twice in user.Roles, as LoadUserRoles produces
            // for a repeated name. Without it the second Add below would throw on the same key.
            var distinctSpecificRoles = user.Roles.Where(r => r.IsStoreSpecific)
                                                  .Distinct();
            foreach (var role in distinctSpecificRoles)
            {
                List<Store> stores = new List<Store>();
                // A role with no department mapping has null AssociatedDepartmentCodes and matches
                // no row.
                Func<UserStoreDeptMappingDTO, bool> predicate = usd => role.AssociatedDepartmentCodes?.Contains(usd.DeptCode) == true;
                AddStoresToUserFromMappingDtoCollection(userStoreDeptMappings, stores, predicate);
                user.StoresWithSpecificRoles.Add(role.RoleName, stores);
            }
        }

        /// <summary>
        /// Projects the four store fields into an anonymous type. Its value equality lets Distinct
        /// merge rows that differ only in department, such as store 7 mapped to GM and to PR. The
        /// Id check also skips a store already in the target list, whether added before this call
        /// or coming from a row with the same Id but a different name or status. The first one seen
        /// wins.
        /// </summary>
        private void AddStoresToUserFromMappingDtoCollection(List<UserStoreDeptMappingDTO> userStoreDeptMappings, List<Store> stores, Func<UserStoreDeptMappingDTO, bool> predicate)
        {
            var filteredUserStoreDeptMappings = from usd in userStoreDeptMappings
                                                where predicate(usd)
                                                select new { StoreId = usd.StoreId, StoreDesc = usd.StoreDesc, StoreStatus = usd.StoreStatus, StoreName = usd.StoreName };

            foreach (var dbStore in filteredUserStoreDeptMappings.Distinct())
            {
                var store = storeManagementService.GetNewStore(dbStore.StoreId, dbStore.StoreName, dbStore.StoreDesc, dbStore.StoreStatus);

                if (!stores.Any(s => s.Id == store.Id))
                    stores.Add(store);
            }
        }

        /// <summary>
        /// Same pattern for departments, deduplicated by the parsed Id. DeptIdStr,
        /// DeptAllowCommission and DeptTrackSales go through int.Parse, so every row the predicate
        /// keeps needs numeric text in all three. A flag is true when its number is above zero: "1"
        /// gives true, while "0" or "-1" gives false.
        /// </summary>
        private void AddDepartmentsToUserFromMappingDtoCollection(List<UserStoreDeptMappingDTO> userStoreDeptMappings, List<Department> departments, Func<UserStoreDeptMappingDTO, bool> predicate)
        {
            var filteredUserStoreDeptMappings = from usd in userStoreDeptMappings
                                                where predicate(usd)
                                                select new { DeptIdStr = usd.DeptIdStr, DeptName = usd.DeptName, DeptCode = usd.DeptCode, DeptStatus = usd.DeptStatus, DeptAllowCommission = usd.DeptAllowCommission, DeptTrackSales = usd.DeptTrackSales };

            foreach (var dbDept in filteredUserStoreDeptMappings.Distinct())
            {
                var dept = departmentManagementService.GetNewDepartment(int.Parse(dbDept.DeptIdStr), dbDept.DeptName, dbDept.DeptCode, dbDept.DeptStatus, int.Parse(dbDept.DeptAllowCommission) > 0, int.Parse(dbDept.DeptTrackSales) > 0);

                if (!departments.Any(d => d.Id == dept.Id))
                    departments.Add(dept);
            }
        }

        /// <summary>
        /// Builds five new placeholder departments on every call, each with Id -1, an empty code,
        /// null status and both flags false. Every store-manager entry therefore gets its own list.
        /// </summary>
        private List<Department> GetDefaultDepartmentsForStoreManager()
        {
            var deptList = new List<Department>();
            deptList.Add(departmentManagementService.GetNewDepartment(-1, "General Merchandise", "", null, false, false));
            deptList.Add(departmentManagementService.GetNewDepartment(-1, "Parts OTC", "", null, false, false));
            deptList.Add(departmentManagementService.GetNewDepartment(-1, "Service", "", null, false, false));
            deptList.Add(departmentManagementService.GetNewDepartment(-1, "Online", "", null, false, false));
            deptList.Add(departmentManagementService.GetNewDepartment(-1, "Technician", "", null, false, false));

            return deptList;
        }
    }

    public class Role : Docmo_Common.Wpf.Infrastructure.NotifierEntityBase
    {
        private string roleName;
        private bool isStoreSpecific;
        private List<string> associatedDepartmentCodes;

        [Docmo_Common.Infrastructure.Components.DbFieldMap("id")]
        public int Id { get; set; }

        [Docmo_Common.Infrastructure.Components.DbFieldMap("role_name")]
        public string RoleName
        {
            get { return roleName; }
            set
            {
                roleName = value;
                OnPropertyChanged("RoleName");
            }
        }

        /// <summary>
        /// Comma-separated department codes read by AssociatedDepartmentCodes. Setting this
        /// property raises no change notification.
        /// </summary>
        [Docmo_Common.Infrastructure.Components.DbFieldMap("department_mapping")]
        public string DepartmentMapping { get; set; }

        [Docmo_Common.Infrastructure.Components.DbFieldMap("is_store_specific")]
        public bool IsStoreSpecific
        {
            get
            {
                return isStoreSpecific;
            }
            set
            {
                isStoreSpecific = value;
                OnPropertyChanged("IsStoreSpecific");
                OnPropertyChanged("AssociatedDepartmentCodes");
            }
        }

        /// <summary>
        /// Split lazily on first read, so "GM,,SRV" gives GM and SRV. While DepartmentMapping is
        /// blank this returns null and tries again on the next read. Once a list is built it is
        /// kept, so later changes to DepartmentMapping are not reflected.
        /// </summary>
        public List<string> AssociatedDepartmentCodes
        {
            get
            {
                if (associatedDepartmentCodes == null && !string.IsNullOrWhiteSpace(DepartmentMapping))
                {
                    associatedDepartmentCodes = DepartmentMapping.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
                }

                return associatedDepartmentCodes;
            }
        }

    }

    /// <summary>
    /// One row per user, store and department pairing, with the department fields held as strings.
    /// The service's filters treat a null DeptIdStr as store-wide access.
    /// AddDepartmentsToUserFromMappingDtoCollection parses the id and both flag columns as
    /// integers.
    /// </summary>
    public class UserStoreDeptMappingDTO
    {
        [Docmo_Common.Infrastructure.Components.DbFieldMap("user_id")]
        public int UserId { get; set; }
        [Docmo_Common.Infrastructure.Components.DbFieldMap("store_id")]
        public int StoreId { get; set; }
        [Docmo_Common.Infrastructure.Components.DbFieldMap("store_name")]
        public string StoreName { get; set; }
        [Docmo_Common.Infrastructure.Components.DbFieldMap("store_status")]
        public string StoreStatus { get; set; }
        [Docmo_Common.Infrastructure.Components.DbFieldMap("store_description")]
        public string StoreDesc { get; set; }
        [Docmo_Common.Infrastructure.Components.DbFieldMap("department_id")]
        public string DeptIdStr { get; set; }
        [Docmo_Common.Infrastructure.Components.DbFieldMap("department_name")]
        public string DeptName { get; set; }
        [Docmo_Common.Infrastructure.Components.DbFieldMap("department_code")]
        public string DeptCode { get; set; }
        [Docmo_Common.Infrastructure.Components.DbFieldMap("department_status")]
        public string DeptStatus { get; set; }
        [Docmo_Common.Infrastructure.Components.DbFieldMap("allow_commissions")]
        public string DeptAllowCommission { get; set; }
        [Docmo_Common.Infrastructure.Components.DbFieldMap("track_sales")]
        public string DeptTrackSales { get; set; }
    }        
}
