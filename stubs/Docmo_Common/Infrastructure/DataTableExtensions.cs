// Replacement for the maker's Docmo_Common library: DataTable rows to entities by DbFieldMap.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using Docmo_Common.Infrastructure.Components;

namespace Docmo_Common.Infrastructure.Extensions
{
    public static class DataTableExtensions
    {
        /// <summary>
        /// A new T per row; each property with DbFieldMap takes the value of a column whose name
        /// it lists (case-insensitive), converted to its type. DBNull leaves the default.
        /// </summary>
        public static List<T> ToList<T>(this DataTable dataTable) where T : new()
        {
            var mappings = (from property in typeof(T).GetProperties()
                            where property.CanWrite
                            let attribute = (DbFieldMapAttribute)Attribute.GetCustomAttribute(property, typeof(DbFieldMapAttribute))
                            where attribute != null
                            from DataColumn column in dataTable.Columns
                            where attribute.Names.Contains(column.ColumnName, StringComparer.OrdinalIgnoreCase)
                            select new { property, column }).ToList();

            var result = new List<T>();
            foreach (DataRow row in dataTable.Rows)
            {
                var entity = new T();
                foreach (var mapping in mappings)
                {
                    var value = row[mapping.column];
                    if (value != DBNull.Value)
                        mapping.property.SetValue(entity, ConvertValue(value, mapping.property.PropertyType));
                }
                result.Add(entity);
            }
            return result;
        }

        private static object ConvertValue(object value, Type propertyType)
        {
            var type = Nullable.GetUnderlyingType(propertyType) ?? propertyType;
            if (type == typeof(string))
                return Convert.ToString(value, CultureInfo.InvariantCulture);
            if (type == typeof(bool) && !(value is bool))
                return Convert.ToDecimal(value, CultureInfo.InvariantCulture) != 0;
            if (type.IsInstanceOfType(value))
                return value;
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }
}
