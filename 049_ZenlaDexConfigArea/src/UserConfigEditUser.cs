using System.Windows.Forms;

namespace ZenlaDex.ConfigArea
{
    public class UserConfigEditUser : UserControl
    {
    }
}
