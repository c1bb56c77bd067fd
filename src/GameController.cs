/*
 * A persistent singleton that starts up the game. Awake keeps the object alive across scene loads,
 * initializes the language, event, pool and UI singletons, then creates the game state and scene
 * manager. Start loads assets and properties and opens the combat window. LoadBattleScene loads
 * the battle scene and hands it the state's two accessors.
 */
using UnityEngine;

/*
 * 游戏主控单例类
 */
public class GameController : MonoSingleton<GameController> {

    public GameState gameState;
    private GameSceneManager gameSceneManager;

    void Awake() {
        Debug.Log(Time.realtimeSinceStartup + " " + "TestGameController Awake");
        DontDestroyOnLoad(this.gameObject); // 为了防止挂载过后，不同的脚本找不到此单例，所以需要让它不能删除
        Singleton<GLanguageSingleton>.Instance.Init();
        Singleton<QEventSingleton>.Instance.Init();
        MonoSingleton<QPoolSingleton>.Instance.Init();
        MonoSingleton<QUISingleton>.Instance.Init();

        // This runs in Awake, so gameState and gameSceneManager exist before Start loads into them
        // or LoadBattleScene uses them.
        Init();
    }

    void Start() {
        gameState.LoadGameAssets();
        gameState.LoadGameProperties();

        MonoSingleton<QUISingleton>.Instance.OpenPanel<CombatUI>(ePanelType.Window);
    }

    // 在第一个界面按下开始游戏的时候被调用
    // 载入战斗场景
    public void LoadBattleScene() {
        // 将战斗场景加载到gameSceneManager里单独管理
        SceneBattleController sceneBattleController
                = gameSceneManager.LoadScene<SceneBattleController>(GameSceneManager.SCENE_PATH_TEST);

        // 初始化场景控制，向控制器传入游戏存档与资源访问
        sceneBattleController.Init(gameState.gameAssetsAccessor, gameState.gamePropertiesAccessor);
    }

    // 创建游戏状态与场景管理器
    private void Init() {
        gameState = new GameState();
        gameSceneManager = new GameSceneManager();
    }
}
