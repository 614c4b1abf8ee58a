namespace ZenlaDex.ConfigArea.Services
{
    /// <summary>
    /// Asks for the password of an export or import in the password window; the values entered
    /// stay readable after it closes.
    /// </summary>
    public class PasswordService : IPasswordService
    {
        public string Password { get; private set; }

        public bool IsGlobal { get; private set; }

        public bool? OpenPasswordDialog()
        {
            View.PasswordView view = new View.PasswordView();
            bool? result = view.ShowDialog();
            Password = view.Password.Text;
            IsGlobal = view.IsGlobal.IsChecked == true;
            return result;
        }
    }
}
