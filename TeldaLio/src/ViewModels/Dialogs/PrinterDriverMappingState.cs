/*
 * States of a printer driver mapping: initial, added, renamed or deleted.
 */
using vSpaceConsoleCore;

namespace TeldaLio.ViewModels.Dialogs {
    public enum PrinterDriverMappingState { Initial, Added, Renamed, Deleted }
}
