using System.Data;
using System.Threading.Tasks;

namespace RalleVik.EmployeeManagement
{
    #region [ DataAccess Class ]

    /// <summary>
    /// Interface to declare methods that are required to be implemented by employee management data access class.
    /// </summary>
    public interface IEmployeeDataAccess
    {
        /// <summary>
        /// Gets employees for the given store and department
        /// </summary>
        /// <param name="storeId">Store id to get employees for.</param>
        /// <param name="departmentId">Department id to get employees for.</param>
        /// <returns>Employees as data table</returns>
        Task<DataTable> GetEmployeesDataAsync(int storeId, int departmentId);

        /// <summary>
        /// Saves the employee the database
        /// </summary>
        /// <param name="employee">The employee entity object to save</param>
        /// <returns></returns>
        Task SaveEmployeeAsync(Employee employee);
        
        /// <summary>
        /// Gets a employee with given id
        /// </summary>
        /// <param name="empId">Id of the employee we want to get</param>
        /// <returns></returns>
        Task<DataTable> GetEmployeeByGivenIdAsync(string empId);

        /// <summary>
        /// Gets commission rates for the given employee
        /// </summary>
        /// <param name="commissionSearchDto">The commission data transfer object of type CommissionSearchDto</param>
        /// <returns></returns>
        Task<DataTable> GetEmployeeCommissionRates(CommissionSearchDto commissionSearchDto);

        /// <summary>
        /// Gets commission rates for the given employee
        /// </summary>
        /// <param name="commissionSearchDto">The commission data transfer object of type CommissionSearchDto</param>
        /// <returns></returns>
        Task<DataTable> GetEmployeeCommissionRatesByDate(CommissionSearchDto commissionSearchDto);

        /// <summary>
        /// Gets employees for the given store and department
        /// </summary>
        /// <param name="storeId">Store id to get employees for.</param>
        /// <returns>Employees as data table</returns>
        Task<DataTable> GetSalesAssociatedEmployeesByStoreAsync(int storeId, System.DateTime salesEntryDate);

        /// <summary>
        /// Gets the storewise active salespersons for the given date range.
        /// </summary>
        /// <param name="fromDate">The start date of the date range.</param>
        /// <param name="toDate">The end date of the date range.</param>
        /// <returns>Storewise employee list as DataTable</returns>
        Task<DataTable> GetStorewiseActiveSalespersonsAsync(System.DateTime fromDate, System.DateTime toDate);

        /// <summary>
        /// Gets the storewise active salespersons for the given date range.
        /// </summary>
        /// <param name="fromDate">The start date of the date range.</param>
        /// <param name="toDate">The end date of the date range.</param>
        /// <param name="storeId">Store id.</param>
        /// <returns>Storewise employee list as DataTable</returns>
        Task<DataTable> GetActiveSalespersonsForStoreAsync(System.DateTime fromDate, System.DateTime toDate, int storeId);

        /// <summary>
        /// Saves the given commission rates for employee.
        /// </summary>
        /// <param name="employee">The employee commission rates associated with.</param>
        /// <param name="commission">The employee's commission rate.</param>
        /// <returns>Task marked async</returns>
        Task SaveEmployeeCommissionRatesAsync(Employee employee, Commission commission);
    }

    #endregion

    #region [ Service Class ]
    /// <summary>
    /// Interface to declare methods that are required to be implemented by employee management service class.
    /// </summary>
    public interface IEmployeeManagementService
    {
        /// <summary>
        /// Gets employees for the given store and departments
        /// </summary>
        /// <param name="storeId">Store id to get employees for.</param>
        /// <param name="departmentId">Department id to get employees for.</param>
        /// <returns>Employee list</returns>
        Task<System.Collections.Generic.List<Employee>> GetEmployeesAsync(int storeId, int departmentId);

        /// <summary>
        /// Gets sales associated employees for the given store and departments
        /// </summary>
        /// <param name="storeId">Store id to get employees for.</param>
        /// <param name="salesDate">Sales entry date.</param>
        /// <returns>Employee list</returns>
        Task<System.Collections.Generic.List<Employee>> GetSalesAssociatedEmployeesAsync(int storeId, System.DateTime salesDate);
        
        /// <summary>
        /// Gets a new employee entity.
        /// </summary>
        /// <returns>New  employee entity.</returns>
        Employee GetNewEmployee();

        /// <summary>
        /// Saves the given employee to database
        /// </summary>
        /// <param name="employee">The employee entity to save</param>
        /// <returns></returns>
        Task SaveEmployeeAsync(Employee employee);

        /// <summary>
        /// Gets an employee with given id
        /// </summary>
        /// <param name="employeeGivenId">Employee giving id</param>
        /// <returns></returns>
        Task<Employee> GetEmployeeByGivenIdAsync(string employeeGivenId);

        /// <summary>
        /// Gets commission rates for the given employee
        /// </summary>
        /// <param name="employee">The Employee to retrieve commission rates for</param>
        /// <param name="commissionType">The type of commission to get</param>
        /// <returns></returns>
        Task<System.Collections.Generic.List<Commission>> GetEmployeeCommissionRates(Employee employee, string commissionType);

        /// <summary>
        /// Gets commission rates for the given employee
        /// </summary>
        /// <param name="employee">The Employee to retrieve commission rates for</param>
        /// <param name="commissionType">The type of commission to get</param>
        /// <param name="date">Entry date.</param>
        /// <returns></returns>
        Task<System.Collections.Generic.List<Commission>> GetEmployeeCommissionRatesByDate(Employee employee, string commissionType, System.DateTime date);

        /// <summary>
        /// Gets the storewise active salespersons for the given date range.
        /// </summary>
        /// <param name="fromDate">The start date of the date range.</param>
        /// <param name="toDate">The end date of the date range.</param>
        /// <returns>Storewise employee list as DataTable</returns>
        Task<DataTable> GetStorewiseActiveSalespersonsAsync(System.DateTime fromDate, System.DateTime toDate);

        /// <summary>
        /// Gets the storewise active salespersons for the given date range.
        /// </summary>
        /// <param name="fromDate">The start date of the date range.</param>
        /// <param name="toDate">The end date of the date range.</param>
        /// <param name="storeId">Store id.</param>
        /// <returns>Storewise employee list as DataTable</returns>
        Task<DataTable> GetActiveSalespersonsForStoreAsync(System.DateTime fromDate, System.DateTime toDate, int storeId);

        /// <summary>
        /// Saves the given commission rates for employee.
        /// </summary>
        /// <param name="employee">The employee commission rates associated with.</param>
        /// <param name="commission">The employee's commission rate.</param>
        /// <returns>Task marked async</returns>
        Task SaveEmployeeCommissionRatesAsync(Employee employee, Commission commission);

        /// <summary>
        /// Gets a new employee commission rate entity.
        /// </summary>
        /// <returns>New commission entity.</returns>
        Commission GetNewCommission();
    }
    #endregion
}
