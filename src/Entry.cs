/*
 * Holds scene-wide references as a singleton set in Awake, together with a GeneralPool, the popup
 * list and components that still need updates while inactive. Awake records the install time on
 * first run and measures how long the app was away since the last stored timestamp;
 * OnApplicationFocus measures again when focus comes back. Update calls InactiveUpdate on each
 * registered updatable that is currently inactive or disabled, so it keeps ticking while hidden.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Entry : MonoBehaviour
{
    /// <summary>
    /// Subclasses placed in updatableObjects get InactiveUpdate from Entry only on frames when they
    /// are not active and enabled.
    /// </summary>
    public abstract class InactiveUpdatable : MonoBehaviour
    {
        public abstract void InactiveUpdate();
    }

    [Space]
    [SerializeField]
    private List<GameObject> popups = new List<GameObject>();
    public PlayerDataObject playerDataObject;
    public PlayField playField;
    public GameController gameController;
    public LevelsSetting levelsSetting;
    public Transform puzzleCenterTransform;
    public CubeLettersGrid cubeLettersGrid;
    public PuzzleInitializer puzzleInitializer;
    public Camera orthogonalCamera;
    public PuzzleTracker puzzleTracker;
    public ColorSchemesSetting colorSchemesSetting;

    public List<InactiveUpdatable> updatableObjects = new List<InactiveUpdatable>();

    /// <summary>
    /// Other scripts read Instance in their own Awake, so this Awake has to run before theirs.
    /// </summary>
    public static Entry Instance { get; private set; }
    public GeneralPool GeneralPool { get; private set; }
    public LifeTimeMusic LifeTimeMusic { get => LifeTimeMusic.Instance; }
    public TimeSpan LastOfflineTimeSpan { get; private set; }

    private bool focusLost;

    public void Awake()
    {
        GeneralPool = new GeneralPool();
        Instance = this;

        TrySaveInstallTime();

        CalculateLastOfflineTime();
    }

    public void Update()
    {
        foreach (InactiveUpdatable mono in updatableObjects)
        {
            if (!mono.isActiveAndEnabled)
                mono.InactiveUpdate();
        }
    }

    private void TrySaveInstallTime()
    {
        // TrySetNowAsInstallTime returns true only when no install time is stored yet, so data is
        // saved just on that first run.
        if (playerDataObject.Data.TrySetNowAsInstallTime())
            playerDataObject.SaveData();
    }

    public bool IsAnyPopupShowing()
    {
        if (popups == null)
            return false;

        for (int i = 0; i < popups.Count; i++)
        {
            if (popups[i].activeSelf)
                return true;
        }
        return false;
    }

    public void OnApplicationFocus(bool focus)
    {
        // Only a focus regained after a loss counts; the one at launch keeps the span from Awake.
        if (focus && focusLost)
            CalculateLastOfflineTime();
        focusLost = !focus;
    }

    private void CalculateLastOfflineTime()
    {
        PlayerData playerData = playerDataObject.Data;
        TimeSpan offlineTimeSpan;
        DateTime now = DateTime.Now;
        // LastTimeSaved starts at -99 in PlayerData, so a player with no stored time gets a zero
        // span.
        if (playerData.LastTimeSaved > 0)
        {
            DateTime last = new DateTime(playerData.LastTimeSaved);
            offlineTimeSpan = now - last;
        }
        else
        {
            offlineTimeSpan = TimeSpan.FromSeconds(0);
        }

        // Only the in-memory value is updated here; nothing in this method saves it.
        playerData.LastTimeSaved = now.Ticks;

        LastOfflineTimeSpan = offlineTimeSpan;
    }
}
