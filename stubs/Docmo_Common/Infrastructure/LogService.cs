// Replacement for the maker's Docmo_Common library: error logging to System.Diagnostics.Trace.
using System;
using System.Diagnostics;

namespace Docmo_Common.Infrastructure.Services
{
    /// <summary>
    /// Logs errors.
    /// </summary>
    public interface ILogService
    {
        /// <summary>
        /// Logs an error with the place it came from.
        /// </summary>
        /// <param name="source">Where the error happened.</param>
        /// <param name="ex">The error.</param>
        void LogError(string source, Exception ex);
    }

    public class LogService : ILogService
    {
        public void LogError(string source, Exception ex)
        {
            Trace.TraceError("{0}: {1}", source, ex);
        }
    }
}
