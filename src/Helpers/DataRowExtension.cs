/*
 * Reads a typed value from a DataRow by column name, and yields default(T) instead of failing when
 * the row's table has no such column.
 */
using System;
using System.Data;
using System.Linq;

namespace WebApi.Helpers
{
    public static class DataRowExtension
    {
        public static T GetValue<T>(this DataRow linha, string columnName)
        {
            if (linha.Table.Columns.Contains(columnName))
            {
                return linha.Field<T>(columnName);
                
            }
            return default(T);
        }
    }
}
