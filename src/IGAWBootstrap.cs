/*
 * Sends game events from Android builds to an analytics plugin. Awake initializes the plugin and
 * keeps the first instance in the static IGWManager across scene loads. Pause, resume and quit
 * callbacks start and end sessions. The public methods turn chapter numbers, item numbers and
 * stone purchases into fixed event names. They pass these names to firstTimeExperience or
 * retention, and an input with no matching name sends nothing.
 */
using UnityEngine;
using System.Collections;
using IgaworksUnityAOS;

public class IGAWBootstrap : MonoBehaviour {
    /// <summary>
    /// Set by the first instance to run Awake; each later instance compares itself against it.
    /// </summary>
    public static IGAWBootstrap IGWManager = null;

    void Awake()
    {
        // Runs before the duplicate check, so each instance that wakes initializes the plugin,
        // including a copy that is then destroyed.
        IgaworksUnityPluginAOS.InitPlugin();

        // Class variable Don't Destroy Object Setting
        if (IGWManager == null)
        {
            IGWManager = this;
        }
        else if (IGWManager != this)
        {
            // Destroy takes effect at the end of the frame, so the following DontDestroyOnLoad
            // line still runs for this copy.
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
    }
    // Use this for initialization
    void Start () {
        Debug.Log("Current Unity version is UNITY_5_3_OR_NEWER");
    }

    /// <summary>
    /// 자동으로 세션 시작 / 세션 종료를 체크합니다.
    /// Android 라이프 싸이클에 의해 체크됩니다.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        // True means the app is going to the background and the session ends; false means it has
        // resumed and a new session starts.
        if(pauseStatus)
        {
            IgaworksUnityPluginAOS.Common.endSession();
        }
        else
        {
            IgaworksUnityPluginAOS.Common.startSession();
        }
    }

    void OnApplicationQuit()
    {
        // Quitting also ends the session, the same call as the pause branch.
        IgaworksUnityPluginAOS.Common.endSession();
    }
    /// <summary>
    /// Only 1 to 5 send an event, one first-time event per sub-stage of chapter 1; for example, 3
    /// sends the 1-3 name. Any other value sends nothing.
    /// </summary>
    public void AdbrixFirstChapterClear(int n)
    {
        switch (n)
        {
            case 1:
                IgaworksUnityPluginAOS.Adbrix.firstTimeExperience("Chapter_01_1-1_clear");
                break;
            case 2:
                IgaworksUnityPluginAOS.Adbrix.firstTimeExperience("Chapter_01_1-2_clear");
                break;
            case 3:
                IgaworksUnityPluginAOS.Adbrix.firstTimeExperience("Chapter_01_1-3_clear");
                break;
            case 4:
                IgaworksUnityPluginAOS.Adbrix.firstTimeExperience("Chapter_01_1-4_clear");
                break;
            case 5:
                IgaworksUnityPluginAOS.Adbrix.firstTimeExperience("Chapter_01_1-5_clear");
                break;
        }
    }

    public void AdbrixChapterClear(int n)
    {
        string cName = string.Empty;
        // Pads single-digit numbers to two digits: 7 gives "Chapter_07_clear" and 12 gives
        // "Chapter_12_clear". Any negative n also takes this branch, so -1 gives
        // "Chapter_0-1_clear".
        if (n < 10)
        {
            cName = "Chapter_0" + n.ToString() + "_clear";
        }
        else
        {
            cName = "Chapter_" + n.ToString() + "_clear";
        }
        // Chapter clears go through retention, unlike the chapter 1 sub-stages, which use
        // firstTimeExperience.
        IgaworksUnityPluginAOS.Adbrix.retention(cName);
    }

