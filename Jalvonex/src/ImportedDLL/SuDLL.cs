using System;
using System.Runtime.InteropServices;
namespace Jalvonex.ImportedDLL
{
	public class SuDLL
	{
		[DllImport(BravafenUtilsDLLName)]
		public static extern SONY_UTILS_HANDLE SuOpen(int hWnd, uint dwRequest);

		[DllImport(BravafenUtilsDLLName)]
		public static extern bool SuClose(SONY_UTILS_HANDLE hSonyUtilis);

		[DllImport(BravafenUtilsDLLName)]
		public static extern bool SuCallDriverDWORD(SONY_UTILS_HANDLE hSonyUtils, uint dwType, ref uint pdwParams);

		[DllImport(BravafenUtilsDLLName)]
		public static extern uint SuGetLastErrorCode(SONY_UTILS_HANDLE hSonyUtils);

		[DllImport(BravafenUtilsDLLName)]
		public static extern bool SuSetPowerState(SONY_UTILS_HANDLE hSonyUtils, uint dwState);

		[DllImport(BravafenUtilsDLLName)]
		public static extern bool SuSetDefaultPowerState(SONY_UTILS_HANDLE hSonyUtils, uint dwState);

		[DllImport(BravafenUtilsDLLName)]
		public static extern bool SendDebugCommand(SONY_UTILS_HANDLE hSonyUtils, uint dwEventType, uint dwData);

		[DllImport(BravafenUtilsDLLName)]
		public static extern bool SuGetMachineID(SONY_UTILS_HANDLE hSonyUtils, ref uint pdwMachineID);

		[DllImport(BravafenUtilsDLLName)]
		public static extern bool SuGetMachineInfo(SONY_UTILS_HANDLE hSonyUtils, uint dwMachineInfoNo, ref uint pdwMachineInfo);

		[DllImport(BravafenUtilsDLLName)]
		public static extern byte SuSXBIOS_Call(SONY_UTILS_HANDLE hSonyUtils, ref SU_SXBIOS_ARGS pArgs);

		[DllImport(BravafenUtilsDLLName)]
		public static extern bool SuSetLogFilter(uint dwType);

		private const string BravafenUtilsDLLName = "C:\\Program Files\\Common Files\\Sony Shared\\Sony Utilities\\BravafenUtils.dll";

		public const uint SUO_JOGDIAL = 1U;

		public const uint SUO_HOTKEY = 2U;

		public const uint SUO_POWERMANAGEMENT = 4U;

		public const uint SUO_BAY_SWAP = 8U;

		public const uint SUO_CAMERA = 100U;

		public const uint SUCD_TYPE_GET_BRIGHTNESS = 1U;

		public const uint SUCD_TYPE_GET_PPKCONFIG = 25U;

		public const uint SUCD_TYPE_SET_PPKCONFIG = 26U;

		public const uint SUCD_TYPE_SET_EC_BRIGHTNESS = 2U;

		public const uint SUCD_TYPE_SET_CMOS_BRIGHTNESS = 3U;

		public const uint SUCD_TYPE_GET_CONTRAST = 4U;

		public const uint SUCD_TYPE_SET_EC_CONTRAST = 5U;

		public const uint SUCD_TYPE_SET_CMOS_CONTRAST = 6U;

		public const uint SUCD_TYPE_LVG_CHANGE = 7U;

		public const uint SUCD_TYPE_LTV_CHANGE = 8U;

		public const uint SUCD_TYPE_EXP_CHANGE = 9U;

		public const uint SUCD_TYPE_GET_CMOS_MEGABASS = 10U;

		public const uint SUCD_TYPE_SET_CMOS_MEGABASS = 11U;

		public const uint SUCD_TYPE_SET_MEGABASS = 33U;

		public const uint SUCD_TYPE_SPIC_RESET = 12U;

		public const uint SUCD_TYPE_SET_SPIC_STATUS = 13U;

		public const uint SUCD_TYPE_GET_SPIC_STATUS = 14U;

		public const uint SUCD_TYPE_SET_BUTTON_STATUS = 15U;

		public const uint SUCD_TYPE_GET_BUTTON_STATUS = 16U;

		public const uint SUCD_TYPE_SET_LOWBATTERY = 17U;

		public const uint SUCD_TYPE_GET_LOWBATTERY = 18U;

		public const uint SUCD_TYPE_GET_RESUMEREASON = 19U;

		public const uint SUCD_TYPE_SET_THERMALPOLICY = 20U;

		public const uint SUCD_TYPE_GET_THERMALPOLICY = 21U;

		public const uint SUCD_TYPE_SET_FAN1_STATUS = 22U;

		public const uint SUCD_TYPE_GET_FAN1_STATUS = 23U;

		public const uint SUCD_TYPE_GET_MACHINENAME = 24U;

		public const uint SUCD_TYPE_GET_DEVICE_STATUS = 27U;

		public const uint SUCD_TYPE_GET_CMOS_BRIGHTNESS = 28U;

		public const uint SUCD_TYPE_GET_CMOS_CONTRAST = 29U;

		public const uint SUCD_TYPE_READ_CMOS = 30U;

		public const uint SUCD_TYPE_WRITE_CMOS = 31U;

		public const uint SUCD_TYPE_READ_DEVICE_STATUS = 32U;

		public const uint SUCD_TYPE_UPDATE_BAY_BUFFER = 34U;

