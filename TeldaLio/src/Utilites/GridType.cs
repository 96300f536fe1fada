/*
 * Lists the grid kinds: servers, devices, sessions, or an unknown grid.
 */
namespace TeldaLio.Utilites {
    public enum GridType { UNKNOWN_GRID, SERVERS_GRID, DEVICES_GRID, SESSIONS_GRID }
}
