/// <summary>
/// Логин и пароль для сайта
/// </summary>
public class AccountCredentials
{
	public string UserName;
	public string Password;

	public string sLogin { get { return UserName; } set { UserName = value; } }
	public string sPassword { get { return Password; } set { Password = value; } }
}
