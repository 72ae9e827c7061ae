using System.Data;
using System.Threading.Tasks;

namespace RalleVik.DepartmentManagement
{
    #region [ DataAccess Class ]

    /// <summary>
    /// Interface to declare methods that are required to be implemented by department management data access class.
    /// </summary>
    public interface IDepartmentDataAccess
    {
        /// <summary>
        /// Gets all the departments in the system.
        /// </summary>
        /// <returns>Departments as DataTable</returns>
        Task<DataTable> GetDepartmentsDataAsync();
    }

    #endregion

    #region [ Service Class ]

    /// <summary>
    /// Interface to declare methods that are required to be implemented by department management service class.
    /// </summary>
    public interface IDepartmentManagementService
    {
        /// <summary>
        /// Gets all the departments in the system.
        /// </summary>
        /// <returns>Department list.</returns>
        Task<System.Collections.Generic.List<Department>> GetDepartmentsAsync();

        /// <summary>
        /// Gets a new department.
        /// </summary>
        /// <returns>New department instance.</returns>
        Department GetNewDepartment();

        /// <summary>
        /// Gets a new department instance.
        /// </summary>
        /// <param name="id">Department id.</param>
        /// <param name="deptName">Department name.</param>
        /// <param name="deptCode">Department code.</param>
        /// <param name="deptStatus">Department status.</param>
        /// <param name="allowCommissions">Flag indicating whether the department can carry commissions.</param>
        /// <param name="trackSales">Track Daily Sales.</param>
        /// <returns>New department instance.</returns>
        Department GetNewDepartment(int id = -1, string deptName = "", string deptCode = "", string deptStatus = null,
            bool allowCommissions = false, bool trackSales = false);
    }

    #endregion
}
