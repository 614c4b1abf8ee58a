namespace ZenlaDex.ConfigArea.Presets
{
    public class PresetsData : System.Data.DataSet
    {
    }
}
