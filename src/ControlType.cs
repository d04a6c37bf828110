/// <summary>
/// Which input drives the UI: touch or key control.
/// </summary>
public enum ControlType
{
    TouchControl,
    KeyControl,
}
