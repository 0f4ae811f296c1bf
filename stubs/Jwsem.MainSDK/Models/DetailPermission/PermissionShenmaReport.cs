// Stand-in for the host program's SDK (Jwsem.MainSDK): the report module's permissions. A new
// bundle is unpaid: every permission false.
namespace Jwsem.MainSDK.Models.DetailPermission
{
    public class PermissionShenmaReport
    {
        public bool? ISM { get; set; } = false;
        public bool? ISP { get; set; } = false;
        public bool? ISB { get; set; } = false;
        public bool? IsMinAvi { get; set; } = false;
        public bool Week { get; set; }
        public bool Month { get; set; }
        public bool Custom { get; set; }
        public bool PPT { get; set; }
        public bool PDF { get; set; }
        public bool Excel { get; set; }
    }
}
