/*
 * Carries one row of a user/store/department query, with DbFieldMap naming the source column and
 * department id and name kept as strings.
 */
using Docmo_Common.Infrastructure.Components;

namespace RalleVik.AccountManagement
{
    public class UserStoreDepartmentDto
    {
        [DbFieldMap("user_id")]
        public int UserId { get; set; }

        [DbFieldMap("store_id")]
        public int StoreId { get; set; }

        [DbFieldMap("store_name")]
        public string StoreName { get; set; }

        [DbFieldMap("department_id")]
        public string DeptIdStr { get; set; }

        [DbFieldMap("department_name")]
        public string DeptNameStr { get; set; }
    }
}
