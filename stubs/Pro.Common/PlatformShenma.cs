// Stand-in for the maker's ads-platform library (Pro.PlatformShenma): an account's login state.
namespace Pro.PlatformShenma
{
    public enum LoginResultType
    {
        NOTLOGIN,
        TASKRUNING,
        SingleLoginOnline,
        EnterpriseLoginOnline,
        /// <summary>The login succeeded: the account is online.</summary>
        Sucess = SingleLoginOnline,
        AutoSucess = SingleLoginOnline,
    }

    public class CheckLoginResult
    {
        public LoginResultType ResultType { get; set; }
    }
}