    /// <summary>
    /// Only 3 and 5 through 15 have event names; 1, 2, 4 and any other number send nothing.
    /// </summary>
    public void AdbrixPurchaseWingman(int n)
    {
        switch (n)
        {
            case 3:
                IgaworksUnityPluginAOS.Adbrix.retention("purchase_3_Vgun");
                break;
            case 5:
                IgaworksUnityPluginAOS.Adbrix.retention("purchase_5_WAVE_GUN");
                break;
            case 6:
                IgaworksUnityPluginAOS.Adbrix.retention("purchase_6_Bubble");
                break;
            case 7:
                IgaworksUnityPluginAOS.Adbrix.retention("purchase_7_MACHINE_GUN");
                break;
            case 8:
                IgaworksUnityPluginAOS.Adbrix.retention("purchase_8_BLADE");
                break;
            case 9:
                IgaworksUnityPluginAOS.Adbrix.retention("purchase_9_SPACE_BOMB");
                break;
            case 10:
                IgaworksUnityPluginAOS.Adbrix.retention("purchase_10_LASER");
                break;
            case 11:
                IgaworksUnityPluginAOS.Adbrix.retention("purchase_11_QUANTUM_CANNON");
                break;
            case 12:
                IgaworksUnityPluginAOS.Adbrix.retention("purchase_12_FIREBALL");
                break;
            case 13:
                IgaworksUnityPluginAOS.Adbrix.retention("purchase_13_PINBALL");
                break;
            case 14:
                IgaworksUnityPluginAOS.Adbrix.retention("purchase_14_SONIC_CANNON");
                break;
            case 15:
                IgaworksUnityPluginAOS.Adbrix.retention("purchase_15_RAINBOW");
                break;
        }
    }

    /// <summary>
    /// Only 13, 14 and 15 are mapped, and they give different names from the same numbers in
    /// AdbrixPurchaseWingman, so the numbering is per item kind.
    /// </summary>
    public void AdbrixPurchaseFighter(int n)
    {
        switch (n)
        {
            case 13:
                IgaworksUnityPluginAOS.Adbrix.retention("purchase_13_SPACE_MINE");
                break;
            case 14:
                IgaworksUnityPluginAOS.Adbrix.retention("purchase_14_BLACKHOLE");
                break;
            case 15:
                IgaworksUnityPluginAOS.Adbrix.retention("purchase_15_EMP");
                break;
        }
    }

    public void AdbrixPurchaseStone(string type, int n)
    {
        string cName = string.Empty;
        // Type must equal "wStone" or "fStone" exactly, with case; any other string sends nothing.
        // The count is appended without padding: ("fStone", 20) gives "purchase_FighterStone_20".
        if (type == "wStone")
        {
            cName = "purchase_WingmanStone_" + n.ToString();
            IgaworksUnityPluginAOS.Adbrix.retention(cName);
        }
        else if (type == "fStone")
        {
            cName = "purchase_FighterStone_" + n.ToString();
            IgaworksUnityPluginAOS.Adbrix.retention(cName);
        }
    }



    /// <summary>
    /// Sends the four sample events one second apart. Nothing in the game starts this coroutine.
    /// </summary>
    IEnumerator TestSession()
    {
        // WaitForSeconds uses scaled time, so with Time.timeScale at 0 the sequence stops at this
        // wait.
        yield return new WaitForSeconds(1.0f);
        UserInfo();
        yield return new WaitForSeconds(1.0f);
        NewUserSession();
        yield return new WaitForSeconds(1.0f);
        InAppPurchasing();
        yield return new WaitForSeconds(1.0f);
        InAppActivity();
    }
    
    public void UserInfo()
    {
        // Fixed sample values: age 30 and male.
        IgaworksUnityPluginAOS.Adbrix.setAge(30);
        IgaworksUnityPluginAOS.Adbrix.setGender(IgaworksUnityPluginAOS.Gender.MALE);
    }
    
    public void NewUserSession()
    {
        IgaworksUnityPluginAOS.Adbrix.firstTimeExperience("NewUser");
    }

    /// <summary>
    /// 구매 테스트 파라메터 내용
    /// 1. 결제 요청 ID
    /// 2. 제품 ID
    /// 3. 제품 네임
    /// 4. 기본 통화에 대한 가격
    /// 5. 총 수량
    /// 6. abx9k를 사용하여 유저가 결제를 진행했던 화폐 단위
    /// 7. 별도 카테고리로 분류할 카테고리 값(Nullable)
    /// </summary>
    public void InAppPurchasing()
    {
        // Arguments follow the order listed above: price 999 in KRW, quantity 1, and a category
        // path with dot-separated levels.
        IgaworksUnityPluginAOS.Adbrix.purchase("orderID", "productID", "productName", 999,
            1, IgaworksUnityPluginAOS.Adbrix.Currency.KR_KRW, "cat1.cat2.cat3.cat4.cat5");
    }
    /// <summary>
    /// 유저 행동 타입에 대한 구분자 이름, 같은 액티비티 이름을 리텐션으로 등록하면 PV로 설정되며, 카운팅에 보정을 받는다.
    /// </summary>
    public void InAppActivity()
    {
        IgaworksUnityPluginAOS.Adbrix.retention("retentionUserActivity");
    }
}
