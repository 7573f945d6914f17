using System;
using System.Collections.Generic;

namespace UseFulGUI
{
    /// <summary>
    /// Carries arguments from a TwistInterface up to the window that hosts it.
    /// </summary>
    public class TwistController
    {
        public EventHandler<EventArgs> ArgsSentToMaster;

        public void SendArgsToMaster(List<string> arguments)
        {
            if (ArgsSentToMaster != null)
            {
                ArgsSentToMaster(this, new MasterArgs(arguments));
            }
        }
    }
}
