/*
 * Two parameterless requests, check and get, whose only content is their fixed method string under
 * the resurrect prefix.
 */
namespace Common.Net
{
    public class ResurrectCheckRequest : CasinoRequest
    {
        public ResurrectCheckRequest()
        {
        }
        public override string Method { get { return "resurrect.check"; } }
    }

    public class ResurrectGetRequest : CasinoRequest
    {
        public ResurrectGetRequest()
        {
        }
        public override string Method { get { return "resurrect.get"; } }
    }
}
