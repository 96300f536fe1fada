/*
 * Wraps a stored device search range as an editable left-menu item. The constructor copies the
 * record's name, start and stop addresses and mask into settable properties. SaveDeviceSearchRange
 * writes them back through App.Core, and Delete removes the record by Id.
 */
using System;
using TeldaLio.Utilites.Interfaces;
using vSpaceConsoleCore;

namespace TeldaLio.Models {
    public class SubnetWrapper : IDeviceLeftMenuObject {
        public event Action<string> OnRename;
        public event EventHandler OnRenameEvent;
        private DeviceSearchRange _subnet;

        public string MenuLabel {
            get { return SubnetName; }
        }

        public int Id { get; set; }

        public bool IsNeedRefresh { get; set; }

        public string SubnetName { get; set; }

        public uint FirstIpAddress { get; set; }

        public uint LastIpAddress { get; set; }

        public uint Netmask { get; set; }

        public int SaveDeviceSearchRange(string OldName) {
            DeviceSearchRange range = new DeviceSearchRange();
            range.name_ = SubnetName;
            range.start_address_ = FirstIpAddress;
            range.stop_address_ = LastIpAddress;
            range.subnet_mask_ = Netmask;

            // Id 0 marks a range that is not yet stored. The record number returned by the add
            // call becomes the Id, so a later save updates the range instead of adding it again.
            if (Id == 0)
                Id = (int)App.Core.DeviceSearchRangeAdd(range);
            else {
                if (App.Core.DeviceSearchRangeUpdate((uint)Id, range)) {
                    // Both rename notifications fire only after an update that succeeds and whose
                    // name differs from OldName. A newly added range raises neither of them.
                    if (OldName != SubnetName) {
                        OnRename?.Invoke(SubnetName);
                        OnRenameEvent?.Invoke(this, EventArgs.Empty);
                    }
                }
            }
            return Id;
        }

        public void Delete() {
            App.Core.DeviceSearchRangeDelete((uint)Id);
        }

        public SubnetWrapper(UInt32 RecordId, DeviceSearchRange Range) {
            _subnet = Range;
            Id = (int)RecordId;
            SubnetName = Range.name_;
            FirstIpAddress = Range.start_address_;
            LastIpAddress = Range.stop_address_;
            Netmask = Range.subnet_mask_;
        }
    }
}
