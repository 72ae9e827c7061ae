/*
 * Reads users and user–store–department mappings through stored procedures and returns them as raw
 * DataTables, and writes a user with its mappings and role refresh as one batch. SaveUserAsync
 * builds SQL text that fills a temporary table, then hands four query options to
 * dbAccessor.UpdateAsync in a fixed order: save user, fill the temporary table, save mappings,
 * refresh roles. For a new user (Id <= 0) the first option names its SavedUserId output as the
 * value to pass on, and the later three name their UserId input as the one accepting it.
 * Afterwards the output is copied back onto the User.
 */
using RalleVik.DepartmentManagement;
using Docmo_Common.DataAccess.DbAccess;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using System.Linq;


namespace RalleVik.AccountManagement
{
    public class AccountDataAccess : HdDataAccessBase, IAccountDataAccess
    {
        public AccountDataAccess(IDocmoDbAccessor dbAccessor) : base(dbAccessor)
        {
        }

        /// <summary>
        /// Takes no parameters and returns the GetAllUsers result unchanged; turning rows into User
        /// objects is left to the caller.
        /// </summary>
        public async Task<System.Data.DataTable> GetUsersAsync()
        {
            DocmoQueryOptions queryOptions = new DocmoQueryOptions() { IsProcedure = true, QueryString = "GetAllUsers" };
            var tblResult = await dbAccessor.GetDataTableAsync(queryOptions);

            return tblResult;
        }

        public async Task<System.Data.DataTable> GetUserAsync(int id)
        {
            // The int overload filters by UserId and the string overload by Name, each through its
            // own procedure; an empty result table means no match.
            DocmoQueryOptions queryOptions = new DocmoQueryOptions() { IsProcedure = true, QueryString = "GetUser", InputParams = new Dictionary<string, object> { { "UserId", id } } };
            var tblResult = await dbAccessor.GetDataTableAsync(queryOptions);

            return tblResult;
        }

        public async Task<System.Data.DataTable> GetUserAsync(string userName)
        {
            DocmoQueryOptions queryOptions = new DocmoQueryOptions() { IsProcedure = true, QueryString = "GetUserByUserName", InputParams = new Dictionary<string, object> { { "Name", userName } } };
            var tblResult = await dbAccessor.GetDataTableAsync(queryOptions);

            return tblResult;
        }

        public async Task<System.Data.DataTable> GetUserStoreDepartmentMappingsAsync()
        {
            DocmoQueryOptions queryOptions = new DocmoQueryOptions() { IsProcedure = true, QueryString = "GetAllUserStoreDepartmentMappings" };
            var tblResult = await dbAccessor.GetDataTableAsync(queryOptions);

            return tblResult;
        }

