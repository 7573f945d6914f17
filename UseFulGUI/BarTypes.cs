/*
 * Defines three bar kinds and a sender/EventArgs delegate for value changes.
 */
using System;

namespace UseFulGUI
{
    public enum BarType
    {
        Static,
        Progressbar,
        Animated
    }

    public delegate void BarValueChanged(object sender,EventArgs e);

}
