namespace ZenlaDex.ConfigArea.ServiceAgents
{
    public class StationConfigAgent
    {
    }
}
