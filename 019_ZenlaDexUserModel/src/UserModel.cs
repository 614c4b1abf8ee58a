namespace ZenlaDex.User.Model
{
    public class UserModel
    {
    }
}
