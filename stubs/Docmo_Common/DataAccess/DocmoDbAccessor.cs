// Replacement for the maker's Docmo_Common library: runs calls on MariaDB through MySqlConnector.
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using MySqlConnector;

namespace Docmo_Common.DataAccess.DbAccess
{
    public class DocmoDbAccessor : IDocmoDbAccessor
    {
        private readonly string connectionString;

        public DocmoDbAccessor(string connectionString)
        {
            this.connectionString = connectionString;
        }

        public async Task<DataTable> GetDataTableAsync(DocmoQueryOptions queryOptions)
        {
            var dataSet = await GetDataSetAsync(queryOptions);
            return dataSet.Tables.Count > 0 ? dataSet.Tables[0] : new DataTable();
        }

        public async Task<DataSet> GetDataSetAsync(DocmoQueryOptions queryOptions)
        {
            var dataSet = new DataSet();
            using (var connection = new MySqlConnection(connectionString))
            {
                await connection.OpenAsync();
                using (var command = CreateCommand(connection, null, queryOptions))
                {
                    using (var reader = await command.ExecuteReaderAsync())
                    {
                        do
                        {
                            if (reader.FieldCount == 0)
                                continue;
                            var table = new DataTable();
                            for (int i = 0; i < reader.FieldCount; i++)
                                table.Columns.Add(reader.GetName(i), reader.GetFieldType(i));
                            while (await reader.ReadAsync())
                            {
                                var values = new object[reader.FieldCount];
                                reader.GetValues(values);
                                table.Rows.Add(values);
                            }
                            dataSet.Tables.Add(table);
                        } while (await reader.NextResultAsync());
                    }
                    ReadOutputParams(command, queryOptions);
                }
            }
            return dataSet;
        }

        public async Task UpdateAsync(DocmoQueryOptions queryOptions)
        {
            using (var connection = new MySqlConnection(connectionString))
            {
                await connection.OpenAsync();
                using (var command = CreateCommand(connection, null, queryOptions))
                {
                    await command.ExecuteNonQueryAsync();
                    ReadOutputParams(command, queryOptions);
                }
            }
        }

        public async Task UpdateAsync(List<DocmoQueryOptions> queryOptionsCollection)
        {
            using (var connection = new MySqlConnection(connectionString))
            {
                await connection.OpenAsync();
                using (var transaction = await connection.BeginTransactionAsync())
                {
                    try
                    {
                        bool hasChainedValue = false;
                        object chainedValue = null;
                        foreach (var queryOptions in queryOptionsCollection)
                        {
                            if (hasChainedValue && queryOptions.ChainedValueAcceptingInputParameterName != null)
                            {
                                if (queryOptions.InputParams == null)
                                    queryOptions.InputParams = new Dictionary<string, object>();
                                queryOptions.InputParams[queryOptions.ChainedValueAcceptingInputParameterName] = chainedValue;
                            }

                            using (var command = CreateCommand(connection, transaction, queryOptions))
                            {
                                await command.ExecuteNonQueryAsync();
                                ReadOutputParams(command, queryOptions);
                            }

                            if (queryOptions.ChainedValuePassingOutputParameterName != null)
                            {
                                hasChainedValue = true;
                                chainedValue = queryOptions.OutputParams[queryOptions.ChainedValuePassingOutputParameterName];
                            }
                        }
                        await transaction.CommitAsync();
                    }
                    catch
                    {
                        await transaction.RollbackAsync();
                        throw;
                    }
                }
            }
        }

        #region [ Helpers ]

        private static string ParameterName(string key)
        {
            return key.StartsWith("@") ? key : "@" + key;
        }

        private static MySqlCommand CreateCommand(MySqlConnection connection, MySqlTransaction transaction, DocmoQueryOptions queryOptions)
        {
            var command = new MySqlCommand(queryOptions.QueryString, connection, transaction)
            {
                CommandType = queryOptions.IsProcedure ? CommandType.StoredProcedure : CommandType.Text
            };
            foreach (var input in queryOptions.InputParams ?? new Dictionary<string, object>())
                command.Parameters.AddWithValue(ParameterName(input.Key), input.Value ?? System.DBNull.Value);
            foreach (var output in queryOptions.OutputParams ?? new Dictionary<string, object>())
            {
                var parameter = command.Parameters.AddWithValue(ParameterName(output.Key), output.Value ?? System.DBNull.Value);
                parameter.Direction = ParameterDirection.Output;
            }
            return command;
        }

        private static void ReadOutputParams(MySqlCommand command, DocmoQueryOptions queryOptions)
        {
            if (queryOptions.OutputParams == null)
                return;
            foreach (var key in queryOptions.OutputParams.Keys.ToList())
                queryOptions.OutputParams[key] = command.Parameters[ParameterName(key)].Value;
        }

        #endregion
    }
}
