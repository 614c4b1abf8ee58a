namespace ZenlaDex.ConfigArea.Services.ViewModel
{
    public class UserViewModel
    {
    }
}
