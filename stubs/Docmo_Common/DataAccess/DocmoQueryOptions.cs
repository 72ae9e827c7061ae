// Replacement for the maker's Docmo_Common library: the options of one database call.
using System.Collections.Generic;

namespace Docmo_Common.DataAccess.DbAccess
{
    /// <summary>
    /// One stored procedure call or one SQL text with its parameters.
    /// </summary>
    public class DocmoQueryOptions
    {
        /// <summary>
        /// True runs QueryString as a stored procedure, false as SQL text.
        /// </summary>
        public bool IsProcedure { get; set; }

        public string QueryString { get; set; }

        public Dictionary<string, object> InputParams { get; set; }

        /// <summary>
        /// Output parameters with their starting values; the values are written back after the call.
        /// </summary>
        public Dictionary<string, object> OutputParams { get; set; }

        /// <summary>
        /// In a batch, the output whose value is handed on to the later calls.
        /// </summary>
        public string ChainedValuePassingOutputParameterName { get; set; }

        /// <summary>
        /// In a batch, the input that takes the value handed on by an earlier call.
        /// </summary>
        public string ChainedValueAcceptingInputParameterName { get; set; }
    }
}
