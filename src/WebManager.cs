/*
 * Keeps one persistent component that talks to the game backend with HTTP GET requests through
 * BestHTTP. Each Send or Update method appends an action name and query parameters, built from its
 * arguments or its public fields, to HostUrl and registers its own completion handler. Login and
 * sign-up read a JSON "success" code and then call the stored success or failure Action. Lobby,
 * promo and slot replies supply file names that are joined to rootDir and downloaded as textures
 * for UI textures and the reel material, some after a coroutine delay. Player stats are also
 * mirrored to PlayerPrefs by InitValues and SaveValues.
 */
using System;
using System.Collections.Generic;
using BestHTTP;
using UnityEngine;
using System.Collections;
using SimpleJSON;
using UnityEngine.UI;
using System.Security.Cryptography;
using System.Text;

public class WebManager : MonoBehaviour
{

    /// <summary>
    /// Base endpoint; every request is this address followed by "?action=" and the action's
    /// parameters.
    /// </summary>
    public static string HostUrl = "http://game-backend.example/service/api.php";
    /// <summary>
    /// Set by SendLoginData and SendSignUpData and invoked by the response handlers. A null
    /// argument keeps the previously stored callback, so an earlier caller's callback can still
    /// fire.
    /// </summary>
    private Action OnCompletedLogin;
    private Action OnCompletedSignup;
    private Action OnFailedLogin;
    private Action OnFailedSignup;
    /// <summary>
    /// The single instance kept across scene loads; Awake destroys any later copy.
    /// </summary>
    private static WebManager _myWebManager;
    private int userId;
    public string deviceID;
    public string userName;
    public string userPw;
    public int userLevel;
    public int userBalance;
    public string ip;
    public string fbUserName;
    public int fbConnected;
    public string fbEmail;
    public int vipState;
    public string timeStampObevip;
    public int levelProgress;

    public int lastUnlockedSlot;

    public int currentSlotMachineId;
    public string slotTimeStamp;
    public int bet;
    public int rewardAmount;

    public int dailyCollectedAmount;
    public int dailyAmountItems;
    public int achivementsProg;
    public int rewardCollected;
    public string rewardCollectedStamp;

    public string purchaseTime;
    public int beforeBalance;
    public int afterBalance;
    public int purchaseAmount;
    public int transactionId;

    public bool bLogedIn;

    private string urlLobbyImage;
    private string urlLobbyImageFade;

    private string urlSlotImage;
    private string urlLobbyImageFalling;
    public Texture2D SlotTexture;

    public Material ReelMaterial;
    public UITexture lobbyTexture;
    public UITexture promoTexture;
    public UITexture[] FadeTexture;
    public UITexture[] FallingTexture;

    /// <summary>
    /// Prefix joined to the file names returned by the lobby, promo and slot actions to form image
    /// download addresses.
    /// </summary>
    public static String rootDir = "http://game-backend.example/admin/uploads/";

    void Awake()
    {
        // The first instance registers itself. Any other instance destroys its own GameObject and
        // returns before reaching DontDestroyOnLoad.
        if (_myWebManager == null)
        {

            _myWebManager = this;
        }
        else if (_myWebManager != this)
        {
            Destroy(gameObject);
            return;
        }
        // Passing the component keeps its whole GameObject alive across scene loads.
        DontDestroyOnLoad(_myWebManager);
    }

    public static WebManager SharedInstance()
    {
        // Returns null until some WebManager has run Awake.
        return _myWebManager;
    }



    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Loads saved stats, falling back to level 1 and balance 1000 on first run. ip and the current
    /// slot machine are fixed values rather than loaded ones.
    /// </summary>
    private void InitValues()
    {
        userLevel = PlayerPrefs.GetInt("UserLevel", 1);
        userBalance = PlayerPrefs.GetInt("UserBalance", 1000);
        ip = "-*-";
        fbUserName = PlayerPrefs.GetString("FBName", "none");
        fbConnected = PlayerPrefs.GetInt("FBConnected", 0);
        fbEmail = PlayerPrefs.GetString("FBEmail", "none");
        vipState = PlayerPrefs.GetInt("VipState", 0);
        timeStampObevip = PlayerPrefs.GetString("VipTimeStamp", "none");
        levelProgress = PlayerPrefs.GetInt("LevelProgress", 0);
        lastUnlockedSlot = PlayerPrefs.GetInt("LastUnlockedSlot", 0);
        currentSlotMachineId = 1;

    }

