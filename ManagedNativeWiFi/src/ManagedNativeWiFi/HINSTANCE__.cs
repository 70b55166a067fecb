namespace ManagedNativeWiFi
{
/// <summary>
/// The native module handle type behind HINSTANCE; opaque, only ever held through a pointer.
/// </summary>
public struct HINSTANCE__
{
}
}
