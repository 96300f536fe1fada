using System;
using System.Linq;
using TeldaLio;
using TeldaLio.Navigation;
using Xunit;
using static TeldaLio.Utilites.Enums;

namespace PriteTec.Tests.TeldaLio
{
    /// <summary>
    /// The device menu's items open their pages, and a page shown marks its menu item; this
    /// logic loads without WPF, so it runs under Mono.
    /// </summary>
    public class DeviceMenuNavigationTests
    {
        [Fact]
        public void MenuItemsAndDevicePagesMapBothWays()
        {
            var pages = Enum.GetValues(typeof(LeftDeviceMenuItemTypeAndUiState)).Cast<LeftDeviceMenuItemTypeAndUiState>()
                .Where(menu => menu.ConvertDeviceMenuIdToPageType() != NavigationFactory.PageType.Unknown)
                .ToDictionary(menu => menu, menu => menu.ConvertDeviceMenuIdToPageType());

            Assert.Equal(5, pages.Count);
            Assert.Equal(NavigationFactory.PageType.Subnets, pages[LeftDeviceMenuItemTypeAndUiState.Subnet]);
            Assert.All(pages, pair => Assert.Equal(pair.Key, pair.Value.ConvertPageTypeToDeviceMenuId()));
            Assert.Equal(LeftDeviceMenuItemTypeAndUiState.Unknown, NavigationFactory.PageType.ServerDashboard.ConvertPageTypeToDeviceMenuId());
        }
    }
}
