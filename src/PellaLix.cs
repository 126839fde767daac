/*
 * Acts as the single persistent entry object that builds and exposes the service layer, the
 * leaderboard and the external config. Awake keeps the first instance, marks it to survive scene
 * loads and destroys the game object of any later copy. Initialization order matters: services
 * come first because the leaderboard and the config are both initialized from them, and the config
 * uses the PlayerIO service. The public string fields hold connection and index names read
 * elsewhere, such as the index names used by the leaderboard get request.
 */
using UnityEngine;
using Arena.Leaderboards;
using Arena.Services;
using Arena.Config;

public class PellaLix : MonoBehaviour {
    
    public string FacebookAppId             = "YOUR_FACEBOOK_APP_ID";
    public string GooglePlayGamesId = "client id";
    public string PlayerioGameID            = "YOUR_PLAYERIO_GAME_ID";
    public string PlayerioDefaultConnection = "Public";
    public string PlayerioDefaultUserId     = "default_user";
    public string PlayerioHashKey           = "YOUR_PLAYERIO_HASH_KEY";
    public string PlayerioIndexSortByScore  = "ScoreSorted";
    public string PlayerioIndexSortByDate   = "ScoreByDate";

    /// <summary>
    /// Both refresh values are 1; RefreshTime chooses between them by current reachability.
    /// </summary>
    public static int REFRESH_TIME_WIFI = 1;
    public static int REFRESH_TIME_MOBILE = 1;

    /// <summary>
    /// Carrier data returns the mobile value. LAN, and through the default case any other state
    /// including no reachability, returns the wifi value.
    /// </summary>
    public static int RefreshTime
    {
        get
        {
            NetworkReachability reachability = Application.internetReachability;
            switch (reachability)
            {
                default:
                case NetworkReachability.ReachableViaLocalAreaNetwork:
                    return REFRESH_TIME_WIFI;
                case NetworkReachability.ReachableViaCarrierDataNetwork:
                    return REFRESH_TIME_MOBILE;
            }
        }
    }

    /// <summary>
    /// Counts either carrier or LAN reachability as connected; it reflects the device's
    /// reachability state only.
    /// </summary>
    public static bool HasNetworkConnection()
    {
        return Application.internetReachability != NetworkReachability.NotReachable;
    }

    private static PellaLix instance;
    private Arena.Services.PellaLixServices services;
    private Leaderboard leaderboard;
    private ExternalConfig config;
    private void Awake()
    {
        // Make this instance a singleton
        if (instance == null)
        {
            instance = this;
            InitializeServices();
            InitializeLeaderboard();
            InitializeExternalConfig();
            DontDestroyOnLoad(gameObject);
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    public static PellaLix Instance
    {
        get
        {
            return instance;
        }
    }
    /// <summary>
    /// Always adds a new component instead of reusing one, unlike the leaderboard and config setup.
    /// </summary>
    public void InitializeServices()
    {
		services = gameObject.AddComponent<PellaLixServices>();
        services.Initialize();
    } 
    /// <summary>
    /// Reuses a Leaderboard already on the game object or adds one, then hands it the services, so
    /// services must be initialized before this.
    /// </summary>
    public void InitializeLeaderboard()
    {
        leaderboard = gameObject.GetComponent<Leaderboard>();
        if (leaderboard == null)
            leaderboard = gameObject.AddComponent<Leaderboard>();

        leaderboard.Initialize(services);
    }
    private void InitializeExternalConfig()
    {
        // The as-cast gives null if the PlayerIO entry is not a PlayerIOService.
        PlayerIOService ioService = services.GetService(Service.PlayerIO) as PlayerIOService;
        config = gameObject.GetComponent<ExternalConfig>();
        if (config == null)
        {
            config = gameObject.AddComponent<ExternalConfig>();
        }
        config.Initialize(ioService);
        config.LoadConfig(null);
    }
    public PellaLixServices Services
    {
        get 
        {
            return services;
        }
    }
    public Leaderboard Leaderboard
    {
        get
        {
            return leaderboard;
        }
    }
    public ExternalConfig ExternalConfig
    {
        get
        {
            return config;
        }
    }
}