		public const uint SUCD_TYPE_SET_INFORMATIONLED = 35U;

		public const uint SUCD_TYPE_GET_INFORMATIONLED = 36U;

		public const uint SUCD_TYPE_SET_JOGDIALLED = 37U;

		public const uint SUCD_TYPE_GET_JOGDIALLED = 38U;

		public const uint SUCD_TYPE_SET_BT_PWR_STATUS = 39U;

		public const uint SUCD_TYPE_GET_BT_PWR_STATUS = 40U;

		public const uint SUCD_TYPE_CHECK_TV_S3 = 41U;

		public const uint SUCD_TYPE_SET_RADIO_DEVICE_STATUS = 42U;

		public const uint SUCD_TYPE_GET_RADIO_DEVICE_STATUS = 43U;

		public const uint SUCD_TYPE_SET_USB_ATTACH = 44U;

		public const uint SUCD_TYPE_SET_FN_LOCKABLE = 45U;

		public const uint SUCD_TYPE_GET_FN_LOCKABLE = 46U;

		public const uint SUCD_TYPE_GET_DEVICE_STATUS2 = 47U;

		public const uint SUCD_TYPE_SWITCH_DISPLAY_DEVICE = 48U;

		public const uint SUCD_TYPE_SWITCH_EXPAND_FONT = 49U;

		public const uint SUCD_TYPE_GET_POWER_ON_WIRELESS_DEVICE = 50U;

		public const uint SUCD_TYPE_SET_POWER_ON_WIRELESS_DEVICE = 51U;

		public const uint SUCD_TYPE_GET_PB_STATUS = 52U;

		public const uint SUCD_TYPE_SET_POWER_ON_CD_DRIVER = 53U;

		public const uint SUCD_TYPE_GET_POWER_ON_CD_DRIVER = 54U;

		public const uint SUCD_TYPE_GET_PRS_ON_SWITCH_DEVICE = 55U;

		public const uint SUCD_TYPE_GET_PRS_ON_WIRELESS_DEVICE = 57U;

		public const uint SUCD_TYPE_GET_PSV_LOWER = 58U;

		public const uint SUCD_TYPE_GET_PSV_UPPER = 59U;

		public const uint SUCD_TYPE_SET_PSV_TEMP = 60U;

		public const uint SUCD_TYPE_GET_FAN_STATUS = 61U;

		public const uint SUCD_TYPE_SET_FAN_STATUS = 62U;

		public const uint SUCD_TYPE_GET_SPECIAL_SIGNAL = 63U;

		public const uint SUCD_TYPE_GET_LCD_BK_STATUS = 63U;

		public const uint SUCD_TYPE_SET_SPECIAL_SIGNAL = 64U;

		public const uint SUCD_TYPE_SET_LCD_BK_STATUS = 64U;

		public const uint SUCD_TYPE_GET_KEY_MATRIX_STATUS = 65U;

		public const uint SUCD_TYPE_SET_KEY_MATRIX_STATUS = 66U;

		public const uint SUCD_TYPE_GET_DISPLAY_DEVICE = 67U;

		public const uint SUCD_TYPE_SET_CPU_PWR_STATUS = 68U;

		public const uint SUCD_TYPE_CHK_DISPLAY_DEVICE = 69U;

		public const uint SUCD_TYPE_SET_DISPLAY_DEVICE = 70U;

		public const uint SUCD_TYPE_SET_KEY_MSG = 71U;

		public const uint SUCD_TYPE_GET_AUDIO_MUTE_STATUS = 72U;

		public const uint SUCD_TYPE_SET_AUDIO_MUTE_STATUS = 73U;

		public const uint SUCD_TYPE_GET_HK_EVENT_CODE = 74U;

		public const uint SUCD_TYPE_GET_SP_FUNC_STATUS = 75U;

		public const uint SUCD_TYPE_SET_SP_FUNC_STATUS = 76U;

		public const uint SUCD_TYPE_GET_SENSOR_DATA = 77U;

		public const uint SUCD_TYPE_SET_EXTERNAL_SPKER = 78U;

		public const uint SUCD_TYPE_SET_SYSTEM_DATA = 78U;

		public const uint SUCD_TYPE_SEND_RMTCON_CMD = 79U;

		public const uint SUCD_TYPE_SEND_RMTCON_CHAR = 80U;

		public const uint SUCD_TYPE_GET_TUNER_POWER = 81U;

		public const uint SUCD_TYPE_SET_TUNER_POWER = 82U;

		public const uint SUCD_TYPE_GET_PB2_STATUS = 83U;

		public const uint SUCD_TYPE_SET_WAN_DEVICE = 84U;

		public const uint SUCD_TYPE_GET_WAN_DEVICE = 85U;

		public const uint SUCD_TYPE_SET_SPEC_STATUS_A = 84U;

		public const uint SUCD_TYPE_GET_SPEC_STATUS_A = 85U;

		public const uint SUCD_TYPE_SET_SPEC_STATUS_B = 86U;

		public const uint SUCD_TYPE_GET_SPEC_STATUS_B = 87U;

		public const uint SUCD_TYPE_GET_SPEC_STATUS_0 = 88U;

		public const uint SUCD_TYPE_GET_HOLDSWITCH = 89U;

		public const uint SUCD_TYPE_GET_SPEC_STATUS_1 = 89U;

		public const uint SUCD_TYPE_GET_BATTERY_ID = 90U;

		public const uint SUCD_TYPE_GET_BATTERY_MODE = 91U;

