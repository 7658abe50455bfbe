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
        protected ControlContext context;

        public BaseControl(ControlContext context)
        {
            this.context = context;
        }

        /// <summary>
        /// Re-applies the language.
        /// </summary>
        public virtual void ApplyCulture(HostState state)
        {
            context.SetLanguage(state);
            UICulture.Set(state);
        }
    }
}
