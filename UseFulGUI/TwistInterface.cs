using System.Collections.Generic;
using System.Windows.Forms;

namespace UseFulGUI
{
    /// <summary>
    /// Base of the screens a host window shows. The host sends arguments down through
    /// SendArguments and listens to controller for the ones sent back up.
    /// </summary>
    public class TwistInterface : UserControl
    {
        public TwistController controller = new TwistController();

        public virtual void SendArguments(List<string> arguments)
        {
        }
    }
}