		public const uint SUCD_TYPE_SET_BATTERY_MODE = 92U;

		public const uint SUCD_TYPE_SET_SPEC_STATUS_D = 93U;

		public const uint SUCD_TYPE_GET_SPEC_STATUS_D = 94U;

		public const uint SUCD_TYPE_SET_GMCH_VOL = 95U;

		public const uint SUCD_TYPE_GET_GMCH_VOL = 96U;

		public const uint SUCD_TYPE_SET_DUALDISP = 97U;

		public const uint SUCD_TYPE_GET_HDTV_D = 98U;

		public const uint SUCD_TYPE_SET_HDTV_D = 99U;

		public const uint SUCD_TYPE_GET_WAKEUP_REASON = 100U;

		public const uint SUCD_TYPE_GET_EX_SPEC_BT = 101U;

		public const uint SUCD_TYPE_SET_LIDOPEN_RESUME = 102U;

		public const uint SUCD_TYPE_SET_UTILITY_ENABLE = 103U;

		public const uint SUCD_TYPE_GET_POINTDEV = 104U;

		public const uint SUCD_TYPE_SET_POINTDEV = 105U;

		public const uint SUCD_TYPE_GET_CPU_TEMP = 106U;

		public const uint SUCD_TYPE_GET_PERFORM_SWITCH = 107U;

		public const uint SUCD_TYPE_SET_AEGIS_STATUS = 108U;

		public const uint SUCD_TYPE_GET_AEGIS_STATUS = 109U;

		public const uint SUCD_TYPE_GET_AEGIS_XAXIS = 110U;

		public const uint SUCD_TYPE_GET_AEGIS_YAXIS = 111U;

		public const uint SUCD_TYPE_GET_AEGIS_ZAXIS = 112U;

		public const uint SUCD_TYPE_REG_BIOS_EVENT = 113U;

		public const uint SUCD_TYPE_UNREG_BIOS_EVENT = 114U;

		public const uint SUCD_TYPE_GET_AUDIO_POWER = 115U;

		public const uint SUCD_TYPE_SET_AUDIO_POWER = 116U;

		public const uint SUCD_TYPE_GET_ETHER_POWER = 117U;

		public const uint SUCD_TYPE_SET_ETHER_POWER = 118U;

		public const uint SUCD_TYPE_GET_CAMERA_POWER = 119U;

		public const uint SUCD_TYPE_SET_CAMERA_POWER = 120U;

		public const uint SUCD_TYPE_GET_LIDLCD_STATUS = 121U;

		public const uint SUCD_TYPE_SET_LIDLCD_STATUS = 122U;

		public const uint SUCD_TYPE_GET_MONITOROFF_MODE = 123U;

		public const uint SUCD_TYPE_SET_MONITOROFF_MODE = 124U;

		public const uint SUCD_TYPE_GET_LEDBRIGHT_MODE = 125U;

		public const uint SUCD_TYPE_SET_LEDBRIGHT_MODE = 126U;

		public const uint SUCD_TYPE_GET_BTLED_STATE = 127U;

		public const uint SUCD_TYPE_SET_BTLED_STATE = 128U;

		public const uint SUCD_TYPE_GET_GAMA_STATE = 129U;

		public const uint SUCD_TYPE_SET_GAMA_STATE = 130U;

		public const uint MIN_SU_CMD = 1U;

		public const uint MAX_SU_CMD = 130U;

		public const uint SU_LED_ON = 3U;

		public const uint SU_LED_FAST_BLINK = 2U;

		public const uint SU_LED_SLOW_BLINK = 1U;

		public const uint SU_LED_OFF = 0U;

		public const uint SU_JOG_LED_OFF = 0U;

		public const uint SU_JOG_LED_ON = 1U;

		public const uint SU_JOG_LED_FADE_OUT = 2U;

		public const uint SU_JOG_LED_FADE_IN = 3U;

		public const uint SU_JOG_LED_BLINK = 4U;

		public const uint SU_BT_ON = 1U;

		public const uint SU_BT_OFF = 0U;

		public const uint SU_RF_PWR_ON_MASK = 128U;

		public const uint SU_RF_PWR_ON_WLAN = 1U;

		public const uint SU_RF_PWR_ON_BT = 2U;

		public const uint SU_RF_PWR_ON_WWAN = 4U;

		public const uint SU_RF_PRS_MASK = 65535U;

		public const uint SU_RF_PRS_MASK_BT = 255U;

		public const uint SU_RF_PRS_MASK_LAN = 65280U;

		public const uint SU_RF_PRS_NOT = 0U;

		public const uint SU_RF_PRS_BT = 1U;

		public const uint SU_RF_FELICA = 2U;

		public const uint SU_RF_GPRS = 4U;

		public const uint SU_RF_PRS_11B = 256U;

		public const uint SU_RF_PRS_11A = 512U;

		public const uint SU_RF_PRS_11G = 1024U;

		public const uint SU_RF_PRS_SLIDE_SW = 1U;

		public const uint SU_RF_PRS_BTN_SW = 2U;

		public const uint SW_ENABLE_BT = 1U;

		public const uint SW_ENABLE_11A = 512U;

		public const uint SW_ENABLE_11B = 256U;

		public const uint SW_ENABLE_11G = 1024U;

		public const uint SU_RF_SWITCH_ON = 1U;

		public const uint SU_RF_POWER_ON = 2U;