    /// <summary>
    /// Writes the same PlayerPrefs keys that InitValues reads. It does not call PlayerPrefs.Save,
    /// unlike GetUniqueID.
    /// </summary>
    public void SaveValues()
    {
        PlayerPrefs.SetInt("UserLevel", userLevel);
        PlayerPrefs.SetInt("UserBalance", userBalance);
        ip = "-*-";
        PlayerPrefs.SetString("FBName", fbUserName);
        PlayerPrefs.SetInt("FBConnected", fbConnected);
        PlayerPrefs.SetString("FBEmail", fbEmail);
        PlayerPrefs.SetInt("VipState", vipState);
        PlayerPrefs.SetString("VipTimeStamp", timeStampObevip);
        PlayerPrefs.SetInt("LevelProgress", levelProgress);
        PlayerPrefs.SetInt("LastUnlockedSlot", lastUnlockedSlot);

    }

    /// <summary>
    /// A new GUID is created on every call but kept only the first time, under "MyUniqueID"; later
    /// calls return the stored ID and name. The 16-byte GUID encodes to 24 Base64 characters, and
    /// the first three form the default name, for example an ID starting "q3Zx" gives "User_q3Z".
    /// </summary>
    private string GetUniqueID()
    {
        Guid g = Guid.NewGuid();
        string GuidString = Convert.ToBase64String(g.ToByteArray());
        if (PlayerPrefs.HasKey("MyUniqueID"))
        {
            GuidString = PlayerPrefs.GetString("MyUniqueID");
            deviceID = GuidString;
            userName = PlayerPrefs.GetString("MyUserName");
            return GuidString;
        }
        else
        {
            PlayerPrefs.SetString("MyUniqueID", GuidString);
            deviceID = GuidString;
            userName = "User_" + GuidString.Substring(0, 3);
            PlayerPrefs.SetString("MyUserName", userName);
            PlayerPrefs.Save();
            return GuidString;
        }
    }

    public void SendLoginData(string _username, string _password, Action onComplete = null, Action onFailed = null)
    {
        if (onComplete != null)
            OnCompletedLogin = onComplete;

        if (onFailed != null)
            OnFailedLogin = onFailed;

        var url = HostUrl;
        // Username and password are escaped for the query string, and the log line below leaves
        // the password out.
        url += "?action=login&username=" + WWW.EscapeURL(_username) + "&password=" + WWW.EscapeURL(_password);
        Debug.Log("Login Message: " + HostUrl + "?action=login&username=" + _username);
        // The request runs asynchronously, and onRequestFinishedLogin is called when BestHTTP
        // finishes or gives up.
        var request = new HTTPRequest(new Uri(url), onRequestFinishedLogin);
        request.UseAlternateSSL = true;
        request.Send();
    }

    private void onRequestFinishedLogin(HTTPRequest request, HTTPResponse response)
    {
        Debug.Log("Login Request is finished: ");
        // A null response means no reply arrived, which is reported as a failed login.
        if (response == null)
        {
            if (OnFailedLogin != null)
                OnFailedLogin();
            return;
        }

        string result = response.DataAsText;
        Debug.Log("Server: " + result);
        JSONNode node = JSON.Parse(result);

        // Code "1" marks the session logged in and copies the returned username into
        // GameInfo.PlayerName before calling success. Codes "0", "2" and "4" call the failure
        // callback, and any other value calls neither callback.
        String nResult = node["success"];
        if (nResult == "4")
        {
            Debug.Log("database error");
            if (OnFailedLogin != null)
                OnFailedLogin();
        }
        else if (nResult == "1")
        {
            string NewName = node["username"];
            bLogedIn = true;

            GameInfo.PlayerName = NewName;

            if (OnCompletedLogin != null)
                OnCompletedLogin();
            return;
        }
        else if (nResult == "0")
        {
            if (OnFailedLogin != null)
                OnFailedLogin();
        }
        else if (nResult == "2")
        {
            if (OnFailedLogin != null)
                OnFailedLogin();
        }

    }


