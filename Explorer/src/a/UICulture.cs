using System.Globalization;
using System.Threading;
using A;

namespace a
{
    public static class UICulture
    {
        /// <summary>
        /// Sets the UI culture of the current thread to the language.
        /// </summary>
        public static void Set(HostState state)
        {
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(state == HostState.English ? "en" : "ru");
        }
    }
}