		public const uint SU_BT_SHUTCOUNT_MASK = 248U;

		public const uint SU_MS_ATTACH = 1U;

		public const uint SU_MS_INSERT = 2U;

		public const uint SU_CAMERA_ATTACH = 4U;

		public const uint SU_FELICA_ATTACH = 64U;

		public const uint SU_DOCK = 8U;

		public const uint SU_SIM_COVER = 128U;

		public const uint SU_DOCK_ID0 = 16U;

		public const uint SU_DOCK_ID1 = 32U;

		public const uint SU_THEFORCE_VALUE_MASK = 48U;

		public const uint SU_THEFORCE_EVDO_MODE = 48U;

		public const uint SU_THEFORCE_HSPDA_MODE = 32U;

		public const uint SU_THEFORCE_NONE = 0U;

		public const uint SU_USB_NULL = 0U;

		public const uint SU_MS_EJECTED = 0U;

		public const uint SU_USB_DETACH = 0U;

		public const uint SU_CAMERA_DETACH = 0U;

		public const uint SU_USB_ATTACH = 1U;

		public const uint SU_MS_INSERTED = 2U;

		public const uint SU_DEVSTAT2_MS_ATTACH = 1U;

		public const uint SU_DEVSTAT2_MS_MEDIA = 2U;

		public const uint SU_DEVSTAT2_CA_ATTACH = 4U;

		public const uint SU_DEVSTAT2_DOCKED = 8U;

		public const uint SU_DEVSTAT2_DOCK_ID0 = 16U;

		public const uint SU_DEVSTAT2_DOCK_ID1 = 32U;

		public const uint SU_DOCK_MASK = 56U;

		public const uint SU_DOCK_ATTACH = 8U;

		public const uint SU_DOCK_BUSINESS_0 = 8U;

		public const uint SU_DOCK_AV_0 = 24U;

		public const uint SU_FN_LOCKABLE_ENABLE = 1U;

		public const uint SU_FN_LOCKABLE_LOCKED = 2U;

		public const uint SU_DEVICE_STATUS_FN_LOCK_MECHANISM = 64U;

		public const uint SU_DEVICE_LCD = 1U;

		public const uint SU_DEVICE_CRT = 2U;

		public const uint SU_DEVICE_TV = 4U;

		public const uint SU_DEVICE_DVI = 8U;

		public const uint SU_DEVICE_HDTV = 16U;

		public const uint SU_EXPANDFONT_OFF = 0U;

		public const uint SU_EXPANDFONT_ON = 1U;

		public const uint SU_PB2_NULL = 0U;

		public const uint SU_PB2_KEY_DOWN = 256U;

		public const uint SU_PB2_KEY_UP = 512U;

		public const uint SU_PB_KEY_DOWN = 256U;

		public const uint SU_PB_KEY_UP = 512U;

		public const uint SU_PB_OFF = 0U;

		public const uint SU_PB_FUNC1 = 1U;

		public const uint SU_PB_FUNC2 = 2U;

		public const uint SU_PB_ZOOM = 4U;

		public const uint SU_PB_TREVER = 8U;

		public const uint SU_PB_TREVOR = 8U;

		public const uint SU_PB_NTK = 16U;

		public const uint SU_PB_TV_ON = 32U;

		public const uint SU_PB_CH_DOWN = 64U;

		public const uint SU_PB_CH_UP = 128U;

		public const uint SU_PB5_VOL_MINUS = 1U;

		public const uint SU_PB5_VOL_PLUS = 2U;

		public const uint SU_PB5_ZOOM = 4U;

		public const uint SU_PB5_SPECIAL = 32U;

		public const uint SU_PB5_BRIGHT = 128U;

		public const uint SU_PB6_DOWNLOAD = 1U;

		public const uint SU_PB6_CRT = 2U;

		public const uint SU_PB6_ZOOM = 4U;

		public const uint SU_PB6_SOFTKB = 8U;

		public const uint SU_PB6_BRIGHT = 16U;

		public const uint SU_PB6_LAUNCHER = 32U;

		public const uint SU_PB6_ROTATE = 64U;

		public const uint SU_PB8_NORMAL_SP1 = 1U;

		public const uint SU_PB8_ROTATE_SP2 = 2U;

		public const uint SU_PB8_ROTATE_SP3 = 4U;

		public const uint SU_PB8_ROTATE_SP4 = 8U;

		public const uint SU_PB8_ZOOM_PLUS = 16U;

		public const uint SU_PB8_ZOOM_MINUS = 32U;

		public const uint SU_PB8_SHUTTER = 64U;

		public const uint SU_PB8_ROTATE_SP1 = 128U;

		public const uint SU_PB7_FOLDER_PLUS = 1U;

		public const uint SU_PB7_FOLDER_MINUS = 2U;

		public const uint SU_PB7_PLAY = 4U;

		public const uint SU_PB7_DISPLAY = 8U;

		public const uint SU_PB7_VOL_PLUS = 16U;

		public const uint SU_PB7_VOL_MINUS = 32U;

		public const uint SU_PB7_SOUND = 64U;

		public const uint SU_PB3_NULL = 0U;

		public const uint SU_PB3_FN_F2 = 1U;

		public const uint SU_PB3_FN_F3 = 2U;

		public const uint SU_PB3_FN_F4 = 4U;

		public const uint SU_PB3_FN_F5 = 8U;

		public const uint SU_PB3_FN_F6 = 16U;

