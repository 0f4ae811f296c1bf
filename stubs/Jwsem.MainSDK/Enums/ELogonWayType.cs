// Stand-in for the host program's SDK (Jwsem.MainSDK): how the user logged on to the host.
namespace Jwsem.MainSDK.Enums
{
    public enum ELogonWayType
    {
    }
}
