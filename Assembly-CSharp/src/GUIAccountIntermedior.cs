/*
 * Connects the account input fields to Client: it checks the sign-up form locally before asking
 * Client to create a user, and passes login fields to Client.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text.RegularExpressions;

public class GUIAccountIntermedior : MonoBehaviour
{
	public InputField username;
	public InputField password;
	public InputField confirmPassword;
	public InputField email;
	public InputField emailConfirm;
	public InputField captcha;
	public InputField playerName;
	
	public InputField loginUsername;
	public InputField loginPassword;
	public bool rememberMe
	{
		get;
		set;
	}
	
	/// <summary>
	/// The checks run in order, and the first one that fails queues a single message for ErrorBox
	/// and returns without contacting Client. For example, a matching email pair that fails the
	/// pattern reports only the validity error.
	/// </summary>
	public void CreateAccount()
	{
		if (password.text != confirmPassword.text)
		{
			ErrorBox.errorQueue.Enqueue("Password doesn't equal the confirmation password");
			return;
		}
		
		if (email.text != emailConfirm.text)
		{
			ErrorBox.errorQueue.Enqueue("Email doesn't equal the confirmation email");
			return;
		}
		
		// The pattern is anchored with \A and \Z and matched without regard to case, so the whole
		// field must have the local-part@domain form.
		if (!Regex.IsMatch(email.text, @"\A(?:[a-z0-9!#$%&'*+/=?^_`{|}~-]+(?:\.[a-z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-z0-9](?:[a-z0-9-]*[a-z0-9])?\.)+[a-z0-9](?:[a-z0-9-]*[a-z0-9])?)\Z", RegexOptions.IgnoreCase))
		{
			ErrorBox.errorQueue.Enqueue("The email entered doesn't seem to be valid");
			return;
		}
		
		Client.instance.CreateUser(username.text, password.text, playerName.text, email.text);
	}
	
	public void Login()
	{
		Client.instance.Login(loginUsername.text, loginPassword.text);
		
		// The password field is always cleared after a login attempt. The username is kept only
		// while Client.LoginRememberMe is set.
		loginPassword.text = string.Empty;
		
		if (!Client.LoginRememberMe)
		{
			loginUsername.text = string.Empty;
		}
	}
	
	public void SetLoginRememberMe(bool _remember)
	{
		Client.LoginRememberMe = _remember;
	}
}
