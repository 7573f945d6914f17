/*
 * Event data wrapping a caller-supplied string list; the constructor stores that list itself, not
 * a copy.
 */
using System;
using System.Collections.Generic;

namespace UseFulGUI
{
    public class MasterArgs : EventArgs
    {
        private List<string> args = new List<string>();

        public MasterArgs(List<string> args)
        {
            this.args = args;
        }

        public List<string> Arguments { get { return this.args; } }
    }
}
