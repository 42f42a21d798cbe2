using System.Collections;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using AppodealAds.Unity.Api;
using Firebase.Auth;

/// <summary>
/// The main menu. Its Start is also the start of the game: on the first menu load of a run it
/// loads or creates the user, applies the settings and the language and shows the Welcome panel.
/// The menu buttons open the panels through OpenPage.
/// </summary>
public class MainMenu : MonoBehaviour
{
    public static MainMenu instance;

    public LevelCharger levelCharger;

    public Text txt_money;
    public Text txt_dollar;

    public GameObject welcome;

    // Panels, each inside its window (the panel's parent)
    public GameObject shop;
    public GameObject help;
    public GameObject gift;
    public GameObject credits;
    public GameObject newGame;
    public GameObject graphicSettings;

    // Set once the start has run in this run of the game
    static bool started;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        if (!started)
        {
            started = true;
            StartCoroutine(StartGame());
            return;
        }

        Global.numActivePage = Consts.ActivePage.MainMenu;
        SetCurrency();

        // Choose.ToShop asks for the shop
        if (Global.needOpenShop)
            ShowPage(Consts.ActivePage.Shop);
    }

    IEnumerator StartGame()
    {
        Appodeal.initialize(Consts.APP_KEY, Appodeal.INTERSTITIAL | Appodeal.REWARDED_VIDEO);

        if (PlayerPrefs.HasKey("LocalUser"))
        {
            Global.RememberUser(JsonUtility.FromJson<UserApp>(PlayerPrefs.GetString("LocalUser")));
            Global.newPlayer = false;
            Global.firstRun = false;
        }
        else
        {
            Task<FirebaseUser> task = FirebaseAuth.DefaultInstance.SignInAnonymouslyAsync();
            while (!task.IsCompleted)
                yield return null;

            if (task.IsFaulted || task.IsCanceled)
            {
                Global.MyErrorLog("SignInAnonymouslyAsync: " + task.Exception);
                yield break;
            }

            string id = task.Result.UserId;
            UserApp user = Global.CreateNewUser("Player_" + id.Substring(0, Mathf.Min(6, id.Length)), id);
            Global.RememberUser(user);
            Global.SaveUserData();

            Global.newPlayer = true;
            Global.firstRun = true;
        }

        yield return StartCoroutine(Global.SetUserSettings());

        SetCurrency();
        ShowWelcome(true);
    }

    void Update()
    {
        // Escape for the pages whose panels do not handle it themselves
        if (Input.GetKey(KeyCode.Escape) && Time.time - Global.TimePressActivePage > Consts.timePressBtnBack)
        {
            switch (Global.numActivePage)
            {
                case Consts.ActivePage.NewGame_OptionLevel:
                case Consts.ActivePage.Settings_Graphics:
                case Consts.ActivePage.Credits:
                    Global.TimePressActivePage = Time.time;
                    Back();
                    break;
            }
        }
    }

    public void SetCurrency()
    {
        txt_money.text = "" + Global.money.GetValue();
        txt_dollar.text = "" + Global.dollar.GetValue();
    }

    public void ShowWelcome(bool b)
    {
        welcome.SetActive(b);
        Global.numActivePage = b ? Consts.ActivePage.Welcome : Consts.ActivePage.MainMenu;
    }

    /// <summary>
    /// Menu button: opens the panel of a Consts.ActivePage value (Shop, Help, Gift, Credits,
    /// NewGame_OptionLevel or Settings_Graphics).
    /// </summary>
    public void OpenPage(int page)
    {
        if (AudioMaster.instance)
            AudioMaster.instance.PlaySoundClick();

        ShowPage((Consts.ActivePage)page);
    }

    /// <summary>
    /// Closes the panel of the current page and its window.
    /// </summary>
    public void Back()
    {
        GameObject panel = GetPanel(Global.numActivePage);
        if (panel == null)
            return;

        if (AudioMaster.instance)
            AudioMaster.instance.PlaySoundClick();

        panel.SetActive(false);
        panel.transform.parent.gameObject.SetActive(false);
        Global.numActivePage = Consts.ActivePage.MainMenu;
    }

    void ShowPage(Consts.ActivePage page)
    {
        GameObject panel = GetPanel(page);
        if (panel == null)
            return;

        Global.numActivePage = page;
        // The panel and every hidden object above it
        for (Transform t = panel.transform; t != null; t = t.parent)
            t.gameObject.SetActive(true);
    }

    GameObject GetPanel(Consts.ActivePage page)
    {
        switch (page)
        {
            case Consts.ActivePage.Shop: return shop;
            case Consts.ActivePage.Help: return help;
            case Consts.ActivePage.Gift: return gift;
            case Consts.ActivePage.Credits: return credits;
            case Consts.ActivePage.NewGame_OptionLevel: return newGame;
            case Consts.ActivePage.Settings_Graphics: return graphicSettings;
            default: return null;
        }
    }
}
