using ZenlaDex.Framework;

namespace ZenlaDex.ConfigArea
{
    public class PresetDetailsWizardView : BaseComponentView
    {
    }
}