    public void UpdateUserInfo()
    {
        var url = HostUrl;
        
        // Sends the whole profile held in the public fields. deviceID and timeStampObevip are
        // appended unescaped, while password and ip are always sent as "*". The reply handler does
        // nothing with the response.
        url += "?action=updateuserinfo&deviceid=" + deviceID +
        "&username=" + WWW.EscapeURL(userName) +
        "&password=*&" + "level=" + userLevel +
        "&levelprogress=" + levelProgress +
        "&balance=" + userBalance +
        "&fbusername=" + WWW.EscapeURL(fbUserName) +
        "&fbconnected=" + fbConnected +
        "&fbemail=" + WWW.EscapeURL(fbEmail) +
        "&vipstate=" + vipState +
        "&timestamptobevip=" + timeStampObevip +
        "&lastunlockedslot=" + lastUnlockedSlot +
        "&ip=*";

        var request = new HTTPRequest(new Uri(url), onRequestFinishedUpdateInfo);
        request.UseAlternateSSL = true;
        request.Send();
    }

    private void onRequestFinishedUpdateInfo(HTTPRequest request, HTTPResponse response)
    {

    }


    public void UpdateSlotActionInfo()
    {
        var url = HostUrl;
        
        // Reports one slot spin, so currentSlotMachineId, slotTimeStamp, bet and rewardAmount must
        // be set before the call. The reply is ignored.
        url += "?action=updateslotaction" +
        "&username=" + WWW.EscapeURL(userName) +
        "&slotmachineid=" + currentSlotMachineId +
        "&timestamp=" + slotTimeStamp +
        "&bet=" + bet +
        "&rewardamount=" + rewardAmount;
        var request = new HTTPRequest(new Uri(url), onRequestFinishedUpdateSlotAction);
        request.UseAlternateSSL = true;
        request.Send();
    }

    private void onRequestFinishedUpdateSlotAction(HTTPRequest request, HTTPResponse response)
    {

    }

    public void UpdatePurchaseActionInfo()
    {
        var url = HostUrl;
        
        // Records a purchase from the purchase fields, which callers fill in first; the handler
        // only logs the reply body.
        url += "?action=updatepurchaseaction" +
        "&username=" + WWW.EscapeURL(userName) +
        "&time=" + purchaseTime +
        "&beforebalance=" + beforeBalance +
        "&afterbalance=" + afterBalance +
        "&purchaseamount=" + purchaseAmount +
        "&transactionid=" + transactionId;

        Debug.Log(url);
        var request = new HTTPRequest(new Uri(url), onRequestFinishedUpdatePurchaseAction);
        request.UseAlternateSSL = true;
        request.Send();
    }

    private void onRequestFinishedUpdatePurchaseAction(HTTPRequest request, HTTPResponse response)
    {
        Debug.Log(("updatepurchaseaction:" + response.DataAsText));

    }

    public void UpdateRewardActionInfo()
    {
        var url = HostUrl;
       
        // Sends the daily-reward and achievement fields along with beforeBalance; the reply is
        // ignored.
        url += "?action=updaterewardaction" +
        "&dailycollectedamount=" + dailyCollectedAmount +
        "&dailyamountitems=" + dailyAmountItems +
        "&beforebalance=" + beforeBalance +
        "&achievementsprog=" + achivementsProg +
        "&rewardcollected=" + rewardCollected +
        "&rewardcollectedtstamp=" + rewardCollectedStamp;

        var request = new HTTPRequest(new Uri(url), onRequestFinishedUpdateRewardAction);
        request.UseAlternateSSL = true;
        request.Send();
    }

    private void onRequestFinishedUpdateRewardAction(HTTPRequest request, HTTPResponse response)
    {

    }


