/*
 * GoogleLogin asks the platform to sign in the local user and logs the success flag with the user
 * name.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class CFirebase_Login : MonoBehaviour
{
    public void OnClickLoginAnonymous()
    {
    }

    public void GoogleLogin()
    {
        Social.localUser.Authenticate((bool success) => {
            Debug.Log(string.Format("{0}:{1}", success, Social.localUser.userName));
        });
    }

    void InitGooglePlayService()
    {
    }
}
