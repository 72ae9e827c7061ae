/*
 * Holds one user account whose properties are filled from database columns named in their
 * DbFieldMap attributes, and answers role and store permission questions for it. Properties with
 * backing fields raise change notifications so bound views refresh. Global roles are checked
 * against Roles, per-store roles against StoresWithSpecificRoles keyed by role name, and store
 * management against ManagedStores by store Id. Clone builds a detached copy whose collections can
 * be edited without touching the source user.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Docmo_Common.Infrastructure.Components;
using Docmo_Common.Wpf.Infrastructure;
using RalleVik.DepartmentManagement;
using RalleVik.PermissionManagement;
using RalleVik.StoreManagement;

namespace RalleVik.AccountManagement
{
    public class User : NotifierEntityBase
    {
        private string userName;
        private string firstName;
        private string lastName;
        private DateTime registrationDate;
        private bool isAdmin;
        private bool isActive;
        /// <summary>
        /// Id, Password, Salt and RolesStr are auto-properties, so setting them raises no change
        /// notification, unlike the fields above.
        /// </summary>
        [DbFieldMap("id")]
        public int Id { get; set; }
        [DbFieldMap("username")]
        public string UserName { get { return userName; } set { userName = value; OnPropertyChanged("UserName"); } }
        [DbFieldMap("first_name")]
        public string FirstName { get { return firstName; } set { firstName = value; OnPropertyChanged("FirstName"); } }
        [DbFieldMap("last_name")]
        public string LastName { get { return lastName; } set { lastName = value; OnPropertyChanged("LastName"); } }
        [DbFieldMap("date_registered")]
        public DateTime RegistrationDate { get { return registrationDate; } set { registrationDate = value; OnPropertyChanged("RegistrationDate"); } }
        [DbFieldMap("is_admin")]
        public bool IsAdmin { get { return isAdmin; } set { isAdmin = value; OnPropertyChanged("IsAdmin"); } }
        [DbFieldMap("is_active")]
        public bool IsActive { get { return isActive; } set { isActive = value; OnPropertyChanged("IsActive"); } }
        [DbFieldMap("password")]
        public string Password { get; set; }
        [DbFieldMap("salt")]
        public string Salt { get; set; }
        [DbFieldMap("roles")]
        public string RolesStr { get; set; }

        /// <summary>
        /// Joins only the non-empty parts. For example, "Ann" and "Berg" give "Ann Berg", only
        /// "Berg" gives "Berg", and two empty or null names give "". It raises no notification of
        /// its own when either name changes.
        /// </summary>
        public string FullName
        {
            get
            {
                string result = "";
                if (string.IsNullOrEmpty(LastName) && !string.IsNullOrEmpty(FirstName))
                    result = FirstName;
                else if (!string.IsNullOrEmpty(LastName) && string.IsNullOrEmpty(FirstName))
                    result = LastName;
                else if (!string.IsNullOrEmpty(LastName) && !string.IsNullOrEmpty(FirstName))
                    result = FirstName + " " + LastName;
                return result;
            }
        }

        /// <summary>
        /// Puts the last name first, so "Ann" and "Berg" give "Berg, Ann". The one-name and no-name
        /// cases match FullName.
        /// </summary>
        public string FormalName
        {
            get
            {
                string result = "";
                if (string.IsNullOrEmpty(LastName) && !string.IsNullOrEmpty(FirstName))
                    result = FirstName;
                else if (!string.IsNullOrEmpty(LastName) && string.IsNullOrEmpty(FirstName))
                    result = LastName;
                else if (!string.IsNullOrEmpty(LastName) && !string.IsNullOrEmpty(FirstName))
                    result = LastName + ", " + FirstName;
                return result;
            }
        }

        private List<Role> roles;
        public List<Role> Roles { get { return roles; } set { roles = value; OnPropertyChanged("Roles"); } }

        /// <summary>
        /// The constructor does not set this, so it can be null. HasRoleInStore checks for that
        /// before indexing.
        /// </summary>
        public Dictionary<string, List<Store>> StoresWithSpecificRoles { get; set; }

        /// <summary>
        /// Starts each store and department collection as an empty list so callers can add to them
        /// without null checks. Roles, StoresWithSpecificRoles and StoreDepartmentMappings are
        /// still null here.
        /// </summary>
        public User()
        {
            AssociatedStores = new List<Store>();
            ManagedStores = new List<Store>();
            AssociatedLeaderboardStores = new List<Store>();
            AssociatedLeaderboardDepartments = new List<Department>();
            AssociatedStorewiseLeaderboardDepartments = new Dictionary<int, List<Department>>();

            AssociatedVechicleSalesStores = new List<Store>();
            AssociatedCitStores = new List<Store>();
            AssociatedCommissionStores = new List<Store>();
            AssociatedInventoryStores = new List<Store>();
        }

        public List<Store> AssociatedStores { get; set; }
        public List<Store> ManagedStores { get; set; }
        public List<Store> AssociatedLeaderboardStores { get; set; }
        public List<Department> AssociatedLeaderboardDepartments { get; set; }
        public Dictionary<int, List<Department>> AssociatedStorewiseLeaderboardDepartments { get; set; }

        public List<Store> AssociatedVechicleSalesStores { get; set; }
        public List<Store> AssociatedCitStores { get; set; }
        public List<Store> AssociatedCommissionStores { get; set; }
        public List<Store> AssociatedInventoryStores { get; set; }

        /// <summary>
        /// Uses an exact, case-sensitive comparison on RoleName. It returns false when Roles is
        /// null or empty.
        /// </summary>
        public bool HasRole(string roleName)
        {
            return Roles?.Any(r => r.RoleName == roleName) ?? false;
        }

        /// <summary>
        /// The ContainsKey check is needed because indexing a missing role key would throw. Stores
        /// are matched by StoreName, not Id. The result is true only if the role has a store with
        /// exactly that name.
        /// </summary>
        public bool HasRoleInStore(string roleName, string storeName)
        {
            bool result = false;
            if (StoresWithSpecificRoles != null && StoresWithSpecificRoles.ContainsKey(roleName) && StoresWithSpecificRoles[roleName].Any(s => s.StoreName == storeName))
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Reads only the global Roles list through the fixed name "StoreManager". It does not
        /// consult ManagedStores.
        /// </summary>
        public bool IsStoreManager
        {
            get
            {
                return HasRole("StoreManager");
            }
        }

        public List<UserStoreDepartmentMapping> StoreDepartmentMappings { get; set; }

        /// <summary>
        /// A storeId of zero or less returns false without reading ManagedStores. Otherwise the
        /// store is matched by Id, and a null list also gives false.
        /// </summary>
        public bool IsStoreManagerForStore(int storeId)
        {
            if (storeId > 0)
                return ManagedStores?.Any(s => s.Id == storeId) ?? false;
            else
                return false;
        }

        /// <summary>
        /// Each list and dictionary is rebuilt, including a new list for every dictionary value.
        /// Adding or removing entries on the clone leaves the original unchanged, but the Store,
        /// Department and mapping objects inside are the same instances. Setting the notifying
        /// properties through the initializer fires their change events on the new object.
        /// </summary>
        public User Clone()
        {
            User clone = new User
            {
                FirstName = FirstName,
                LastName = LastName,
                UserName = UserName,
                RegistrationDate = RegistrationDate,
                IsActive = IsActive,
                IsAdmin = IsAdmin,
                Password = Password,
                Salt = Salt,
                Roles = Roles?.ToList(), // Creates a new list with same role objects
                StoresWithSpecificRoles = StoresWithSpecificRoles?.ToDictionary(entry => entry.Key, entry => entry.Value.ToList()),
                AssociatedStores = AssociatedStores?.ToList(),
                ManagedStores = ManagedStores?.ToList(),
                AssociatedLeaderboardStores = AssociatedLeaderboardStores?.ToList(),
                AssociatedLeaderboardDepartments = AssociatedLeaderboardDepartments?.ToList(),
                AssociatedStorewiseLeaderboardDepartments = AssociatedStorewiseLeaderboardDepartments?.ToDictionary(entry => entry.Key, entry => entry.Value.ToList()),
                AssociatedVechicleSalesStores = AssociatedVechicleSalesStores?.ToList(),
                AssociatedCitStores = AssociatedCitStores?.ToList(),
                AssociatedCommissionStores = AssociatedCommissionStores?.ToList(),
                AssociatedInventoryStores = AssociatedInventoryStores?.ToList(),
                StoreDepartmentMappings = StoreDepartmentMappings?.ToList()
            };
            return clone;
        }

    }
}
