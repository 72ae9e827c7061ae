/*
 * Turns the department DataTable into Department objects and makes fresh Department instances with
 * Id -1, keeping no state besides the data access object.
 */
using Docmo_Common.Infrastructure.Extensions;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RalleVik.DepartmentManagement
{
    public class DepartmentManagementService : IDepartmentManagementService
    {
        private IDepartmentDataAccess departmentDataAccess;

        public DepartmentManagementService(IDepartmentDataAccess departmentDataAccess)
        {
            this.departmentDataAccess = departmentDataAccess;
        }

        public async Task<List<Department>> GetDepartmentsAsync()
        {
            var dataTable = await departmentDataAccess.GetDepartmentsDataAsync();
            return dataTable.ToList<Department>();
        }

        public Department GetNewDepartment()
        {
            return new Department { Id = -1 };
        }

        /// <summary>
        /// A call with no arguments binds to the parameterless overload above, because C# prefers
        /// the candidate that needs no defaults filled in. Both give Id -1, but this overload also
        /// sets name and code to empty strings instead of null.
        /// </summary>
        public Department GetNewDepartment(int id = -1, string deptName = "", string deptCode = "", string deptStatus = null,
            bool allowCommissions = false, bool trackSales = false)
        {
            return new Department
            {
                Id = id,
                DepartmentName = deptName,
                DepartmentCode = deptCode,
                DepartmentStatus = deptStatus,
                AllowCommissions = allowCommissions,
                TrackSales = trackSales
            };
        }
    }
}
