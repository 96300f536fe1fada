/*
 * Left-menu entry contract: an Id, a display label, deletion and a rename event.
 */
using System;

namespace TeldaLio.Utilites.Interfaces
{
    public interface IDeviceLeftMenuObject
    {
        event EventHandler OnRenameEvent;
        int Id { get; set; }
        string MenuLabel { get; }
        void Delete();
    }
}