		public const uint SU_PB3_FN_F7 = 32U;

		public const uint SU_PB3_FN_F12 = 64U;

		public const uint SU_PB3_FN_F10 = 128U;

		public const uint SU_PB3_BRIGHT = 256U;

		public const uint SU_PB3_MUTE = 512U;

		public const uint SU_PB3_ZOOM = 1024U;

		public const uint SU_PB3_FN_F1 = 2048U;

		public const uint SU_PB3_S2 = 4096U;

		public const uint SU_PB3_S1 = 8192U;

		public const uint SU_PB3_HOT_BAT = 32768U;

		public const uint SU_PB3_VOL_MINUS = 2U;

		public const uint SU_PB3_VOL_PLUS = 4U;

		public const uint SU_CD_POWER_OFF = 0U;

		public const uint SU_CD_POWER_ON = 1U;

		public const uint SU_FAN_OFF = 0U;

		public const uint SU_FAN_ON = 1U;

		public const uint SU_SP_SIGNAL_LCD_BK_ON = 1U;

		public const uint SU_SP_SIGNAL_SEMIPNP_ON = 2U;

		public const uint SU_SP_SIGNAL_MUTE_ON = 4U;

		public const uint SU_SP_SIGNAL_CAMERA_DIR = 8U;

		public const uint SU_SP_SIGNAL_SE_ON = 8U;

		public const uint SU_SP_SIGNAL_INT_SPEAKER_UNMUTE = 16U;

		public const uint SU_SP_SIGNAL_EXT_SPEAKER_UNMUTE = 32U;

		public const uint SU_LCD_BK_OFF = 0U;

		public const uint SU_LCD_BK_ON = 1U;

		public const uint SU_KEY_MATRIX_DEF = 1U;

		public const uint SU_KEY_MATRIX_ROT = 2U;

		public const uint SU_KEY_MATRIX_ROT180 = 3U;

		public const uint SU_KEY_MATRIX_ROT270 = 4U;

		public const uint SU_CPU_PWR_OFF = 0U;

		public const uint SU_CPU_PWR_CONSTANT = 1U;

		public const uint SU_CPU_PWR_DEGRADE = 2U;

		public const uint SU_CPU_PWR_ADAPTIVE = 3U;

		public const uint SU_MUTE_ON = 0U;

		public const uint SU_MUTE_OFF = 1U;

		public const uint SU_AUDIO_MUTE_ON = 0U;

		public const uint SU_AUDIO_MUTE_OFF = 1U;

		public const uint SU_AUTO_DIMMER_ON = 1U;

		public const uint SU_AUTO_SMOOTHING_ON = 2U;

		public const uint SU_AUTO_SMO0THING_ON = 2U;

		public const uint SU_VOLUME_MASK = 223U;

		public const uint SU_VOLUME_DATA_MASK = 31U;

		public const uint SU_VOLUME_SEPARATE = 64U;

		public const uint SU_VOLUME_LEFT = 128U;

		public const uint SU_CPU_PERFORMANCE = 1U;

		public const uint SU_CPU_SILENCE = 2U;

		public const uint SU_TUNER_POWER_OFF = 0U;

		public const uint SU_TUNER_POWER_ON = 1U;

		public const uint SU_RESUME_OTHER = 0U;

		public const uint SU_RESUME_LOWBAT = 1U;

		public const uint SU_RESUME_STDBY_BTN = 9U;

		public const uint SU_RESUME_REMCON_BTN = 10U;

		public const uint SU_SPECA_LED_ON = 1U;

		public const uint SU_SPECA_WWAN_POWER_ON = 1U;

		public const uint SU_SPECA_SIM_SWITCH_ON = 2U;

		public const uint SU_SPECA_WWAN_TIME_MASK = 252U;

		public const uint SU_SPEC0_PORTRY = 1U;

		public const uint SU_SPEC0_REMCON = 2U;

		public const uint SU_SPEC1_HOLD = 1U;

		public const uint SU_GMCH_VOL120 = 0U;

		public const uint SU_GMCH_VOL135 = 1U;

		public const uint SU_HDTV_D1 = 1U;

		public const uint SU_HDTV_D2 = 2U;

		public const uint SU_HDTV_D3 = 3U;

		public const uint SU_HDTV_D4 = 4U;

		public const uint SU_WK_REASON_UNKNOWN = 0U;

		public const uint SU_WK_REASON_TV = 1U;

		public const uint SU_WK_REASON_DVD = 2U;

		public const uint SU_WK_REASON_AVMODE = 3U;

		public const uint SU_WK_REASON_VIDEO = 4U;

		public const uint SU_WK_REASON_LOWBATT = 5U;

		public const uint SU_TV_BT = 1U;

		public const uint SU_TV_CH_MINUS = 2U;

		public const uint SU_TV_CH_PLUS = 4U;

		public const uint SU_TV_RECORD = 8U;

		public const uint SU_DVD_BT = 128U;

		public const uint SU_BRIGHT_MINUS_BT = 1U;

		public const uint SU_BRIGHT_PLUS_BT = 2U;

		public const uint SU_EJECT_BT = 4U;

		public const uint SU_LIDOPEN_S5 = 1U;

		public const uint SU_LIDOPEN_S4 = 2U;

		public const uint SU_LIDOPEN_S3 = 4U;

		public const uint SU_UTIL_ENABLE = 1U;

		public const uint SU_POINTDEV_ENABLE = 1U;

