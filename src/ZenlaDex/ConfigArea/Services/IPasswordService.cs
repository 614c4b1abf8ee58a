/*
 * Password prompt that exposes the password, a global flag and a nullable-bool dialog result.
 */
namespace ZenlaDex.ConfigArea.Services
{
	public interface IPasswordService
	{
		string Password { get; }
		bool IsGlobal { get; }
		bool? OpenPasswordDialog();
	}
}
