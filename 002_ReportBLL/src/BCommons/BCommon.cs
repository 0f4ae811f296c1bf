using Jwsem.shenmaapi.Protocol.Api;

namespace Report.Bll.BCommons
{
    public static partial class BCommon
    {
        /// <summary>
        /// The answer header of a call that failed on this side (an exception): one failure with the message.
        /// </summary>
        public static ResHeader GetSystemFailure(string aMessage)
        {
            ResHeader header = new ResHeader();
            header.Failures.Add(new Failure { message = aMessage });
            return header;
        }
    }
}
