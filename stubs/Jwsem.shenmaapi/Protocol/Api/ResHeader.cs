// Stand-in for the ads-platform API client (Jwsem.shenmaapi): the header of a platform answer.
using System.Collections.Generic;

namespace Jwsem.shenmaapi.Protocol.Api
{
    public class ResHeader
    {
        public List<Failure> Failures { get; set; } = new List<Failure>();
    }

    public class Failure
    {
        public int code { get; set; }
        public string message { get; set; }
    }
}
