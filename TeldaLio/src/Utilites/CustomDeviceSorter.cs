/*
 * Orders WPF DataGrid rows by the property bound to the sorted column while keeping hierarchical
 * rows grouped. The constructor turns the column's binding path into a property name and the sort
 * direction into a factor. IComparer.Compare goes through CompareObjectFields, which reads values
 * by reflection and ranks them with CompareObjects. Rows implementing ICustomHierarchySort are
 * compared through their head rows, so children follow their own head; other rows are compared on
 * their own values.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Data;
using TeldaLio.Utilites.Interfaces;

namespace TeldaLio.Utilites
{
    public class CustomDeviceSorter : IComparer
    {
        /// <summary>
        /// 1 for ascending, -1 for descending, and 0 with no direction, which makes every pair
        /// compare equal.
        /// </summary>
        private readonly int _sortDirectionFactor;
        /// <summary>
        /// Binding path of the sorted column, looked up as a property name on each row.
        /// </summary>
        private readonly string _compareFieldName;



        public CustomDeviceSorter(ListSortDirection? sortDirection, DataGridColumn column)
        {
            // Only a DataGridBoundColumn bound through a Binding works here; any other column
            // fails these casts.
            _compareFieldName = ((Binding)((DataGridBoundColumn)column).Binding).Path.Path;

            if (sortDirection != null)
                _sortDirectionFactor = sortDirection == ListSortDirection.Ascending ? 1 : -1;
            else
                _sortDirectionFactor = 0;
        }

        /// <summary>
        /// A missing property makes GetProperty return null, and a null row has no type to ask;
        /// both end in the caught NullReferenceException, so the value reads as null.
        /// </summary>
        private object GetValueByNameFronInstance(object instanse, string fieldName)
        {
            object result=null;
            try
            {
                result = instanse.GetType().GetProperty(fieldName).GetValue(instanse, null);
            }
            catch (NullReferenceException )
            {
            }
            return result;
        }

        private int CompareObjects(object item1, object item2)
        {
            var result = 0;

            if (item1 == null && item2 == null)
            {
                return result;
            }

            // Null sorts after any value in ascending order: (null, 5) gives 1 and (5, null) gives
            // -1.
            if (item1 == null)
                result = 1;
            else
                if (item2 == null)
                    result = -1;
                else
                    if (item1.GetType() == item2.GetType())
                    {
                        Type type = item1.GetType();
                        // int and float values compare numerically, so 9 precedes 10. Other
                        // same-type values compare as case-insensitive ordinal text, and values of
                        // different types count as equal.
                        if (type == typeof(int) || type == typeof(float))
                        {
                            float value1 = Convert.ToSingle(item1);
                            float value2 = Convert.ToSingle(item2);
                            if (value1 > value2)
                                result = 1;
                            else if (value1 < value2)
                                result = -1;
                        }
                        else
                            result = String.Compare(item1.ToString(), item2.ToString(), StringComparison.OrdinalIgnoreCase);
                    }
            return result;

        }

        private int CompareObjectFields(object item1, object item2, string fieldName)
        {
            var result = 0;

            // The fieldName argument only guards against an empty name; the values themselves are
            // read by _compareFieldName.
            if (string.IsNullOrEmpty(fieldName))
                return result;

            // Two null rows fall through to the last branch, where both values read as null and
            // compare equal.
            if (item1 == null && item2 != null) 
                result = 1;
            else if (item1 != null && item2 == null)
                result = -1;
            else if (item1 is ICustomHierarchySort && item2 is ICustomHierarchySort)
            {
                var dev1 = (ICustomHierarchySort)item1;
                var dev2 = (ICustomHierarchySort)item2;

                // A Priority tie result already carries the factor and is multiplied by it again
                // at the end, so it ignores direction. With equal values, a priority-2 head gives
                // 1 against a priority-1 head both ascending and descending.
                if (dev1.IsHead && dev2.IsHead)
                {
                    result = CompareObjects(
                        GetValueByNameFronInstance(dev1, _compareFieldName),
                        GetValueByNameFronInstance(dev2, _compareFieldName));
                    // Equal column values fall back to Priority; only equal priorities, as when a
                    // row meets itself, are reported as equal.
                    if (result == 0)
                    {
                        if (dev1.Priority > dev2.Priority)
                            result = _sortDirectionFactor;
                        else if (dev1.Priority < dev2.Priority)
                            result = -1 * _sortDirectionFactor;
                    }
                }
                else if (dev1.IsHead && !(dev2.IsHead))
                {
                    // A child against its own head returns -1 without the final factor, so a head
                    // precedes its children in both directions. A child of another head is ranked
                    // by that parent instead.
                    if (dev2.Parent.Equals(dev1))
                    {
                        result = -1;
                        return result;
                    }
                    else
                    {
                        result = CompareObjects(
                        GetValueByNameFronInstance(dev1, _compareFieldName),
                        GetValueByNameFronInstance(dev2.Parent, _compareFieldName));
                        if (result == 0)
                        {
                            if (dev1.Priority > dev2.Parent.Priority)
                                result = _sortDirectionFactor;
                            else if (dev1.Priority < dev2.Parent.Priority)
                                result = -1 * _sortDirectionFactor;
                        }
                    }
                }
                else if (!(dev1.IsHead) && dev2.IsHead)
                {
                    // Mirror case: a child gives 1 against its own head in both directions.
                    if (dev1.Parent.Equals(dev2))
                    {
                        result = 1;
                        return result;
                    }
                    else
                    {
                        result = CompareObjects(
                        GetValueByNameFronInstance(dev1.Parent, _compareFieldName),
                        GetValueByNameFronInstance(dev2, _compareFieldName));
                        if (result == 0)
                        {
                            if (dev1.Parent.Priority > dev2.Priority)
                                result = _sortDirectionFactor;
                            else if (dev1.Parent.Priority < dev2.Priority)
                                result = -1 * _sortDirectionFactor;
                        }
                    }
                }
                else if (!(dev1.IsHead) && !(dev2.IsHead))
                {
                    if (dev2.Parent.Equals(dev1.Parent))
                    {
                        // The factor is applied here and again at the end, so siblings keep
                        // ChildIndex order in both directions. Children of different heads are
                        // ranked by their heads, which keeps each family together.
                        result = dev1.ChildIndex.CompareTo(dev2.ChildIndex) * _sortDirectionFactor;
                    }
                    else
                    {
                        result = CompareObjects(
                        GetValueByNameFronInstance(dev1.Parent, _compareFieldName),
                        GetValueByNameFronInstance(dev2.Parent, _compareFieldName));
                        if (result == 0)
                        {
                            if (dev1.Parent.Priority > dev2.Parent.Priority)
                                result = _sortDirectionFactor;
                            else if (dev1.Parent.Priority < dev2.Parent.Priority)
                                result = -1 * _sortDirectionFactor;
                        }
                    }
                }
            }
            else
                result = CompareObjects(
                         GetValueByNameFronInstance(item1, _compareFieldName), 
                         GetValueByNameFronInstance(item2, _compareFieldName));
            
            // A -1 factor reverses the ascending rank.
            return result * _sortDirectionFactor;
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