    public void SendDownloadGameData()
    {
        var url = HostUrl;
        // Requests game data for "Brevity". The reply's success code is only logged, with "2"
        // additionally logged as a server error.
        url += "?action=downloadgamedata&game=Brevity";
        var request = new HTTPRequest(new Uri(url), (req, resp) =>
        {
            string result = resp.DataAsText;
            Debug.Log("Server: " + result);
            JSONNode node = JSON.Parse(result);

            var strDownloadResult = (string)node["success"];
            Debug.Log("Download Sucess result: " + strDownloadResult);
            if (strDownloadResult == "2")
            {
                Debug.Log("Server error");
            }
            else if (strDownloadResult == "1")
            {
                
            }

  
            Debug.Log("Finished!");
        });
        request.OnProgress += (req, down, length) =>
        {
            // Downloaded bytes are divided by the total as floats, so 0.5 prints as about "50.00
            // %". A length of 0 yields Infinity or NaN rather than an exception.
            Debug.Log(string.Format("Progress: {0:P2}", (float)down / length));
        };
        request.Send();

    }

    public void SendSignUpData(string _username, string _password, String _email, Action onComplete = null, Action onFailed = null)
    {
        if (onComplete != null)
            OnCompletedSignup = onComplete;

        if (onFailed != null)
            OnFailedSignup = onFailed;

        var url = HostUrl;
        // The email is sent in the deviceid parameter. The account starts at level 1 with balance
        // 1000, the same defaults InitValues uses.
        url += "?action=register&deviceid=" + WWW.EscapeURL(_email) + "&username=" + WWW.EscapeURL(_username) + "&password=" + WWW.EscapeURL(_password) + "&level=1&levelprogress=0&balance=1000&fbusername=*&fbconnected=0&fbemail=*&vipstate=0&timestamptobevip=*&ip=*";
        Debug.Log("Signup: " + HostUrl + "?action=register&deviceid=" + _email + "&username=" + _username);
        var request = new HTTPRequest(new Uri(url), onRequestFinishedSignUp);
        request.UseAlternateSSL = true;
        request.Send();
    }

    private void onRequestFinishedSignUp(HTTPRequest request, HTTPResponse response)
    {
        // A null response means no reply arrived, which is reported as a failed sign-up.
        if (response == null)
        {
            if (OnFailedSignup != null)
                OnFailedSignup();
            return;
        }
        string result = response.DataAsText;
        JSONNode node = JSON.Parse(result);

        String strSignupResult = node["success"];
        Debug.Log("registerMsg: " + strSignupResult);
        // Code "1" stores Registered=1 in PlayerPrefs and calls success. Codes "3" and "4" call
        // failure, and any other code calls neither callback.
        if (strSignupResult == "4")
        {
            Debug.Log("Server database error");
            if (OnFailedSignup != null)
                OnFailedSignup();
            return;
        }
        else if (strSignupResult == "1")
        {
            PlayerPrefs.SetInt("Registered", 1);
            if (OnCompletedSignup != null)
                OnCompletedSignup();

            return;
        }
        else if (strSignupResult == "3")
        {
            if (OnFailedSignup != null)
                OnFailedSignup();
            return;
        }

    }


    public void SendForgotEmail(string email)
    {
        var url = HostUrl;
        // Sends the email for the forgot-password action; onRequestFinishedForgot only logs and
        // reads the server's success code.
        url += "?action=forgot&email=" + WWW.EscapeURL(email);
        var request = new HTTPRequest(new Uri(url), onRequestFinishedForgot);
        request.UseAlternateSSL = true;
        request.Send();
    }

    private void onRequestFinishedForgot(HTTPRequest request, HTTPResponse response)
    {
        string result = response.DataAsText;
        JSONNode node = JSON.Parse(result);

        Debug.Log(result);
        String strResult = node["success"];

        Hashtable parameters = new Hashtable()
      {
          { "Server", strResult }
      };

    }

    public void SendGetLobbyData()
    {
        var url = HostUrl;
        url += "?action=getlobbydata";
        var request = new HTTPRequest(new Uri(url), onRequestFinishedLobbyData);
        request.UseAlternateSSL = true;
        request.Send();
    }

