// Part of the in-memory stand-in for the console's core library: the core's enums.
namespace vSpaceConsoleCore
{
    /// <summary>
    /// Result of a device operation. NONE and SUCCESS are both 0 (success); the
    /// OPERATION_RESULT_* values are distinct and ordered, FIRMWARE_UNEXPECTED..FIRMWARE_ERROR
    /// being the firmware range.
    /// </summary>
    public enum OperationResult : uint
    {
        NONE = 0,
        SUCCESS = 0,
        NO_UPDATE_NEEDED = 1,
        NULL_CALLBACK = 2,
        OPERATION_RESULT_COMPLETE = 100,
        OPERATION_RESULT_DEVICE_IS_NOT_FOUND,
        OPERATION_RESULT_RECEIVE_TIMEOUT_EXPIRED,
        OPERATION_RESULT_API_IS_NOT_INITIALIZED,
        OPERATION_RESULT_SERVER_GROUPS_ARE_NOT_APPLIED,
        OPERATION_RESULT_EMPTY_OR_INVALID_NAME,
        OPERATION_RESULT_SERVER_GROUPS_ARE_NOT_EXIST,
        OPERATION_RESULT_EMPTY_OR_INVALID_USER_NAME,
        OPERATION_RESULT_EMPTY_IP_ADDRESS,
        OPERATION_RESULT_EMPTY_GATEWAY_IP_ADDRESS,
        OPERATION_RESULT_EMPTY_DNS1_IP_ADDRESS,
        OPERATION_RESULT_EMPTY_DNS2_IP_ADDRESS,
        OPERATION_RESULT_EMPTY_OR_INVALID_PASSWORD,
        OPERATION_RESULT_INVALID_FTP_URL,
        OPERATION_RESULT_INVALID_IDLE_TIMEOUT,
        OPERATION_RESULT_INVALID_SERVER_GROUP_NAME,
        OPERATION_RESULT_DUPLICATE_SERVER_GROUP_NAME,
        OPERATION_RESULT_INVALID_SERVER_NAME,
        OPERATION_RESULT_MISMATCHED_MODEL_NAME,
        OPERATION_RESULT_FIRMWARE_UNEXPECTED = 200,
        OPERATION_RESULT_FIRMWARE_DEVICE_IS_BUSY,
        OPERATION_RESULT_FIRMWARE_ERROR = 299,
        OPERATION_RESULT_INVALID_RECEIVE_DATA,
        OPERATION_RESULT_INVALID_ARG_VALUE,
        OPERATION_RESULT_OUT_OF_MEMORY,
        OPERATION_RESULT_OK,
        OPERATION_RESULT_WRONG_CONFIG_DATA_FORMAT_OLD_SAVED,
        OPERATION_RESULT_WRONG_CONFIG_DATA_FORMAT_NEW_SAVED,
        OPERATION_RESULT_EMPTY_OR_NULL_TIMEOUT,
        OPERATION_RESULT_NONE
    }

    /// <summary>
    /// Device model ids (device_id_). Ids below 500 use DeviceConfiguration, 500 and above
    /// DeviceConfigurationRx; 430 and 100 are three-station devices, 600 two-station when dual.
    /// </summary>
    public enum DevicesModels : uint
    {
        MX100 = 100,
        L250 = 250,
        L300 = 300,
        L350 = 350,
        M300 = 430,
        RX300 = 600,
        LEAF400 = 700
    }

    /// <summary>Manager registration status.</summary>
    public enum MngRegSts
    {
        MRE_OK,
        MRE_TEMP,
        MRE_REDIRECT,
        MRE_UNLIC,
        MRE_FREE
    }

    /// <summary>Manager connection status; MngOffline is the state before any connection.</summary>
    public enum MngConSts
    {
        MngOffline,
        MCE_OK,
        MCE_LOCAL,
        MCE_LIC_UNREG,
        MCE_UNREG,
        MCE_NO_MANAGER,
        MCE_NO_LIC_SERVER,
        MCE_ADDR,
        MCE_PRO10CLI,
        MCE_PROCLI,
        MCE_MDP_FIPN_CONSOLE,
        MCE_MDP_SDP_CONSOLE,
        MCE_WSS_VER_MISMCH,
        MCE_WSS_VER_LTS_CONSOLE,
        MCE_WSS_VER_CONSOLE,
        MCE_WSS_VER_ENTERPRISE
    }

    public enum ServerParameterId
    {
        ServerRemotingEnabled,
        SessionUserLoginMethod,
        CLIENT_IS_SET_NAME_TO_HOSTNAME,
        MAX_SESSION_TIME,
        SERVER_REQUEST_TIMEOUT,
        USE_WALLPAPER,
        SHOW_LAST_USER,
        ALLOW_PERMISSION,
        SEND_MESSAGE_MODE,
        AUTO_LOGON_ENABLED,
        AUTO_LOGON_PASSWORD,
        UXP_TURBO_ENABLED,
        UXP_TURBO_SUPPORTED,
        MULTIVIEW_PASSCODE,
        HMON_ENABLED,
        HMON_CPU_THRESHOLD,
        HMON_MEMORY_THRESHOLD,
        PERFORMANCE_PROFILE
    }

    /// <summary>Values of ServerParameterId.SEND_MESSAGE_MODE.</summary>
    public enum SendMessageMode
    {
        Disabled = 0,
        PointToPoint = 1,
        Public = 2
    }

    /// <summary>Values of ServerParameterId.SessionUserLoginMethod (0 = neither).</summary>
    public enum SessionUserLoginMethod
    {
        Login = 1,
        Force = 2
    }
}
