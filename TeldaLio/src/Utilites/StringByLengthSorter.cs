/*
 * Orders DataGrid rows by the text of the property bound to the sorted column: shorter text comes
 * first, and text of equal length is compared case-insensitively. Digit strings without leading
 * zeros therefore sort in numeric order. The setup matches CustomDeviceSorter: the column's
 * binding path becomes the property name, and the direction becomes a factor of 1, -1 or 0 applied
 * to each result.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Data;

namespace TeldaLio.Utilites
{
    public class StringByLengthSorter : IComparer
    {
        private readonly int _sortDirectionFactor;
        private readonly string _compareFieldName;



        public StringByLengthSorter(ListSortDirection? sortDirection, DataGridColumn column)
        {
            _compareFieldName = ((Binding)((DataGridBoundColumn)column).Binding).Path.Path;

            if (sortDirection != null)
                _sortDirectionFactor = sortDirection == ListSortDirection.Ascending ? 1 : -1;
            else
                _sortDirectionFactor = 0;
        }

        /// <summary>
        /// A null property value, a missing property and a null row all read as an empty string,
        /// which sorts before any non-empty text.
        /// </summary>
        private string GetValueByNameFronInstance(object instanse, string fieldName)
        {
            if (fieldName.Length > 0)
                try
                {
                    object res = instanse.GetType().GetProperty(fieldName).GetValue(instanse, null);                    
                    return res?.ToString() ?? string.Empty;
                }
                catch (NullReferenceException) { }

            return string.Empty;
        }

        private int CompareObjects(string item1, string item2)
        {
            if (item1.Length == item2.Length)
            {
                return string.Compare(item1, item2, StringComparison.OrdinalIgnoreCase);
            }
            // "9" against "10" gives -1 from the lengths alone, before any character is compared.
            return item1.Length > item2.Length ? 1 : -1;
        }

        private int CompareObjectFields(object item1, object item2, string fieldName)
        {
            var result = 0;

            if (string.IsNullOrEmpty(fieldName))
                return result;

            // A null row sorts after a non-null one in ascending order.
            if (item1 == null && item2 != null) 
                result = 1;
            else if (item1 != null && item2 == null)
                result = -1;
            else
            {
                result = CompareObjects(
                    GetValueByNameFronInstance(item1, _compareFieldName), 
                    GetValueByNameFronInstance(item2, _compareFieldName));
            }

            return result*_sortDirectionFactor;
        }



        protected int Compare(Object item1, Object item2, string compareFieldName)
        {
            return CompareObjectFields(item1, item2, compareFieldName);
        }

        int IComparer.Compare(Object item1, Object item2)
        {
            return Compare(item1, item2, _compareFieldName);
        }
    }
}
