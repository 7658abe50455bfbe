using System.Globalization;
using System.Threading;
using A;

namespace a
{
    public static class W
    {
        /// <summary>
        /// Sets the UI culture of the current thread to the language.
        /// </summary>
        public static void A(HostState state)
        {
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(state == HostState.English ? "en" : "ru");
        }
    }

    /// <summary>
    /// An application on the card, by its AID.
    /// </summary>
    public class an
    {
        public an(string aid)
        {
            AID = aid;
        }

        public string AID { get; }
    }
}
