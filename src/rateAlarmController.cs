/*
 * Decides when to show a rate prompt and spawns it. Start records the first launch day and the try
 * budget in PlayerPrefs and works out the days since then; ShowIfCan checks those values against
 * _minDays and the don't-show flag, instantiates windowPrefab under the given parent and spends
 * one try. The window reaches this object through the static instance set in Start, so Start must
 * run before any window uses it.
 */
using UnityEngine;

public class rateAlarmController : MonoBehaviour
{
    
    [SerializeField]
    private string AndroidGameLink;
    [SerializeField]
    private string IOSGameLink;
    [SerializeField]
    public string headerTextWindow;
    [SerializeField]
    public string notShowTextWindow;
    [SerializeField]
    private int everyDay;
    [SerializeField]
    private int countInTheGame;
    [SerializeField]
    private int countTry=2;
    [SerializeField]
    private int _frequencyShown=7;
    

    private int _minDays;
    
    

    [SerializeField]
    private GameObject windowPrefab;


    public delegate bool condition();
    public System.Action onRate;
    public System.Action onDestroyWindow;
    public System.Action<bool> onClickNotShowAgain;
    //Название ключевого слова для даты
    private const string name_Date_key = "Datekey";

    //Название ключевого слова для количества дней
    private const string name_Count_Day = "CountDay";

    //Кнопка больше не отображать
    private const string name_Dont_Show = "dontShowAgain";

    //Количество попыток
    private const string name_count_Try = "countTry";

    //Последняя версия игры
    private const string name_lastVersion = "LastVersion";

    //Открытие игры
    private const string name_countInTheGame = "countInTheGame";

    private bool notShowAgain;

    private static rateAlarmController _instance;

    public static rateAlarmController instance()
    {
        return _instance;
    }

    

    public void setNotShowAgain(){
        this.notShowAgain=true;
        // ShowIfCan only checks that this key exists, so any stored value blocks further prompts.
        PlayerPrefs.SetInt(name_Dont_Show, 1);
    }   

    public void RateGame()
    {
        Application.OpenURL(this.AndroidGameLink);
    }

    

    void Start(){
        _instance = this;
        if(!PlayerPrefs.HasKey("firstStartDay")){
            // Ticks divided by TicksPerDay is a whole-day count since 1 January of year 1, small
            // enough for an int.
            int  currentDay = System.Convert.ToInt32(System.DateTime.Now.Ticks/System.TimeSpan.TicksPerDay);
            PlayerPrefs.SetInt("firstStartDay", currentDay);   
            PlayerPrefs.SetInt(name_count_Try, countTry);           
        }
        // Example: a first launch on day N and a later launch on day N+3 store daysFromStart 3.
        int nowDays = System.Convert.ToInt32(System.DateTime.Now.Ticks/System.TimeSpan.TicksPerDay - PlayerPrefs.GetInt("firstStartDay"));
        PlayerPrefs.SetInt("daysFromStart", nowDays);
        // Until a window has been shown, one day must pass. ShowIfCan raises this to _frequencyShown.
        _minDays=PlayerPrefs.GetInt("minDays", 1);
    }

   private void dropValues()
   {
       PlayerPrefs.SetInt(name_Count_Day, 1);
       PlayerPrefs.SetString(name_Date_key, System.DateTime.Now.ToShortDateString());
       PlayerPrefs.SetInt(name_countInTheGame, 0);
    }

    public void ShowRateAlarm(Transform parent)
    {         

        if (windowPrefab != null && parent != null)
        {
            GameObject window = Instantiate(windowPrefab);
            window.transform.SetParent(parent, false);
            dropValues();
        }
    }

    public bool ShowIfCan(Transform parent, condition proc = null)
    {
        if (PlayerPrefs.GetInt("daysFromStart", 0) >= this._minDays && !PlayerPrefs.HasKey(name_Dont_Show)&&PlayerPrefs.GetInt(name_count_Try, 0) > 0)
        {   
            this.ShowRateAlarm(parent);
            // After a show, daysFromStart, still counted from the first launch, must reach
            // _frequencyShown; with defaults the first prompt can come after day 1 and the second
            // from day 7, then none once both tries are spent.
            PlayerPrefs.SetInt("minDays", _frequencyShown);
            PlayerPrefs.SetInt(name_count_Try, PlayerPrefs.GetInt(name_count_Try)-1);
            return true;
       }        
        return false;
    }
}
