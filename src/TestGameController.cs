/*
 * A singleton controller that survives scene loads. Awake initialises the UI, language, event,
 * pool and audio singletons, then creates GameState and GameSceneManager, then initialises the SDK
 * manager. Start logs in with the device id, loads assets and properties, runs game setup, opens
 * the main window and hides the quit dialog. LoadBattleScene hands the loaded accessors to the
 * battle scene controller. On Android, Update shows the quit dialog on Escape or Home.
 */
using UnityEngine;


public class TestGameController : MonoSingleton<TestGameController>
{
    public SceneBattleController sceneBattleController{get; private set;}

    [SerializeField]
    Transform QuitUI;

    GameState gameState;

    GameSceneManager gameSceneManager;



    private void Init()
    {
        gameState = new GameState();
        gameSceneManager = new GameSceneManager();
    }

	void Awake () 
	{
        Debug.Log(Time.realtimeSinceStartup + " TestGameController Awake");
        DontDestroyOnLoad(this.gameObject);

        Input.multiTouchEnabled = false;

        MonoSingleton<QUISingleton>.Instance.Init();

        Singleton<GLanguageSingleton>.Instance.Init();

        Singleton<QEventSingleton>.Instance.Init();

        MonoSingleton<QPoolSingleton>.Instance.Init();

        MonoSingleton<QAudioSingleton>.Instance.Init();

        // Must run in Awake, because Start and LoadBattleScene read gameState and
        // gameSceneManager.
        Init();


        MonoSingleton<SDKmanager>.Instance.Init();

    }


    void Start()
    {
        MonoSingleton<SDKmanager>.Instance.talkingDate.Login(DeviceID.Get());
        // Assets and properties are loaded before QGameSetupSingleton is initialised and the main
        // panel is opened.
        gameState.LoadGameAssets();
        gameState.LoadGameProperties();

        Singleton<QGameSetupSingleton>.Instance.Init();

        MonoSingleton<QUISingleton>.Instance.OpenPanel<MainUI>(ePanelType.Window);

        QuitUI.gameObject.SetActive(false);

    }

    public GameState GetGameState
    {
        get { return gameState; }
    }

    public void LoadBattleScene()
    {
        sceneBattleController = gameSceneManager.LoadScene<SceneBattleController>(GameSceneManager.SCENE_PATH_MAIN);
        // Uses accessors filled in Start, so this belongs after Start has run.
        sceneBattleController.Init(gameState.gameAssetsAccessor, gameState.gamePropertiesAccessor);
    }

    void Update()
    {
        if (Application.platform == RuntimePlatform.Android)
        {

            if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Home))
            {
                // Making the dialog the last sibling draws it above the other children of the same
                // parent.
                QuitUI.SetSiblingIndex(QuitUI.parent.childCount - 1);
                QuitUI.gameObject.SetActive(true);
            }

        }

    }



    public void OnClickQuitButton()
    {
        Application.Quit();
    }

    /// <summary>
    /// Hides the dialog and leaves the game running.
    /// </summary>
    public void OnClickNoButton()
    {

        QuitUI.gameObject.SetActive(false);
    }

}
