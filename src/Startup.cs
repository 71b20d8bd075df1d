using jalnemex.core.commerce;
using UnityEngine;

/// <summary>
/// The game's start: loads every table and the saved progress once it wakes and sets the quality
/// from the HD setting; then drives the two-step commands and the backup.
/// </summary>
public class Startup : MonoBehaviour
{
    public static Startup MB;
    public static bool Initialized;
    public static BillingController InAppPurchaseController;

    private void Awake()
    {
        MB = this;
        Initialized = false;

        // No start has loaded progress from this data folder yet: TutorialData.Load makes its folder.
        var freshInstall = !System.IO.Directory.Exists(DataManager.TutorialCacheFilePath);
        LoadProgress();

        jalnemex.BackupID.Init();
        InAppPurchaseController = new BillingController();

        Initialized = true;
        BackupData.Instance.Init(freshInstall);
    }

    /// <summary>
    /// Every table with the saved progress over it, and the quality level from the HD setting.
    /// </summary>
    public static void LoadProgress()
    {
        LevelData.Instance.LoadAllLevels();
        LevelData.Instance.Load();
        LevelSpecialData.Instance.LoadSpecials();
        LevelSpecialData.Instance.Load();
        TrickData.Instance.LoadTricks();
        TrickData.Instance.Load();
        _ = BikeData.Instance;
        TutorialData.Load();
        QualitySettingsManager.UpdateQualityLevel();
    }

    /// <summary>
    /// Runs the second step of a queued two-step command (Reset, HD, SaveGameSP) the frame after its
    /// loading popup was shown, and the backup.
    /// </summary>
    private void Update()
    {
        if (GameManager.CommandQueue.Count > 0)
            GameManager.ExecuteCommand(GameManager.CommandQueue.Peek());
        BackupData.Instance.Update();
    }
}
