/*
 * Drives a soldier upgrade panel for four unit types. Awake collects the scene's PlayerEconmy
 * components, and ReOrder puts the one for each unit type in slots 0 to 3, so a soldier ID also
 * indexes Econmy. Enabling the panel freezes Time.timeScale and shows soldier 0. ShowStats(ID)
 * reads that unit's level from GameManager, stores the ID for UpgradeSoldier, and refreshes icons,
 * tier counters and stat texts. UpgradeSoldier spends Soul on the selected unit, raises its level,
 * redraws and saves. Close refreshes SpawnPlayer and restores the cached time scale.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Sirenix.OdinInspector;


public class Upgrade : MonoBehaviour
{
    /// <summary>
    /// Pair of team colors used to tint the bonus and penalty damage icons for one soldier.
    /// </summary>
    [System.Serializable]
    public struct SpecialAttackType
    {
        public PlayerEnemy.TeamColor BonusDamage;
        public PlayerEnemy.TeamColor NegativeDamage;
    }

    /// <summary>
    /// Indexed by soldier ID in ChageIconColor, so it needs an entry for each ID 0 to 3.
    /// </summary>
    public SpecialAttackType[] Teams;

    /// <summary>
    /// After Awake, slots 0 to 3 hold the entries for UnitA to UnitD; this class never reads
    /// entries past slot 3.
    /// </summary>
    [ReadOnly]
    public PlayerEconmy[] Econmy;
    /// <summary>
    /// Five tier buttons: SetUpgradeNumber indexes 0 to 4 directly, and UpdateIcons gives each
    /// button one sprite.
    /// </summary>
    public Button[] Attacks;

    /// <summary>
    /// Time scale in force when the panel was enabled; Close puts it back, and
    /// CHanageCacheTimeScale can replace it while the panel is open.
    /// </summary>
    private float cacheTimeScale;

    /// <summary>
    /// Tier boundaries in levels, four levels per tier: level L is in tier A while under 4, tier B
    /// while under 8, and so on up to tier E under 20.
    /// </summary>
    [ReadOnly]
    public int[] UpgradeValues = new int[] { 4, 8, 12, 16, 20 };


    public Text UpgradeNumberA;
    public Text UpgradeNumberB;
    public Text UpgradeNumberC;
    public Text UpgradeNumberD;
    public Text UpgradeNumberE;
    public AudioSource LockSound;

    [Space(20)]
    public Text Damage_Text;
    public Text Health_Text;
    public Text Bonus_Text;
    public Text Negative_Text;
    public Image BonusDamageIcon;
    public Image NegativeDamageIcon;

    /// <summary>
    /// Soldier last shown by ShowStats(int); UpgradeSoldier charges and upgrades this same unit.
    /// </summary>
    private int SoldierTypeID;

    [Space(20)]
    public Transform Highlighter;
    public Transform[] SoldierButtons;
    public Transform HighlighterAttacks;
    
    /// <summary>
    /// One sprite set per soldier ID; each set needs at least as many sprites as Attacks has
    /// buttons.
    /// </summary>
    public Icons[] Icon;
    
    public Text UpgradeCost;
    public Button UpgradeButton;

    public GameObject Store;

    /// <summary>
    /// Sets the global scale directly without touching cacheTimeScale, so Close still restores the
    /// value saved on enable.
    /// </summary>
    public void SetTimeScale(float value)
    {
        Time.timeScale = value;
    }

    [System.Serializable]
    public struct Icons
    {
        public Sprite[] _Icon;
    }

    private void Awake()
    {
        // FindObjectsOfType returns only active objects, so the PlayerEconmy components must be
        // active when this panel wakes.
        Econmy = FindObjectsOfType<PlayerEconmy>();
        ReOrder();
    }

    void ReOrder()
    {
        // Slots 0..3 of Econmy are overwritten in place after the scan; this needs at least four
        // entries.
        // Each slot starts as entry 0, so a unit type with no matching PlayerEconmy ends up
        // showing entry 0's data.
        PlayerEconmy Unt = Econmy[0];
        PlayerEconmy Untb = Econmy[0];
        PlayerEconmy Untc = Econmy[0];
        PlayerEconmy Untd = Econmy[0];

        for (int a = 0; a < 4; a++)
        {
            // Each unit type keeps the last match found, so with two entries of the same type the
            // higher index wins.
            for (int b = 0; b < Econmy.Length; b++)
            {
                if (Econmy[b].UnitType == PlayerEconmy.Unit.UnitA)
                {
                    Unt = Econmy[b]; // 0
                }
                if (Econmy[b].UnitType == PlayerEconmy.Unit.UnitB)
                {
                    Untb = Econmy[b]; // 1
                }
                if (Econmy[b].UnitType == PlayerEconmy.Unit.UnitC)
                {
                    Untc = Econmy[b]; // 2
                }
                if (Econmy[b].UnitType == PlayerEconmy.Unit.UnitD)
                {
                    Untd = Econmy[b]; // 3
                }

                
            }

        }
        // The writes come only after the scan, so the picks are taken from the original order. An
        // entry that sat in slots 0 to 3 but was not picked is no longer in those slots.
        Econmy[0] = Unt;
        Econmy[1] = Untb;
        Econmy[2] = Untc;
        Econmy[3] = Untd;
    }

    private void OnEnable()
    {
        // Each opening starts on soldier 0 with its button highlighted, whatever was selected
        // before.
        ShowStats(0);
        ChangeHighlighterPosition(SoldierButtons[0]);

        // The scale is cached before it is zeroed. In the other order the cache would hold 0, and
        // Close would leave play frozen.
        cacheTimeScale = Time.timeScale;

        Time.timeScale = 0;
    }

    private void OnDisable()
    {
        foreach (Transform tr in SoldierButtons)
        {
            // These run on unscaled time, so they advance even with timeScale at 0.
            tr.DOScale(new Vector3(0.8f, 0.8f, 0.8f), 0.25f).SetUpdate(true);
        }
    }

    /// <summary>
    /// For unit level L, Stats is Updates[L+1] and OldStats is Updates[L], so the texts show the
    /// current value plus what the next purchase adds. Once L+1 reaches 20, the unit counts as
    /// full. Example: UnitA at 5 compares Updates[5] with Updates[6]; at 19 it is full. Below the
    /// cap, Updates needs 20 entries.
    /// </summary>
    public void ShowStats(int ID)
    {
        bool Full = false;

        PlayerEconmy.Update Stats = new PlayerEconmy.Update();
        PlayerEconmy.Update OldStats = new PlayerEconmy.Update();

        // Stored before the switch so a later UpgradeSoldier charges the unit shown here.
        SoldierTypeID = ID;

        switch (ID)
        {
            case 0:
                if (GameManager.Instance.UnitA + 1 < 20)
                {
                    Full = false;
                    Stats = Econmy[ID].Updates[GameManager.Instance.UnitA + 1];
                    OldStats = Econmy[ID].Updates[GameManager.Instance.UnitA];
                }
                else
                {
                    Full = true;
                }
                
                ChageIconColor(ID);
                UpdateIcons(ID);
                SetUpgradeNumber(GameManager.Instance.UnitA, Full);
                break;

            case 1:
                if (GameManager.Instance.UnitB + 1 < 20)
                {
                    Full = false;
                    Stats = Econmy[ID].Updates[GameManager.Instance.UnitB + 1];
                    OldStats = Econmy[ID].Updates[GameManager.Instance.UnitB];
                }
                else
                {
                    Full = true;
                }

                ChageIconColor(ID);
                UpdateIcons(ID);
                SetUpgradeNumber(GameManager.Instance.UnitB, Full);
                break;

            case 2:
                if (GameManager.Instance.UnitC + 1 < 20)
                {
                    Full = false;
                    Stats = Econmy[ID].Updates[GameManager.Instance.UnitC + 1];
                    OldStats = Econmy[ID].Updates[GameManager.Instance.UnitC];
                }
                else
                {
                    Full = true;
                }

                ChageIconColor(ID);
                UpdateIcons(ID);
                SetUpgradeNumber(GameManager.Instance.UnitC, Full);
                break;

            case 3:
                if (GameManager.Instance.UnitD + 1 < 20)
                {
                    Full = false;
                    Stats = Econmy[ID].Updates[GameManager.Instance.UnitD + 1];
                    OldStats = Econmy[ID].Updates[GameManager.Instance.UnitD];
                }
                else
                {
                    Full = true;
                }

                ChageIconColor(ID);
                UpdateIcons(ID);
                SetUpgradeNumber(GameManager.Instance.UnitD, Full);
                break;
        }

        ShowStats(Stats, Full, OldStats);
    }

    void ChageIconColor(int ID)
    {
        // Teams must hold an entry at this ID, or the lookup throws.
        SpecialAttackType TeamType = Teams[ID];

        UpdateColor(TeamType.BonusDamage, BonusDamageIcon);
        UpdateColor(TeamType.NegativeDamage, NegativeDamageIcon);

    }

    /// <summary>
    /// Purple has no built-in Color constant, so it is built from bytes. Any TeamColor outside
    /// these five cases leaves the icon's previous color.
    /// </summary>
    void UpdateColor(PlayerEnemy.TeamColor TeamType, Image Icon)
    {
        switch (TeamType)
        {
            case PlayerEnemy.TeamColor.Blue:
                Icon.color = Color.blue;
                break;

            case PlayerEnemy.TeamColor.Green:
                Icon.color = Color.green;
                break;

            case PlayerEnemy.TeamColor.Purple:
                Icon.color = new Color32(128, 0, 128, 255);
                break;

            case PlayerEnemy.TeamColor.Red:
                Icon.color = Color.red;
                break;

            case PlayerEnemy.TeamColor.Yellow:
                Icon.color = Color.yellow;
                break;
        }
    }

    /// <summary>
    /// First every button is re-enabled and cleared of listeners added from script; listeners set
    /// in the Inspector stay. Then the tier range holding currentUpId disables the other four
    /// buttons and moves the attack highlighter. Example: level 10 falls in 8..11, so A and B read
    /// 4/4, C reads 2/4, D and E read 0/4, and only Attacks[2] stays clickable.
    /// </summary>
    void SetUpgradeNumber(int currentUpId, bool full)
    {
        foreach (Button b in Attacks)
        {
            b.interactable = true;
            b.onClick.RemoveAllListeners();
        }
        
        // Levels 0 to 3 are tier A, 4 to 7 tier B, and so on: level 4 reads A "4/4" and B "0/4".
        if(currentUpId >= 0 && currentUpId < UpgradeValues[0])
        {
            UpgradeNumberA.text = currentUpId % 4 + "/4";
            UpgradeNumberB.text = "0/4";
            UpgradeNumberC.text = "0/4";
            UpgradeNumberD.text = "0/4";
            UpgradeNumberE.text = "0/4";

            ChangeHighlighterPositionAttack(Attacks[0].transform);
            Attacks[1].interactable = false;
            Attacks[2].interactable = false;
            Attacks[3].interactable = false;
            Attacks[4].interactable = false;
        }
        if (currentUpId >= UpgradeValues[0] && currentUpId < UpgradeValues[1])
        {
            UpgradeNumberA.text = "4/4";
            UpgradeNumberB.text = currentUpId % 4 + "/4";
            UpgradeNumberC.text = "0/4";
            UpgradeNumberD.text = "0/4";
            UpgradeNumberE.text = "0/4";

            ChangeHighlighterPositionAttack(Attacks[1].transform);
            Attacks[0].interactable = false;
            Attacks[2].interactable = false;
            Attacks[3].interactable = false;
            Attacks[4].interactable = false;
        }
        if(currentUpId >= UpgradeValues[1] && currentUpId < UpgradeValues[2])
        {
            UpgradeNumberA.text = "4/4";
            UpgradeNumberB.text = "4/4";
            UpgradeNumberC.text = currentUpId % 4 + "/4";
            UpgradeNumberD.text = "0/4";
            UpgradeNumberE.text = "0/4";

            ChangeHighlighterPositionAttack(Attacks[2].transform);
            Attacks[0].interactable = false;
            Attacks[1].interactable = false;
            Attacks[3].interactable = false;
            Attacks[4].interactable = false;
        }
        if(currentUpId >= UpgradeValues[2] && currentUpId < UpgradeValues[3])
        {
            UpgradeNumberA.text = "4/4";
            UpgradeNumberB.text = "4/4";
            UpgradeNumberC.text = "4/4";
            UpgradeNumberD.text = currentUpId % 4 + "/4";
            UpgradeNumberE.text = "0/4";

            ChangeHighlighterPositionAttack(Attacks[3].transform);
            Attacks[0].interactable = false;
            Attacks[1].interactable = false;
            Attacks[2].interactable = false;
            Attacks[4].interactable = false;
        }
        if(currentUpId >= UpgradeValues[3] && currentUpId < UpgradeValues[4])
        {
            UpgradeNumberA.text = "4/4";
            UpgradeNumberB.text = "4/4";
            UpgradeNumberC.text = "4/4";
            UpgradeNumberD.text = "4/4";
            UpgradeNumberE.text = currentUpId % 4 + "/4";

            ChangeHighlighterPositionAttack(Attacks[4].transform);
            Attacks[0].interactable = false;
            Attacks[1].interactable = false;
            Attacks[2].interactable = false;
            Attacks[3].interactable = false;
        }
        // Checked last so it overrides the tier block. At level 19, tier E first reads 3/4, then
        // this branch sets every counter to 4/4 and disables all five buttons.
        if (full)
        {
            UpgradeNumberA.text = "4/4";
            UpgradeNumberB.text = "4/4";
            UpgradeNumberC.text = "4/4";
            UpgradeNumberD.text = "4/4";
            UpgradeNumberE.text = "4/4";

            Attacks[0].interactable = false;
            Attacks[1].interactable = false;
            Attacks[2].interactable = false;
            Attacks[3].interactable = false;
            Attacks[4].interactable = false;

            ChangeHighlighterPositionAttack(Attacks[4].transform);
        }
    }

    /// <summary>
    /// Each stat shows the current value followed by the next purchase's gain in green rich text.
    /// The zero check uses the raw float difference, while the printed gain is rounded, so a gain
    /// of 0.3 still prints " + 0". Example: damage 10 rising to 12.6 prints "10&lt;color=green&gt;
    /// + 3&lt;/color&gt;".
    /// </summary>
    void ShowStats(PlayerEconmy.Update PlayerStats, bool full, PlayerEconmy.Update OldStats)
    {
        if (!full)
        {
            UpgradeButton.interactable = true;

            if (PlayerStats.Damage - OldStats.Damage != 0)
            {
                Damage_Text.text = Mathf.RoundToInt(OldStats.Damage).ToString() + "<color=green> + " + Mathf.RoundToInt(PlayerStats.Damage - OldStats.Damage).ToString() + "</color>";
            }
            else
            {
                Damage_Text.text = Mathf.RoundToInt(OldStats.Damage).ToString();
            }

            if (PlayerStats.Health - OldStats.Health != 0)
            {
                Health_Text.text = Mathf.RoundToInt(OldStats.Health).ToString() + "<color=green> + " + Mathf.RoundToInt(PlayerStats.Health - OldStats.Health) + "</color>";
            }
            else
            {
                Health_Text.text = Mathf.RoundToInt(OldStats.Health).ToString();
            }

            if (PlayerStats.BonusDamage - OldStats.BonusDamage != 0)
            {
                Bonus_Text.text = Mathf.RoundToInt(OldStats.BonusDamage).ToString() + "<color=green> + " + Mathf.RoundToInt(PlayerStats.BonusDamage - OldStats.BonusDamage) + "</color> %";
            }
            else
            {
                Bonus_Text.text = Mathf.RoundToInt(OldStats.BonusDamage).ToString() + " %";
            }

            if (PlayerStats.NegativeDamage - OldStats.NegativeDamage != 0)
            {
                // The change is negated before display, so a drop from 20 to 15 reads "- 20 - 5",
                // with the leading "- " of the unchanged branch.
                Negative_Text.text = "- " + Mathf.RoundToInt(OldStats.NegativeDamage).ToString() + "<color=green> - " + Mathf.RoundToInt(-1 * (PlayerStats.NegativeDamage - OldStats.NegativeDamage)) + "</color> %";
            }
            else
            {
                Negative_Text.text = "- " + Mathf.RoundToInt(OldStats.NegativeDamage).ToString() + " %";
            }
            // The cost shown is the current level's RequiredSoul, the one UpgradeSoldier charges.
            UpgradeCost.text = OldStats.RequiredSoul.ToString();
        }
        else
        {
            Damage_Text.text = "Full";
            Health_Text.text = "Full";
            Bonus_Text.text = "Full";
            Negative_Text.text = "Full";
            // At the cap there is no next cost to show, and the upgrade button is disabled.
            UpgradeCost.text = "";
            UpgradeButton.interactable = false;
        }

    }

    /// <summary>
    /// SetParent keeps the world position by default, so localPosition is zeroed afterwards to
    /// center the highlighter on the new button.
    /// </summary>
    public void ChangeHighlighterPosition(Transform NewParent)
    {
        Highlighter.SetParent(NewParent);
        Highlighter.localPosition = Vector3.zero;

        foreach(Transform tr in SoldierButtons)
        {
            tr.DOScale(new Vector3(0.8f, 0.8f, 0.8f), 0.25f).SetUpdate(true);
        }

        // Scale-down of all buttons is queued first, then the chosen one is scaled to full, so the
        // selected button ends larger. Both run on unscaled time, as the open panel pauses play.
        NewParent.transform.DOScale(Vector3.one, 0.25f).SetUpdate(true);
    }

    /// <summary>
    /// Same reparent-and-center step for the tier highlighter, with no scaling.
    /// </summary>
    private void ChangeHighlighterPositionAttack(Transform NewParent)
    {
        HighlighterAttacks.SetParent(NewParent);
        HighlighterAttacks.localPosition = Vector3.zero;
    }

    void UpdateIcons(int ID)
    {
        // Button a gets sprite a of the soldier's set; each button needs an Image component.
        for (int a = 0; a < Attacks.Length; a++)
        {
            Attacks[a].GetComponent<Image>().sprite = Icon[ID]._Icon[a];
        }
    }

    /// <summary>
    /// The cost is the rounded RequiredSoul of the unit's current level. Example: with Soul 50 and
    /// RequiredSoul 29.6 the cost is 30, leaving 20 Soul and raising the level by one. With Soul
    /// 29, the Store panel opens and nothing changes.
    /// </summary>
    public void UpgradeSoldier()
    {
        switch (SoldierTypeID)
        {
            case 0:
                if (SaveData.Instance.Soul >= Mathf.RoundToInt(Econmy[SoldierTypeID].Updates[GameManager.Instance.UnitA].RequiredSoul))
                {
                    SaveData.Instance.Soul -= Mathf.RoundToInt(Econmy[SoldierTypeID].Updates[GameManager.Instance.UnitA].RequiredSoul);
                    GameManager.Instance.UnitA += 1;
                }
                else
                {
                    Store.SetActive(true);
                }
                break;

            case 1:
                if (SaveData.Instance.Soul >= Mathf.RoundToInt(Econmy[SoldierTypeID].Updates[GameManager.Instance.UnitB].RequiredSoul))
                {
                    SaveData.Instance.Soul -= Mathf.RoundToInt(Econmy[SoldierTypeID].Updates[GameManager.Instance.UnitB].RequiredSoul);
                    GameManager.Instance.UnitB += 1;
                }
                else
                {
                    Store.SetActive(true);
                }
                break;

            case 2:
                if (SaveData.Instance.Soul >= Mathf.RoundToInt(Econmy[SoldierTypeID].Updates[GameManager.Instance.UnitC].RequiredSoul))
                {
                    SaveData.Instance.Soul -= Mathf.RoundToInt(Econmy[SoldierTypeID].Updates[GameManager.Instance.UnitC].RequiredSoul);
                    GameManager.Instance.UnitC += 1;
                }
                else
                {
                    Store.SetActive(true);
                }
                break;

            case 3:
                if (SaveData.Instance.Soul >= Mathf.RoundToInt(Econmy[SoldierTypeID].Updates[GameManager.Instance.UnitD].RequiredSoul))
                {
                    SaveData.Instance.Soul -= Mathf.RoundToInt(Econmy[SoldierTypeID].Updates[GameManager.Instance.UnitD].RequiredSoul);
                    GameManager.Instance.UnitD += 1;
                }
                else
                {
                    Store.SetActive(true);
                }
                break;
        }


        // The redraw and both saves run whether or not the purchase went through.
        ShowStats(SoldierTypeID);
        GameManager.Instance.SavePlayer();
        GSF_SaveLoad.SaveProgress();
    }

    public void Close()
    {
        // Pushes the new levels to SpawnPlayer before play resumes; FindObjectOfType takes the
        // first active one it finds.
        FindObjectOfType<SpawnPlayer>().UpdatePlayerStats();

        // Restores the scale cached in OnEnable, or the one set through CHanageCacheTimeScale.
        Time.timeScale = cacheTimeScale;
    }

    /// <summary>
    /// Changes only the value Close restores; the current Time.timeScale stays as it is.
    /// </summary>
    public void CHanageCacheTimeScale(float value)
    {
        cacheTimeScale = value;
    }
}
