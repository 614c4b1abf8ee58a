/*
 * Data-free marker event; its type alone signals a password change request.
 */
using System.Windows.Forms;
using log4net;

namespace ZenlaDex.Framework
{
    public class PasswordChangeRequestedEvent
    {
    }
}