		public const uint SU_PERFORM_SWITCH = 1U;

		public const uint SU_PERFORM_MODE = 2U;

		public const uint SU_PERFORM_NUM = 4U;

		public const uint SU_AEGIS_SENSOR_MASK = 7U;

		public const uint SU_AEGIS_DEF_MASK = 24U;

		public const uint SU_AEGIS_SUPPORT_SLAVE = 32U;

		public const uint SU_AEGIS_SUPPORT_MASTER = 64U;

		public const uint SU_AEGIS_ENABLE = 128U;

		public const uint SU_BIOSEVENT_HOTKEY = 1U;

		public const uint SU_BIOSEVENT_WLSW = 2U;

		public const uint SU_BIOSEVENT_SEMIPNP = 3U;

		public const uint SU_BIOSEVENT_LOWBATT = 4U;

		public const uint SU_DEVICE_POWER_ON = 1U;

		public const uint SU_LIDLCD_LIDOPEN = 1U;

		public const uint SU_LIDLCD_BKLIGHT = 2U;

		public const uint SU_MONITOROFF_MODE0 = 0U;

		public const uint SU_MONITOROFF_MODE1 = 1U;

		public const uint SU_LEDBRIGHT_BRIGHT_MODE = 0U;

		public const uint SU_LEDBRIGHT_DARKEN_MODE = 1U;

		public const uint SU_BTLED_ON = 1U;

		public const uint SU_GAMMA_ON = 1U;

		public const uint SU_STATUS_SUCCESS = 0U;

		public const uint SU_DRIVER_NOT_INSTALLED = 1U;

		public const uint SU_INVALID_PARAMETERS = 2U;

		public const uint SU_INVALID_HANDLE = 4U;

		public const uint SU_STATUS_FAILURE = 5U;

		public const uint SU_FUNCTION_NOT_SUPPORTED = 6U;

		public const uint SU_DRIVER_TIME_OUT = 7U;

		public const uint SU_PS_IDLE = 2U;

		public const uint SU_PS_SLEEP = 4U;

		public const uint SU_PS_HIBERNATION = 5U;

		public const uint SU_PS_IDLE_AND_GO = 18U;

		public const uint SU_PS_SLEEP_AND_GO = 20U;

		public const uint SU_PS_HIBERNATION_AND_GO = 21U;

		public const uint SU_IRX_0000_ID = 39U;

		public const uint SU_UNKNOWN_ID = 39U;

		public const uint SU_IRX_ID = 0U;

		public const uint SU_IRX_1120_ID = 1U;

		public const uint SU_IRX_1110_ID = 2U;

		public const uint SU_IRX_1300_ID = 3U;

		public const uint SU_IRX_1060_ID = 4U;

		public const uint SU_IRX_1080_ID = 5U;

		public const uint SU_IRX_1210_ID = 6U;

		public const uint SU_IRX_1230_ID = 7U;

		public const uint SU_IRX_1320_ID = 8U;

		public const uint SU_IRX_1260_ID = 9U;

		public const uint SU_IRX_1690_ID = 10U;

		public const uint SU_IRX_1720_ID = 11U;

		public const uint SU_IRX_1650_ID = 12U;

		public const uint SU_IRX_1740_ID = 13U;

		public const uint SU_IRX_1460_ID = 14U;

		public const uint SU_IRX_1270_ID = 15U;

		public const uint SU_IRX_1700_ID = 16U;

		public const uint SU_IRX_1800_ID = 17U;

		public const uint SU_IRX_1840_ID = 18U;

		public const uint SU_IRX_2010_ID = 19U;

		public const uint SU_IRX_2000_ID = 20U;

		public const uint SU_IRX_1600_ID = 21U;

		public const uint SU_IRX_2060_ID = 22U;

		public const uint SU_IRX_2130_ID = 23U;

		public const uint SU_IRX_2180_ID = 24U;

		public const uint SU_IRX_2310_ID = 25U;

		public const uint SU_IRX_2320_ID = 26U;

		public const uint SU_IRX_2350_ID = 27U;

		public const uint SU_IRX_2230_ID = 28U;

		public const uint SU_IRX_2500_ID = 29U;

		public const uint SU_IRX_2590_ID = 30U;

		public const uint SU_IRX_2640_ID = 31U;

		public const uint SU_IRX_2390_ID = 32U;

		public const uint SU_IRX_2400_ID = 33U;

		public const uint SU_IRX_2550_ID = 35U;

		public const uint SU_IRX_2520_ID = 36U;

		public const uint SU_IRX_2480_ID = 34U;

		public const uint SU_IRX_2670_ID = 37U;

		public const uint SU_IRX_2700_ID = 38U;

		public const uint SU_IRX_2810_ID = 40U;

		public const uint SU_IRX_2630_ID = 41U;

		public const uint SU_ATX_600x_ID = 42U;

		public const uint SU_IRX_2780_ID = 43U;

		public const uint SU_IRX_2790_ID = 44U;

		public const uint SU_IRX_2890_ID = 45U;

		public const uint SU_IRX_2900_ID = 46U;

		public const uint SU_IRX_2750_ID = 47U;

		public const uint SU_IRX_2880_ID = 48U;

		public const uint SU_IRX_8000_ID = 49U;

		public const uint SU_ATX_9200_ID = 50U;

		public const uint SU_IRX_2990_ID = 51U;

		public const uint SU_IRX_3070_ID = 52U;

