/*
 * Two event-data types: one carries a list of group name strings, the other a list of
 * AutomaticConnectionItem entries; both lists default to null.
 */
using TeldaLio.ViewModels.Devices;
using TeldaLio.ViewModels.Devices.Profile.Rx300;
using System;

namespace TeldaLio.Utilites.CustomEventArgs
{
  public class ServerGroupCollectionChangedEventArgs : EventArgs
  {
    public System.Collections.Generic.List<string> NewGroupsCollection { get; set; } = null;
  }

   public class ServerGroupWithServersEventArgs : EventArgs
  {
    public System.Collections.Generic.List<AutomaticConnectionItem> NewGroupsCollection { get; set; } = null;
  }
}
