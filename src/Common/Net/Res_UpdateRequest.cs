/*
 * Packs any number of arguments into SingleValue through Json.Parse, then marks the result as an
 * array.
 */
namespace Common.Net
{
    public class Res_UpdateRequest : CasinoRequest
    {

        public Res_UpdateRequest(params object[] message)
        {
            SingleValue = Json.Parse(message);
            SingleValue.IsArray = true;
        }

        public override string Method { get { return "res.update"; } }

    }
}