		public const uint SU_ATX_7000_ID = 53U;

		public const uint SU_IRX_3060_ID = 54U;

		public const uint SU_IRX_3150_ID = 55U;

		public const uint SU_IRX_3180_ID = 56U;

		public const uint SU_IRX_3270_ID = 57U;

		public const uint SU_IRX_3290_ID = 58U;

		public const uint SU_ATX_8220_ID = 59U;

		public const uint SU_IRX_3250_ID = 60U;

		public const uint SU_IRX_3370_ID = 61U;

		public const uint SU_ATX_7100_ID = 62U;

		public const uint SU_IRX_3440_ID = 63U;

		public const uint SU_ATX_6060_ID = 64U;

		public const uint SU_ATX_1800_ID = 65U;

		public const uint SU_IRX_3400_ID = 66U;

		public const uint SU_IRX_3450_ID = 67U;

		public const uint SU_IRX_3520_ID = 68U;

		public const uint SU_IRX_3580_ID = 69U;

		public const uint SU_IRX_3590_ID = 70U;

		public const uint SU_IRX_3470_ID = 71U;

		public const uint SU_IRX_3600_ID = 72U;

		public const uint SU_IRX_3570_ID = 73U;

		public const uint SU_IRX_3650_ID = 74U;

		public const uint SU_IRX_SPIRIT_S_ID = 4097U;

		public const uint SU_INFO_ISSPI = 1U;

		public const uint SU_INFO_SNCSPI_EVENT = 26U;

		public const uint SU_INFO_VIDEOCHIP = 16U;

		public const uint SU_INFO_SOFTMEGABASS = 20U;

		public const uint SU_INFO_PROG_BTN = 21U;

		public const uint SU_INFO_BACKLIGHT = 23U;

		public const uint SU_INFO_CAMERASHUTTER = 24U;

		public const uint SU_INFO_BRIGHT_MAX = 25U;

		public const uint SU_INFO_IS_AJIWAI = 27U;

		public const uint SU_INFO_PANELRES = 28U;

		public const uint SU_INFO_KBTYPE = 29U;

		public const uint SU_INFO_SNYSCANCODE = 30U;

		public const uint SU_INFO_ISSNCX = 31U;

		public const uint SU_HOOKTYPE_SONYCODE = 12299U;

		public const uint SU_HOOKTYPE_HEVEN = 12300U;

		public const uint SU_HOOKTYPE_GENOVA = 12303U;

		public const uint SU_HOOKTYPE_SONYDESK = 1U;

		public const uint SU_HOOKTYPE_STANDARD = 2U;

		public const uint SU_MI_DISABLE = 0U;

		public const uint SU_MI_ENABLE = 1U;

		public const uint SU_MI_ONE_BATTERY = 1U;

		public const uint SU_MI_TWO_BATTERY = 2U;

		public const uint SU_MI_VIDEO_UNKNOWN = 0U;

		public const uint SU_MI_VIDEO_BIOS = 1U;

		public const uint SU_MI_VIDEO_S3_0001 = 2U;

		public const uint SU_MI_VIDEO_ATI_0001 = 3U;

		public const uint SU_MI_VIDEO_INTEL_0001 = 4U;

		public const uint SU_MI_VIDEO_ATI_0002 = 5U;

		public const uint SU_MI_VIDEO_ATI_M6 = 6U;

		public const uint SU_MI_VIDEO_INTEL_0002 = 7U;

		public const uint SU_MI_VIDEO_ATI_M62 = 8U;

		public const uint SU_MI_VIDEO_INTEL_MG = 9U;

		public const uint SU_MI_VIDEO_NVIDIA_0001 = 10U;

		public const uint SU_MI_VIDEO_ATI_M63 = 11U;

		public const uint SU_MI_VIDEO_ATI_DRIVER = 12U;

		public const uint SU_MI_VIDEO_INTEL_DRIVER = 13U;

		public const uint SU_MI_VIDEO_NVIDIA_0002 = 14U;

		public const uint SU_MI_VIDEO_ATI_HDTV = 15U;

		public const uint SU_TREVOR_INFO = 18U;

		public const uint SU_SONYPI_INFO = 1U;

		public const uint SU_ECMESSAGE_INFO = 26U;

		public const uint SU_CAMERA_INFO = 24U;

		public const uint SU_VIDEOCHIP_INFO = 16U;

		public const uint SU_SOFTMEGABASS_INFO = 20U;

		public const uint SU_PROG_BTN_INFO = 21U;

		public const uint SU_BACK_LIGHT_INFO = 23U;

		public const uint SU_BRIGHT_MAX_INFO = 25U;

		public const uint SU_ECMSGFORMAT_INFO = 27U;

		public const uint SU_PANELRES_INFO = 28U;

		public const uint SU_HOOKTYPE_INFO = 29U;

		public const uint SU_SNYSCANCODE_INFO = 30U;

		public const uint _LOG_TYPE_APP_ = 1U;

		public const uint _LOG_TYPE_BIOS_ = 2U;

		public const uint _LOG_TYPE_SNC_ = 4U;

		public const uint _LOG_TYPE_SPI_ = 8U;

		public const uint _LOG_TYPE_PWR_ = 16U;

		public const uint _LOG_TYPE_VIDEO_ = 32U;

		public const uint _LOG_TYPE_PS2_ = 64U;

		public const uint _LOG_TYPE_USB_ = 128U;

