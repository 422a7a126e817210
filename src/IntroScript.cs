/*
 * Coordinates the intro scene. Awake turns off multi-touch, applies the stored sound and music
 * settings, starts the intro music and loads the overlay scene additively. Start subscribes to the
 * back button, the loader if there is one, and the child intro elements. LateUpdate polls for the
 * overlay, and once it is found the raccoon and pig start, unless a loader animation is still
 * running. Dispatched messages carry the sequence on: OnStartClean starts the cloth, and
 * OnWindowCleaned makes both animals happy, plays the particles and shows the button and logo.
 */
using UnityEngine;

public class IntroScript : DispatchingMonoBehaviour
{
    private IntroPlayButton playButton;
    private MainScreenOverlay overlay;
    private IntroLogo logo;
    private ParticleSystem[] leafParticles;
    private IntroRaccoon raccoon;
    private IntroPig pig;
    private IntroWindowCloth windowCloth;

    private bool isInitialized;

    private bool isWaitingForLoader;

    private void Awake()
    {
        // With multi-touch off, Unity reports only one touch at a time.
        Input.multiTouchEnabled = false;

        CrossPromotionScript2.gameId = 22;
        MainScreenOverlay.connector = new HouseOverlayConnector();

        ApplySoundSettings();
        // The overlay loads asynchronously, so it cannot be found yet. LateUpdate keeps looking
        // for it until it appears.
        LoadMainScreenOverlay();
    }

    private void Start()
    {
        FindAndListenToAndroidBackButton();
        FindAndListenToLoader();
        FindAndListenToIntroElements();
    }

    private void FindAndListenToAndroidBackButton()
    {
        AndroidBackButton backButton = UnityObjectHelper.FindObjectByType<AndroidBackButton>();
        if (backButton != null)
        {
            backButton.AddEventListener(gameObject);
        }
    }

    private void FindAndListenToLoader()
    {
        HouseLoader loader = UnityObjectHelper.FindObjectByType<HouseLoader>();
        if (loader != null)
        {
            loader.AddEventListener(gameObject);
            // Holds back StartIntroAnimation until OnLoadAnimationComplete clears this flag.
            isWaitingForLoader = true;
        }
    }

    private void FindAndListenToIntroElements()
    {
        playButton = GetComponentInChildren<IntroPlayButton>();
        playButton.AddEventListener(gameObject);

        logo = GetComponentInChildren<IntroLogo>();
        logo.AddEventListener(gameObject);

        raccoon = GetComponentInChildren<IntroRaccoon>();
        raccoon.AddEventListener(gameObject);

        pig = GetComponentInChildren<IntroPig>();
        pig.AddEventListener(gameObject);

        windowCloth = GetComponentInChildren<IntroWindowCloth>();
        windowCloth.AddEventListener(gameObject);

        // Collects every ParticleSystem under this object, and PlayLeafParticles plays each one of
        // them.
        leafParticles = GetComponentsInChildren<ParticleSystem>();
    }

    private void ApplySoundSettings()
    {
        bool isSoundEnabled = PersistentData.GetData().soundEnabled;
        bool isMusicEnabled = PersistentData.GetData().musicEnabled;

        AudioVolumeControl.SetSoundVolume(isSoundEnabled ? 1 : 0);
        AudioVolumeControl.SetMusicVolume(isMusicEnabled ? 1 : 0);

        // Sets HouseMusicSuplier as the source of clip names before the intro music is requested.
        MusicManager.SetClipNameSupplier(new MusicClipNameSupplier(HouseMusicSuplier.SupplyMusicClipForScene));
        MusicManager.StartMusicFor("intro");
    }

    private void LateUpdate()
    {
        // Runs until the overlay is found, then never again, because isInitialized stays true.
        if (!isInitialized)
        {
            TryToInitializeAndStart();
        }
    }

    public void OnAndroidButtonPressed(AndroidBackButton androidBackButton)
    {
        // Both closes are attempted even if the first one succeeds, so a single press can close
        // both the promotion scene and the parent lock.
        bool hasClosedPromotionScene = TryToClosePromotionScene();
        bool hasClosedParentLock = TryToCloseParentLock();

        // Quits only when neither window was open.
        if (!hasClosedPromotionScene && !hasClosedParentLock)
        {
            Application.Quit();
        }
    }

    private bool TryToClosePromotionScene()
    {
        bool wasPromotionSceneClosed = false;

        PromotionScene promotionScene = UnityObjectHelper.FindObjectByType<PromotionScene>();
        if (promotionScene != null && promotionScene.IsOnScreen())
        {
            promotionScene.SlideOut();
            wasPromotionSceneClosed = true;
        }

        return wasPromotionSceneClosed;
    }

    private bool TryToCloseParentLock()
    {
        bool wasParentLockClosed = false;

        ParentLock parentLock = UnityObjectHelper.FindObjectByType<ParentLock>();
        if (parentLock != null && parentLock.IsOnScreen())
        {
            parentLock.HideWindow();
            wasParentLockClosed = true;
        }

        return wasParentLockClosed;
    }

    private void TryToInitializeAndStart()
    {
        overlay = UnityObjectHelper.FindObjectByType<MainScreenOverlay>();
        if (overlay != null)
        {
            // Adds the overlay as a listener for this object's dispatched messages, such as
            // OnIntroAnimated.
            AddEventListener(overlay.gameObject);
            StartIntroAnimation();
            isInitialized = true;
        }
    }

    public void OnLoadAnimationComplete(HouseLoader houseLoader)
    {
        // The flag is cleared first so that the StartIntroAnimation call below is not blocked by
        // its own guard.
        isWaitingForLoader = false;
        // Before the overlay is found, TryToInitializeAndStart starts the animation later.
        if (isInitialized)
        {
            StartIntroAnimation();
        }
    }

    private void StartIntroAnimation()
    {
        // Without a loader this runs once the overlay is found; with one it runs when the load
        // animation ends and the overlay is found.
        if (!isWaitingForLoader)
        {
            raccoon.MoveIn();
            pig.StartMoveIn();
        }
    }

    public void OnPlayButtonTouched(IntroPlayButton playButton)
    {
        HouseLoader.LoadMain();
    }

    private void LoadMainScreenOverlay()
    {
        Application.LoadLevelAdditiveAsync("mainscreenoverlay");
    }

    public void OnStartClean()
    {
        windowCloth.StartClean();
    }

    public void OnWindowCleaned()
    {
        raccoon.Happy();
        pig.Happy();
        PlayLeafParticles();

        playButton.Show();

        logo.StartMoveIn();


        // On the ToysRUs platform OnIntroAnimated is never dispatched, so listeners such as the
        // overlay do not receive it.
        if (!IsToysRUsPlatform())
        {
            DispatchMessage("OnIntroAnimated", this);
        }
    }

    private void PlayLeafParticles()
    {
        for (int i = 0; i < leafParticles.Length; i++)
        {
            leafParticles[i].Play();
        }
    }

    private bool IsToysRUsPlatform()
    {
        return PlatformChecker.GetPlatform() == DeploymentPlatform.ToysRUs;
    }
}
