/*
 * Every value is explicit, in groups 1–2, 10–13, 50–61 and 67–77, then 99 alone. Reordering the
 * members therefore changes no number. No member is 0, so the default value matches none.
 */
namespace TormeTix.Commons
{
  public enum enumSystemLogEntry
  {
    ServerStart = 1,
    ServerStop = 2,
    StartQuery = 10,
    NetInterfaceCommunicationError = 11,
    SensorInterfaceCommunicationError = 12,
    ConnectionRestored = 13,
    UserLogin = 50,
    UserLogout = 51,
    ChangeStatus_SensorOn = 52,
    ChangeStatus_SensorOff = 53,
    ChangeStatus_SensorTempOff = 54,
    ChangeStatus_SensorMaintenance = 55,
    ChangeStatus_Zone = 56,
    ChangeStatus_NetInterface = 57,
    ChangeStatus_SensorInterface = 58,
    ChangeUserData_PasswordUpdate = 59,
    ChangeUserData_Update = 60,
    ChangeUserData_Insert = 61,
    ResetAlarmPanelAlarms = 67,
    ClearLog = 68,
    ChangeStatus_AlarmPanel = 69,
    ChangeStatus_IODevice = 70,
    ApplyConfigToServerRequest = 71,
    DoOutputCommand = 72,
    ChangeStatusZone_ScheduledAction = 73,
    ChangeStatusSensor_ScheduledAction = 74,
    SetAnalogValue = 75,
    ChangeStatus_AlarmPanelInterface = 76,
    ChangeStatus_IoDeviceInterface = 77,
	ApplicationClosedByUser = 99
  }
}
