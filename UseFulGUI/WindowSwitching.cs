/*
 * Event data carrying a window index and optional string arguments; the constructor chosen decides
 * whether ArgumentsUsed is true.
 */
using System;
using System.Collections.Generic;

namespace UseFulGUI
{
    public class WindowSwitching : EventArgs
    {
        //Used for telling the main form to switch window index.
        private int windex;
        private bool ArgsUsed;
        private List<string> Args;
        public WindowSwitching(int windowIndex)
        {
            this.windex = windowIndex;
            this.ArgsUsed = false;
            // With this constructor Arguments returns null, so ArgumentsUsed tells handlers
            // whether a list exists.
            this.Args = null;
        }
        public WindowSwitching(int windowIndex, List<string> args)
        {
            windex = windowIndex;
            ArgsUsed = true;
            // ArgumentsUsed is true here even if the passed list is null or empty.
            Args = args;
        }
        public int Windex { get { return this.windex; } }
        public bool ArgumentsUsed { get { return ArgsUsed; } }
        public List<string> Arguments { get { return this.Args; } }
    }
}
