using System;
using TeldaLio.Utilites.Interfaces;

namespace TeldaLio.Models
{
    /// <summary>
    /// A stored device group as shown in the device left menu.
    /// </summary>
    public class DeviceGroupModel : IDeviceLeftMenuObject
    {
        public event EventHandler OnRenameEvent;

        public int Id { get; set; }

        public string GroupName { get; private set; }

        public string MenuLabel => GroupName;

        /// <summary>
        /// Renames the stored group; the menu label follows only when the core accepts the name.
        /// </summary>
        public bool Rename(string newName)
        {
            if (!App.Core.DeviceGroupRename((uint)Id, newName))
                return false;

            GroupName = newName;
            OnRenameEvent?.Invoke(this, EventArgs.Empty);
            return true;
        }

        public void Delete()
        {
            App.Core.DeviceGroupDelete((uint)Id);
        }

        public DeviceGroupModel(uint id, string groupName)
        {
            Id = (int)id;
            GroupName = groupName;
        }
    }
}
