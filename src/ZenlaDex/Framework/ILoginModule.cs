using System.Windows.Forms;
using ZenlaDex.Licensing.Data;
using ZenlaDex.User.Security.Data;
using ZenlaDex.User.Security.Web.Services.Proxy;
using ZenlaDex.User.Web.Services.Proxy;

namespace ZenlaDex.Framework
{
}
