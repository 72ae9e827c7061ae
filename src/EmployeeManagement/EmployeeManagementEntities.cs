namespace RalleVik.EmployeeManagement
{
    /// <summary>
    /// Named by the employee interfaces only; nothing in this program fills it yet.
    /// </summary>
    public class Employee
    {
    }

    /// <summary>
    /// Named by the employee interfaces only; nothing in this program fills it yet.
    /// </summary>
    public class Commission
    {
    }

    /// <summary>
    /// Named by the employee interfaces only; nothing in this program fills it yet.
    /// </summary>
    public class CommissionSearchDto
    {
    }
}
