using System.Collections.Generic;
using Docmo_Common.Infrastructure.Components;

namespace RalleVik.PermissionManagement
{
    public class Permission
    {
        [DbFieldMap("id")]
        public int Id { get; set; }

        [DbFieldMap("permission_name")]
        public string PermissionName { get; set; }

        /// <summary>
        /// Role names joined by commas; LoadRolesAndPermissionsAsync fills PermittedRoles from it.
        /// </summary>
        [DbFieldMap("permitted_roles")]
        public string PermittedRoleNamesStr { get; set; }

        public List<Role> PermittedRoles { get; set; }
    }
}
