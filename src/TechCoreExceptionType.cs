/// <summary>
/// Faults that the tech core reports; TechCoreExceptionTypeString holds their texts.
/// </summary>
public enum TechCoreExceptionType
{
    Offline,
    ArmOffLine,
    ArmPhysicStop,
    IOCtrOffLine,
    ArmActionTimeOut,
    ArmSelfCheckFail,
    DockingDeviceSelfCheckFail,
    DockingDeviceActionTimeOut,
    MoveMotorOffLine,
    PitchMotorOffLine,
    RotationMotorOffLine,
    SensorTriggerAfterArmReset,
    SensorTriggerNotInBattle,
    ArmSoftWareStopk,
}
