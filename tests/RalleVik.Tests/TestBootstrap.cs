using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Docmo_Common.DataAccess.DbAccess;
using Docmo_Common.Infrastructure.Services;
using Docmo_Common.Wpf.Services;

namespace RalleVik.Tests
{
    /// <summary>
    /// Builds the program's parts through its Bootstrapper against the test database that
    /// tests/run.sh starts (RALLEVIK_TEST_DB), with a message box service that records.
    /// </summary>
    public static class TestBootstrap
    {
        public static async Task<(Bootstrapper bootstrapper, RecordingMessageBoxService messages)> StartAsync()
        {
            var connectionString = Environment.GetEnvironmentVariable("RALLEVIK_TEST_DB")
                ?? throw new InvalidOperationException("RALLEVIK_TEST_DB is not set: run the tests through tests/run.sh");
            var messages = new RecordingMessageBoxService();
            var bootstrapper = new Bootstrapper(connectionString, messages, new LogService());
            await bootstrapper.StartAsync();
            return (bootstrapper, messages);
        }

        /// <summary>
        /// A name no other test uses, e.g. "Store-1a2b3c4d".
        /// </summary>
        public static string UniqueName(string prefix)
        {
            return prefix + "-" + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        /// <summary>
        /// Runs SQL text with parameters and returns its first result set.
        /// </summary>
        public static Task<DataTable> QueryAsync(this Bootstrapper bootstrapper, string sql, params (string name, object value)[] parameters)
        {
            return bootstrapper.DbAccessor.GetDataTableAsync(new DocmoQueryOptions
            {
                QueryString = sql,
                InputParams = parameters.ToDictionary(p => p.name, p => p.value)
            });
        }

        /// <summary>
        /// Inserts a store and returns its id.
        /// </summary>
        public static async Task<int> AddStoreAsync(this Bootstrapper bootstrapper, string storeName)
        {
            var table = await bootstrapper.QueryAsync("INSERT INTO stores(store_name, store_description, store_status) VALUES(@Name, @Name, 'Active'); SELECT LAST_INSERT_ID();",
                ("Name", storeName));
            return Convert.ToInt32(table.Rows[0][0]);
        }

        /// <summary>
        /// Waits until the condition holds, failing after ten seconds.
        /// </summary>
        public static void WaitFor(Func<bool> condition, string what)
        {
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.Elapsed > TimeSpan.FromSeconds(10))
                    throw new TimeoutException("Timed out waiting for " + what);
                Thread.Sleep(20);
            }
        }
    }

    /// <summary>
    /// Records each message shown, as "Kind: text".
    /// </summary>
    public class RecordingMessageBoxService : IMessageBoxService
    {
        private readonly List<string> shown = new List<string>();

        public List<string> Shown
        {
            get { lock (shown) return shown.ToList(); }
        }

        /// <summary>
        /// Waits for the next message after the given count of messages and returns it.
        /// </summary>
        public string WaitForMessage(int countBefore)
        {
            TestBootstrap.WaitFor(() => Shown.Count > countBefore, "a message");
            return Shown[countBefore];
        }

        private void Record(string kind, string message)
        {
            lock (shown) shown.Add(kind + ": " + message);
        }

        public void ShowAlert(string message) => Record("Alert", message);
        public void ShowInfo(string message) => Record("Info", message);
        public void ShowError(string message) => Record("Error", message);
        public void ShowAttention(string message) => Record("Attention", message);
    }
}
