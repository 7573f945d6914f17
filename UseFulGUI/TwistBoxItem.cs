using System.Windows.Forms;

namespace UseFulGUI
{
    /// <summary>
    /// One entry of a TwistBox; callers put their own controls inside it.
    /// </summary>
    public class TwistBoxItem : UserControl
    {
    }
}
