// Stand-in for the host program's usage tracking (Jwsem.Tracking): records nothing.
using Jwsem.Tracking.interfaces;
using Jwsem.Tracking.model;

namespace Jwsem.Tracking
{
    public static class TrackingManager
    {
        public static void Show(EModuleCode aModule, int aId, string aName)
        {
        }

        public static void Click(EModuleCode aModule, int aId, string aName, EDepth aDepth = EDepth.Home, string aExtra = null)
        {
        }
    }
}

namespace Jwsem.Tracking.model
{
    public enum EModuleCode
    {
        报表管理,
        CreateReport
    }
}

namespace Jwsem.Tracking.interfaces
{
    /// <summary>How deep in the host's screens a tracked action happened.</summary>
    public enum EDepth
    {
        Home
    }
}
