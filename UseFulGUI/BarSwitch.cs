/*
 * Event data naming a target bar and an item, plus an ordered list of string arguments that starts
 * with the constructor's argument and grows through AddArg.
 */
using System.Collections.Generic;
using System;

namespace UseFulGUI
{

    public class BarSwitch : EventArgs
    {
        //Used for telling sub windows to exictue a sub-script.
        private string id;
        private string ItemNam;
        List<string> args = new List<string>();

        public BarSwitch(string BarName, string itemName, string args)
        {
            // The constructor's argument is always the first list entry, even when it is null.
            this.args.Add(args);
            id = BarName;
            ItemNam = itemName;
        }

        public void AddArg(string newArg)
        {
            args.Add(newArg);
        }

        /// <summary>
        /// Returns the live list, so changes are shared by every holder.
        /// </summary>
        public List<string> Arguments { get { return args; } }
        public string Target { get { return this.id; } }
        public string ItemName { get { return ItemNam; } }
    }
}
