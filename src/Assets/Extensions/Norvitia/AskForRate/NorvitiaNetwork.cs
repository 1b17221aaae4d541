using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NorvitiaNetwork : MonoBehaviour
{
    public enum BUILD_TYPE { IOS, ANDROID, AMAZON };
    public const BUILD_TYPE BuildType = BUILD_TYPE.ANDROID;

    public const string  PROMO_URL_IOS         = "http://www.gamestudio.example/feed/ios/ios_piratemysteries_message.txt";
    public const string  PROMO_URL_AMAZON      = "http://www.gamestudio.example/feed/android/amazon_piratemysteries_message.txt";
    public const string  PROMO_URL_ANDROID     = "http://www.gamestudio.example/feed/android/android_piratemysteries_message.txt";
    public const int     PROMO_COUNT = 4;

    public const string  ASKRATE_URL_IOS       = "itms-apps://itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?id=YOUR_APP_ID&onlyLatestVersion=true&pageNumber=0&sortOrdering=1&type=Purple+Software";
    public const string  ASKRATE_URL_ANDROID   = "com.norvitia.android.piratemysteries";

    public const string  OUR_RATE_URL_IOS      = "itms-apps://itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?id=YOUR_APP_ID&onlyLatestVersion=true&pageNumber=0&sortOrdering=1&type=Purple+Software";
    public const string  OUR_RATE_URL_AMAZON   = "http://www.amazon.com/gp/mas/dl/android?p=com.norvitia.android.piratemysteries";
    public const string  OUR_RATE_URL_ANDROID  = "market://details?id=com.norvitia.android.piratemysteries";

    public const string  MOREGAMES_URL_IOS     = "itms-apps://itunes.com/apps/norvitiagames/";
    public const string  MOREGAMES_URL_AMAZON  = "http://www.amazon.com/gp/mas/dl/android?p=com.norvitia.android.piratemysteries&showAll=1";
    public const string  MOREGAMES_URL_ANDROID = "market://search?q=pub:\"Norvitia Games\"";

    public const string  FACEBOOK_URL          = "http://www.facebook.com/norvitiagames/";

    // PlayerPref for Promo Message Box
    public const string PROMOUSAGE_KEY = "PromoUsage";
    public const string LASTSHOWN_PROMOUSAGE_KEY = "LastShownPromoUsage";
    public const string ALREADYSHOWN_KEY = "AlreadyShownPromos";

    private WWW downloadingFile;
    private string openUrl = string.Empty;

    // Statics
    private static NorvitiaNetwork s_Instance = null;
    public void Awake()
    {
        Object.DontDestroyOnLoad(gameObject);
    }

    public static NorvitiaNetwork Instance
    {
        get
        {
            if ( s_Instance == null )
            {
                s_Instance = FindObjectOfType( typeof( NorvitiaNetwork ) ) as NorvitiaNetwork;
                if ( s_Instance == null && Application.isEditor )
                    Debug.LogError( "Could not locate a NorvitiaNetwork object. You have to have exactly one NorvitiaNetwork in the scene." );
            }

            return s_Instance;
        }
    }

    // CheckForNewPromoMessage from the promo feed
    public void CheckForNewMessage()
    {
        int counter = PlayerPrefs.GetInt(PROMOUSAGE_KEY);
        counter++;
        PlayerPrefs.SetInt(PROMOUSAGE_KEY, counter);

        if (counter >= PROMO_COUNT && downloadingFile == null)
        {
            long lastShown = long.Parse(PlayerPrefs.GetString(LASTSHOWN_PROMOUSAGE_KEY, "-1"));
            if (lastShown != -1)
            {
                System.DateTime dt = new System.DateTime(lastShown);
                System.TimeSpan ts = System.DateTime.Now - dt;
                if (ts.TotalHours < 1)
                {
                    // Do not show until 1 hour after promo box has been viewed
                    return;
                }
            }

            StartCoroutine(DownloadFile(GetUrlPromoMessageBox()));
            StartCoroutine(WaitForDownload());
        }
    }

    // ProcessNewPromoMessage from a new Text file downloaded from the promo feed
    public void ProcessNewMessage(string fileContents)
    {
        if (fileContents != string.Empty)
        {
            // Make sure we only have a single type of Line Return
            fileContents = fileContents.Replace("\n\n", "\n");
            fileContents = fileContents.Replace("\r\n", "\n");
            fileContents = fileContents.Replace("\r", "\n");

            string[] lines = fileContents.Split(new string[] {"\n"}, System.StringSplitOptions.None);
            if (lines.GetUpperBound(0) >= 3)
            {
                // Get AlreadyShown text
                string alreadyShown = PlayerPrefs.GetString(ALREADYSHOWN_KEY);
                string unique = lines[0].ToLower();
                if (!(alreadyShown + "|").Contains("|" + unique + "|"))
                {
                    openUrl = lines[3];
                    ShowMessageBoxYesNo(lines[1], lines[2]);

                    alreadyShown = alreadyShown + "|" + unique;
                    PlayerPrefs.SetString(ALREADYSHOWN_KEY, alreadyShown);
                    PlayerPrefs.SetString(LASTSHOWN_PROMOUSAGE_KEY, System.DateTime.Now.Ticks.ToString());
                }
            }
        }
    }

    private IEnumerator DownloadFile(string file)
    {
        downloadingFile = new WWW(file);
        yield return downloadingFile;
    }

    // wait until the promo file is downloaded
    private IEnumerator WaitForDownload()
    {
        bool finished = false;

        while (!finished)
        {
            if (downloadingFile != null)
            {
                yield return new WaitForSeconds(1);
                if (downloadingFile.isDone)
                {
                    if (downloadingFile.error == null)
                    {
                        ProcessNewMessage(downloadingFile.text);
                    }
                    finished = true;
                    downloadingFile = null;
                }
            }
        }
    }

    public void ShowMessageBoxYesNo(string theTitle, string theMessage)
    {
        #if UNITY_ANDROID
        EtceteraAndroid.showAlert(theTitle, theMessage.Replace("\\n", "\n"), "Yes", "No");
        #endif
    }

    // ---------------------------------------------------------------------------------------------
    public void OpenPromoURL()
    {
        Application.OpenURL(openUrl);
    }


    // ---------------------------------------------------------------------------------------------
    // AskRate()
    // ---------------------------------------------------------------------------------------------
    public void AskRate()
    {
        #if UNITY_IPHONE
        EtceteraBinding.askForReview(0, 0, 0, "Enjoying the game?", "Please rate it!", GetUrlAskRate(), false);
        #endif
        
        #if UNITY_ANDROID
        EtceteraAndroid.askForReview(0, 0, 0, "Enjoying the game?", "Please rate it!", GetUrlAskRate(), false);
        #endif
    }

    // ---------------------------------------------------------------------------------------------
    // OpenFacebook()
    // ---------------------------------------------------------------------------------------------
    public void OpenFacebook()
    {
        Application.OpenURL(FACEBOOK_URL);
    }

    // ---------------------------------------------------------------------------------------------
    // OpenMoreGames()
    // ---------------------------------------------------------------------------------------------
    public void OpenMoreGames()
    {
        Application.OpenURL(GetUrlMoreGames());
    }

    // ---------------------------------------------------------------------------------------------
    // OpenRateReview()
    // ---------------------------------------------------------------------------------------------
    public void OpenRateReview()
    {
        Application.OpenURL(GetUrlRateReview());
    }

    // ---------------------------------------------------------------------------------------------
    // GetUrlAskRate()
    // ---------------------------------------------------------------------------------------------
    public string GetUrlAskRate()
    {
        string url = string.Empty;
        switch(BuildType)
        {
            case BUILD_TYPE.ANDROID: url = ASKRATE_URL_ANDROID; break;
            default: break;
        }
        return url;
    }

    // ---------------------------------------------------------------------------------------------
    // GetUrlRateReview()
    // ---------------------------------------------------------------------------------------------
    public string GetUrlRateReview()
    {
        string url = string.Empty;
        switch(BuildType)
        {
            case BUILD_TYPE.ANDROID: url = OUR_RATE_URL_ANDROID; break;
            default: break;
        }
        return url;
    }


    // ---------------------------------------------------------------------------------------------
    // GetUrlMoreGames()
    // ---------------------------------------------------------------------------------------------
    public string GetUrlMoreGames()
    {
        string url = string.Empty;
        switch (BuildType)
        {
            case BUILD_TYPE.ANDROID: url = MOREGAMES_URL_ANDROID; break;
            default: break;
        }
        return url;
    }

    // ---------------------------------------------------------------------------------------------
    // GetUrlPromoMessageBox()
    // ---------------------------------------------------------------------------------------------
    public string GetUrlPromoMessageBox()
    {
        string url = string.Empty;
        switch (BuildType)
        {
            case BUILD_TYPE.ANDROID: url = PROMO_URL_ANDROID; break;
            default: break;
        }
        return url;
    }
}