    private void onRequestFinishedLobbyData(HTTPRequest request, HTTPResponse response)
    {
        string result = response.DataAsText;
        JSONNode node = JSON.Parse(result);

        Debug.Log(result);

        // Three image addresses are built from returned file names. The background starts
        // downloading at once, the glow images after one second and the falling images after two.
        urlLobbyImage = rootDir + (string)node["lklobbybg"];
        urlLobbyImageFade = rootDir + (string)node["lkglowimg"];
        urlLobbyImageFalling = rootDir + (string)node["lkfallingimg"];

        this.UpdateTextureImage(lobbyTexture, urlLobbyImage);
        StartCoroutine("UpdateFadeImages", 1);
        StartCoroutine("UpdateFallingImages", 2);
    }

    public void SendGetPromoData()
    {
        var url = HostUrl;
        url += "?action=getpromodata";
        var request = new HTTPRequest(new Uri(url), onRequestFinishedPromoData);
        request.UseAlternateSSL = true;
        request.Send();
    }

    private void onRequestFinishedPromoData(HTTPRequest request, HTTPResponse response)
    {
        string result = response.DataAsText;
        JSONNode node = JSON.Parse(result);

        Debug.Log(result);
        String imagePromoUrl = rootDir + (string)node["lkpromoimg"];
        UpdateTextureImage(promoTexture, imagePromoUrl);
    }


    public void SendSlotData()
    {
        var url = HostUrl;
        url += "?action=getslotdata";
        var request = new HTTPRequest(new Uri(url), onRequestFinishedSlotData);
        request.UseAlternateSSL = true;
        request.Send();
    }

    private void onRequestFinishedSlotData(HTTPRequest request, HTTPResponse response)
    {
        string result = response.DataAsText;
        JSONNode node = JSON.Parse(result);
        Debug.Log(result);
        // The slot image is fetched by DownloadSlotData after a three-second wait and then becomes
        // the reel material's main texture.
        urlSlotImage = rootDir + (string)node["lkslotimg"];
        Debug.Log("Slot URL:" + urlSlotImage);
        StartCoroutine("DownloadSlotData", 3f);
    }

    private IEnumerator DownloadSlotData(float dt)
    {
        yield return new WaitForSeconds(dt);
        new HTTPRequest(new Uri(urlSlotImage), (request, response) =>
        {
            this.ReelMaterial.mainTexture = response.DataAsTexture2D;
        }).Send();
    }

    /// <summary>
    /// Starts the download and returns immediately. When the reply arrives, its body decoded as a
    /// Texture2D is assigned to the given UITexture.
    /// </summary>
    public void UpdateTextureImage(UITexture image, string url)
    {
        new HTTPRequest(new Uri(url), (request, response) =>
        {
            image.mainTexture = response.DataAsTexture2D;
        }).Send();
    }

    private IEnumerator UpdateFadeImages(float dt)
    {
        yield return new WaitForSeconds(dt);
        UpdateTextureFadeImage(urlLobbyImageFade);
    }

    private IEnumerator UpdateFallingImages(float dt)
    {
        yield return new WaitForSeconds(dt);
        UpdateTextureFallingImage(urlLobbyImageFalling);
    }

    public void UpdateTextureFadeImage(string url)
    {
        // One download feeds every entry of FadeTexture, so all glow textures show the same image.
        new HTTPRequest(new Uri(url), (request, response) =>
        {
            for (int i = 0; i < FadeTexture.Length; i++)
            {
                FadeTexture[i].mainTexture = response.DataAsTexture2D;
            }
        }).Send();
    }

    public void UpdateTextureFallingImage(string url)
    {
        // One download feeds every entry of FallingTexture, so all falling textures show the same
        // image.
        new HTTPRequest(new Uri(url), (request, response) =>
        {
            for (int i = 0; i < FallingTexture.Length; i++)
            {
                FallingTexture[i].mainTexture = response.DataAsTexture2D;
            }
        }).Send();
    }



}