		public const uint SU_SKEY_MSG_OFF = 0U;

		public const uint SU_SKEY_MSG_S1 = 1U;

		public const uint SU_SKEY_MSG_S2 = 2U;

		public const uint SU_SKEY_MSG_S3 = 4U;

		public const uint SU_SKEY_MSG_S4 = 8U;

		public const uint SU_SKEY_MSG_S5 = 16U;

		public const uint SU_SKEY_MSG_S6 = 32U;

		public const uint SU_SKEY_MSG_P1 = 256U;

		public const uint SU_SKEY_MSG_P2 = 512U;

		public const uint SU_SKEY_MSG_P3 = 1024U;

		public const uint SU_SKEY_MSG_P4 = 2048U;

		public const uint SU_SKEY_MSG_P5 = 4096U;

		public const uint SU_SKEY_MSG_P6 = 8192U;

		public const uint SU_INFO_APP1 = 18U;

		public const uint SU_INFO_APP2 = 19U;

		public const uint SU_PPK_INFO = 10U;

		public const uint SU_INFORMATIONLED_INFO = 11U;

		public const uint SU_JOG_INFO = 12U;

		public const uint SU_JOGLED_INFO = 13U;

		public const uint SU_BASYSWAP_INFO = 14U;

		public const uint SU_RESOLUTION_INFO = 17U;

		public const uint SU_CD_PWR_INFO = 22U;

		public const uint SU_MEMORYSTICK_INFO = 15U;

		public const uint SU_TRAVOR_INFO = 18U;

		public const uint SU_HELP_INFO = 19U;

		public const uint SU_INFO_FN_F1 = 2U;

		public const uint SU_INFO_FN_F2 = 9U;

		public const uint SU_INFO_FN_F3 = 32U;

		public const uint SU_INFO_FN_F4 = 33U;

		public const uint SU_INFO_FN_F5 = 3U;

		public const uint SU_INFO_FN_F6 = 6U;

		public const uint SU_INFO_FN_F7 = 34U;

		public const uint SU_INFO_FN_F8 = 8U;

		public const uint SU_INFO_FN_F9 = 35U;

		public const uint SU_INFO_FN_F10 = 36U;

		public const uint SU_INFO_FN_F11 = 37U;

		public const uint SU_INFO_FN_F12 = 38U;

		public const uint SU_INFO_FN_B = 4U;

		public const uint SU_INFO_FN_E = 5U;

		public const uint SU_INFO_FN_F = 7U;

		public const uint SU_RF_POWER_MASK = 2U;

		public const uint SU_RF_POWER_OFF = 0U;

		public const uint SU_RF_POWER_ON_11B = 2U;

		public const uint SU_RF_POWER_ON_11A = 4U;

		public const uint SU_RF_POWER_ON_11G = 8U;

		public const uint SU_PB2_MENU_DOWN = 4352U;

		public const uint SU_PB2_MENU_UP = 4608U;

		public const uint SU_PB2_GIGA_DOWN = 8448U;

		public const uint SU_PB2_GIGA_UP = 8704U;

		public const uint SU_PB2_CH_PLUS_DOWN = 12544U;

		public const uint SU_PB2_CH_PLUS_UP = 12800U;

		public const uint SU_PB2_CH_MINUS_DOWN = 13056U;

		public const uint SU_PB2_CH_MINUS_UP = 13312U;

		public const uint SU_PB2_VOL_PLUS_DOWN = 41216U;

		public const uint SU_PB2_VOL_PLUS_UP = 41472U;

		public const uint SU_PB2_VOL_MINUS_DOWN = 41728U;

		public const uint SU_PB2_VOL_MINUS_UP = 41984U;

		public const uint SU_PB2_MUTE_DOWN = 45312U;

		public const uint SU_PB2_MUTE_UP = 45568U;

		public const uint SU_PB2_BRG_PLUS_DOWN = 49408U;

		public const uint SU_PB2_BRG_PLUS_UP = 49664U;

		public const uint SU_PB2_BRG_MINUS_DOWN = 49920U;

		public const uint SU_PB2_BRG_MINUS_UP = 50176U;

		public const uint SU_PB2_EJECT_DOWN = 53504U;

		public const uint SU_PB2_EJECT_UP = 53760U;

		public const uint SU_PB4_MUTE = 1U;

		public const uint SU_PB4_SLEEP = 2U;

		public const uint SU_GENOVA_KEY_UP = 256U;

		public const uint SU_GENOVA_KEY_MASK = 255U;

		public const uint SU_GENOVA_BRG_MINUS = 1U;

		public const uint SU_GENOVA_BRG_PLUS = 2U;

		public const uint SU_GENOVA_MUTE = 3U;

		public const uint SU_GENOVA_VOL_MINUS = 4U;

		public const uint SU_GENOVA_VOL_PLUS = 5U;

		public const uint SU_MM_KEY_UP = 256U;

		public const uint SU_MM_KEY_MASK = 255U;

		public const uint SU_MM_NEXT = 1U;

		public const uint SU_MM_PREVIOUS = 2U;

		public const uint SU_MM_STOP = 3U;

		public const uint SU_MM_PLAYPAUSE = 4U;

		public struct SONY_UTILS_HANDLE
		{
			public uint dwSize;
		}

		public struct SU_SXBIOS_ARGS
		{
			private int wFunction;

			private int wSelector;

			private IntPtr pInfo;

			private uint unInfoSize;
		}
	}
}
