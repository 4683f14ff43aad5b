// Stand-in for the protected build's string store, which is not in this source. It gives string
// N's decimal digits as its text, so each caller gets a stable, distinct value.
using System.Globalization;

namespace ResourceLoader
{
    public static class PayloadLoader
    {
        public static string ReadPayloadString(int id)
        {
            return id.ToString(CultureInfo.InvariantCulture);
        }
    }
}
