/*
 * Exercises the hierarchy row sorter and the countdown timer view model without a WPF window. The
 * sorter is built bare through reflection and given its field and direction, and the timer test
 * records the text shown after each change notification while the countdown runs.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using TeldaLio.Utilites;
using TeldaLio.Utilites.Interfaces;
using TeldaLio.ViewModels.TimerIndicator;
using Xunit;

namespace PriteTec.Tests.TeldaLio
{
    /// <summary>
    /// Console helpers that load without WPF's presentation assemblies, so they run under Mono.
    /// </summary>
    public class ConsoleUtilitiesTests
    {
        /// <summary>
        /// Minimal row for the sorter: only Name, IsHead, Priority, Parent and ChildIndex are set
        /// by the tests.
        /// </summary>
        private class Row : ICustomHierarchySort
        {
            public string Name { get; set; }
            public bool IsHead { get; set; }
            public bool HasExpander => false;
            public bool IsExpanded { get; set; }
            public bool IsVisible { get; set; }
            public ICustomHierarchySort Parent { get; set; }
            public List<ICustomHierarchySort> Children { get; set; }
            public ulong Priority { get; set; }
            public int ChildIndex { get; set; }
        }

        // The constructor reads a WPF column, so the sorter is built bare and given its field and
        // direction (1 = ascending) directly.
        private static IComparer Sorter(int direction)
        {
            // GetUninitializedObject skips every constructor, so each field other than the two set
            // here keeps its default value.
            var sorter = FormatterServices.GetUninitializedObject(typeof(CustomDeviceSorter));
            typeof(CustomDeviceSorter).GetField("_compareFieldName", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(sorter, "Name");
            typeof(CustomDeviceSorter).GetField("_sortDirectionFactor", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(sorter, direction);
            return (IComparer)sorter;
        }

        [Fact]
        public void DeviceSorterReportsEqualRowsAsEqual()
        {
            var head = new Row { Name = "a", IsHead = true, Priority = 7 };
            var twin = new Row { Name = "a", IsHead = true, Priority = 7 };
            var child = new Row { Name = "m", Parent = head, ChildIndex = 1 };
            var twinChild = new Row { Name = "m", Parent = twin, ChildIndex = 1 };
            // Each check runs for both directions: distinct rows with equal Name, IsHead and
            // Priority compare 0, and swapping a head with another head's child flips the sign.
            foreach (var direction in new[] { 1, -1 })
            {
                var sorter = Sorter(direction);
                Assert.Equal(0, sorter.Compare(head, head));
                Assert.Equal(0, sorter.Compare(head, twin));
                Assert.Equal(0, sorter.Compare(child, child));
                Assert.Equal(-sorter.Compare(head, twinChild), sorter.Compare(twinChild, head));
            }
        }

        [Fact]
        public void RestartedCountdownShowsOnlyTheNewCount()
        {
            var timer = new TimerIndicatorViewModel();
            timer.StartTimer(9);
            timer.StopTimer();
            var shown = new List<string>();
            // Subscribing after the first stop keeps count 9 out of the list; the lock is there
            // because changes may be raised off the test thread.
            timer.PropertyChanged += (s, e) => { lock (shown) shown.Add(timer.CountdownTimer); };
            timer.StartTimer(5);
            // The 2.5 second wait leaves room for the first two values, the only ones checked.
            Thread.Sleep(2500);
            timer.StopTimer();
            lock (shown)
                Assert.Equal(new[] { "Remaining time [00:00:05]", "Remaining time [00:00:04]" }, shown.Take(2));
        }
    }
}
