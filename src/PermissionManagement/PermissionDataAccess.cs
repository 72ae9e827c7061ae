/*
 * Runs the stored procedures that read permissions, roles and a user's store and department
 * mapping, each through the shared accessor, and returns raw DataTables for the permission service
 * to map.
 */
using Docmo_Common.DataAccess.DbAccess;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;

namespace RalleVik.PermissionManagement
{
    public class PermissionDataAccess : HdDataAccessBase, IPermissionDataAccess
    {
        public PermissionDataAccess(IDocmoDbAccessor dbAccessor) : base(dbAccessor) { }

        public async Task<DataTable> GetPermissionsAsync()
        {
            DocmoQueryOptions queryOptions = new DocmoQueryOptions() { IsProcedure = true, QueryString = "GetPermissions" };
            return await dbAccessor.GetDataTableAsync(queryOptions);
        }

        public async Task<DataTable> GetRolesAsync()
        {
            DocmoQueryOptions queryOptions = new DocmoQueryOptions() { IsProcedure = true, QueryString = "GetRoles" };
            return await dbAccessor.GetDataTableAsync(queryOptions);
        }

        public async Task<DataTable> GetStoreDepartmentMappingForUserAsync(int userId)
        {
            // The user id is sent as the procedure's input parameter named UserId; the other two
            // procedures take no parameters.
            DocmoQueryOptions queryOptions = new DocmoQueryOptions() { IsProcedure = true, QueryString = "GetStoreDepartmentMappingForUser", InputParams = new Dictionary<string, object> { { "UserId", userId } } };
            return await dbAccessor.GetDataTableAsync(queryOptions);
        }
    }
}