        public async Task SaveUserAsync(User user, int modifierUserId)
        {
                // Dropping first keeps a table left over in the same session from making CREATE
                // fail, so each save starts from an empty table.
                var sbSql = new StringBuilder("DROP TEMPORARY TABLE IF EXISTS temp_tbl_user_store_dept;" +
                    "CREATE TEMPORARY TABLE temp_tbl_user_store_dept(user_id INT(10), store_id INT(10), dept_id INT(10));");

                // The INSERT is added only when some mapping has at least one department entry; a
                // null entry counts, so a store-manager-only mapping still produces rows.
                if (user.StoreDepartmentMappings.Count > 0 && user.StoreDepartmentMappings.Any(sd => sd.Departments.Count > 0))
                {
                sbSql.Append("INSERT INTO temp_tbl_user_store_dept(user_id, store_id, dept_id) VALUES");
                foreach (var storeDepartmentMapping in user.StoreDepartmentMappings)
                {
                    foreach (var department in storeDepartmentMapping.Departments)
                    {
                        // Each store/department pair becomes one tuple, and the user id stays the
                        // @UserId parameter so it can receive a newly generated id. A null
                        // department is written as SQL NULL. Example: store 3 with departments 5
                        // and null appends "(@UserId,3,5),(@UserId,3,NULL),".
                        sbSql.Append(string.Format("(@UserId,{0},{1}),", storeDepartmentMapping.Store.Id, department?.Id.ToString() ?? "NULL"));
                    }
                }
                // Drops the trailing comma left by the loop; the guard above ensures at least one
                // tuple was written, so the removed character is always that comma.
                sbSql.Remove(sbSql.Length - 1, 1);
                sbSql.Append(";");
                }

                DocmoQueryOptions queryOptionsUser = new DocmoQueryOptions()
                {
                    IsProcedure = true,
                    QueryString = "SaveUser",
                    InputParams = new Dictionary<string, object>
                    {
                        {"UserId", user.Id}, {"Name", user.UserName}, { "FirstName", user.FirstName }, { "LastName", user.LastName },
                        { "IsAdmin", user.IsAdmin ? 1 : 0 }, { "IsActive", user.IsActive ? 1 : 0 }, { "RegDate", user.RegistrationDate},
                        { "Pwd", user.Password },{ "Slt", user.Salt }
                    },
                    OutputParams = new Dictionary<string, object> { { "SavedUserId", -1 } },
                    ChainedValuePassingOutputParameterName = user.Id > 0 ? null : "SavedUserId"
                };

                // Plain SQL text rather than a procedure; it only stages rows that the next
                // procedure reads from the temporary table.
                DocmoQueryOptions queryOptionsUserStoreDepartment = new DocmoQueryOptions()
                {
                    QueryString = sbSql.ToString(),
                    InputParams = new Dictionary<string, object> { { "UserId", user.Id } },
                    ChainedValueAcceptingInputParameterName = user.Id > 0 ? null : "UserId"
                };


                // This key is written as "@UserId", unlike the others, and the accepting name
                // repeats that exact string; changing one without the other breaks the lookup.
                DocmoQueryOptions queryOptionsMapStoreDepartment = new DocmoQueryOptions()
                {
                    IsProcedure = true,
                    QueryString = "SaveUserStoreDepartmentMappings",
                    InputParams = new Dictionary<string, object> { { "@UserId", user.Id }, { "ModifierUserId", modifierUserId} },
                    ChainedValueAcceptingInputParameterName = user.Id > 0 ? null : "@UserId"
                };

                // Placed last in the batch so the role refresh runs after the mappings it may
                // depend on have been saved.
                DocmoQueryOptions queryOptionsRolesRefresh = new DocmoQueryOptions()
                {
                    IsProcedure = true,
                    QueryString = "RefreshRoleMappingForUser",
                    InputParams = new Dictionary<string, object> { { "UserId", user.Id } },
                    ChainedValueAcceptingInputParameterName = user.Id > 0 ? null : "UserId"
                };

                //Make one round trip to DB
                await dbAccessor.UpdateAsync(new List<DocmoQueryOptions> { queryOptionsUser, queryOptionsUserStoreDepartment, queryOptionsMapStoreDepartment ,queryOptionsRolesRefresh});

                //Retrieve saved user-id
                if (user.Id <= 0)
                {
                    // OutputParams holds only SavedUserId, seeded with -1, so First() reads the id
                    // produced by the SaveUser procedure.
                    user.Id = Convert.ToInt32(queryOptionsUser.OutputParams.First().Value);
                }  
            
        }

        /// <summary>
        /// Sends the same SaveUser call as SaveUserAsync but leaves mappings and roles untouched,
        /// and does not read back SavedUserId, so it suits users that already have an id.
        /// </summary>
        public async Task SaveUserProfileAsync(User user)
        {
            DocmoQueryOptions queryOptionsUser = new DocmoQueryOptions()
            {
                IsProcedure = true,
                QueryString = "SaveUser",
                InputParams = new Dictionary<string, object>
                    {
                        {"UserId", user.Id}, {"Name", user.UserName}, { "FirstName", user.FirstName }, { "LastName", user.LastName },
                        { "IsAdmin", user.IsAdmin ? 1 : 0 }, { "IsActive", user.IsActive ? 1 : 0 }, { "RegDate", user.RegistrationDate},
                        { "Pwd", user.Password },{ "Slt", user.Salt }
                    },
                OutputParams = new Dictionary<string, object> { { "SavedUserId", -1 } }
            };

            //Make one round trip to DB
            await dbAccessor.UpdateAsync(new List<DocmoQueryOptions> { queryOptionsUser});
          
            
        }


        /// <summary>
        /// Runs the role refresh alone for an existing user id, with no chaining.
        /// </summary>
        public async Task RefreshRoleMappingForUserAsync(int userId)
        {

            DocmoQueryOptions queryOptionsRolesRefresh = new DocmoQueryOptions()
            {
                IsProcedure = true,
                QueryString = "RefreshRoleMappingForUser",
                InputParams = new Dictionary<string, object> { { "UserId", userId } }
            };

            //Make one round trip to DB
            await dbAccessor.UpdateAsync(new List<DocmoQueryOptions> {queryOptionsRolesRefresh});
        }

    }
}
