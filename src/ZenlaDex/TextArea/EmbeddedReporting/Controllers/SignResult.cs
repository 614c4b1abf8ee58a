using System.Windows.Forms;

using Crownwood.Magic.Controls;

using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;
using ZenlaDex.Ris.Framework;

namespace ZenlaDex.TextArea.EmbeddedReporting.Controllers
{
    /// <summary>
    /// Determines validation results.
    /// </summary>
    public enum SignResult { Validated, PartialyValidated, Preliminary, NoAction,
    }
}
