using System.Windows.Forms;
using A;
using a;

namespace Explorer
{
    /// <summary>
    /// A panel of the host that follows the language.
    /// </summary>
    public class BaseControl : UserControl
    {
        protected ControlContext et;

        public BaseControl(ControlContext context)
        {
            et = context;
        }

        /// <summary>
        /// Re-applies the language.
        /// </summary>
        public void A(HostState state)
        {
            ApplyCulture(state);
        }

        public virtual void ApplyCulture(HostState state)
        {
            et.A(state);
            UICulture.Set(state);
        }
    }
}
