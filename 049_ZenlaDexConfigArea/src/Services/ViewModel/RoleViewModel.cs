namespace ZenlaDex.ConfigArea.Services.ViewModel
{
    public class RoleViewModel
    {
    }
}
