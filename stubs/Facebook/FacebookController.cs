// Stand-in for the project's Facebook sign-in (FacebookController over the Facebook SDK): a sign-in
// service, not rebuilt. Every login is refused, so nobody is ever signed in.
using System;

public class FacebookController
{
    public static readonly FacebookController Instance = new FacebookController();
    public int loginAttempts;

    public void Login(Action onSuccess, Action onFailure)
    {
        loginAttempts++;
        UnityEngine.Debug.Log("Facebook login refused (sign-in stand-in)");
        onFailure?.Invoke();
    }
}
