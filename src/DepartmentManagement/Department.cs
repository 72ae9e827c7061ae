/*
 * A department record; DbFieldMap tags each property with the column name it corresponds to.
 */
using Docmo_Common.Infrastructure.Components;

namespace RalleVik.DepartmentManagement
{
    public class Department
    {
        [DbFieldMap("id")]
        public int Id { get; set; }

        [DbFieldMap("department_name")]
        public string DepartmentName { get; set; }

        [DbFieldMap("department_code")]
        public string DepartmentCode { get; set; }

        [DbFieldMap("department_status")]
        public string DepartmentStatus { get; set; }

        [DbFieldMap("allow_commissions")]
        public bool AllowCommissions { get; set; }

        [DbFieldMap("track_sales")]
        public bool TrackSales { get; set; }

        /// <summary>
        /// MemberwiseClone copies shallowly, but every field is an int, bool or immutable string,
        /// so the copy can be edited without touching the original.
        /// </summary>
        public Department Clone()
        {
            return (Department)MemberwiseClone();
        }
    }
}
