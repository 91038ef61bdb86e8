/*
 * Drives one fighter's arena HUD. Init or TutorialInit creates a health bar and a hidden
 * submission bar under the anchor, fills the name label and portrait, and sets max HP. UpdateStats
 * then takes each fight step's stats. A positive submission level swaps to the submission bar and
 * reports onSubmission. Level zero shows the health bar, animates damage or regeneration and
 * raises onDamage. One of the two inits must run before UpdateStats, ReadyForFinish or ResetGUI,
 * because those use the bars it creates.
 */
using UnityEngine;
using Zadzen.Operations.Unity3d;
using Common.Operations.DataTransferObjects;
using System;
using Zadzen.Extentions.Unity3d;
using Zadzen.Logger;

public class Participant : MonoBehaviour
{
    /// <summary>
    /// Raised with the damage amount when health changed and this fighter took positive damage as
    /// the non-attacker; it is null-checked before use.
    /// </summary>
    public Action<float> onDamage;
    /// <summary>
    /// Raised on every submission step, with true only when the level is exactly 100; it is called
    /// without a null check, so it needs a handler before any step with a submission level arrives.
    /// </summary>
    public Action<bool> onSubmission;
    /// <summary>
    /// Last submission level applied to the bar; it starts at 1 after init, so the first step's
    /// change is measured from 1.
    /// </summary>
    private int submissionLevel;
    /// <summary>
    /// Health last seen; a step that repeats this value causes no bar animation and no damage
    /// event.
    /// </summary>
    private float localStoredHP;
    private HealthBarV2 healthbar;
    private ArenaSubmissionBar submissionBar;
    private Transform fighterModel;
    private DamageQuadNumbersDisplayer dmgNumbers;

    [SerializeField] private HealthBarV2 healthbarPrefab;
    [SerializeField] private ArenaSubmissionBar submissionBarPrefab;

    [SerializeField] private UILabel leftNameLabel;
    [SerializeField] private UILabel rightNameLabel;
    [SerializeField] private UnityEngine.GameObject leftInfo;
    [SerializeField] private UnityEngine.GameObject rightInfo;
    [SerializeField] private UITexture leftPortrait;
    [SerializeField] private UITexture rightPortrait;
    [SerializeField] private UnityEngine.GameObject healthBarAnchor;
    [SerializeField] public bool playerFighter = false;
    [SerializeField] private DamageQuadNumbersDisplayer dmgNumPrefab;

    public bool ReadyForFinish{
        get {
            return submissionBar.ReadyForFinish;
        }
    }

    public void Init(bool _left, Participant _opponent, ParticipantData participantData, GameObject _physical)
    {
        // A model given here makes AttachToPhysical return at once instead of searching by tag.
        this.fighterModel = _physical.transform;

        healthbar = NGUITools.AddChild(healthBarAnchor, healthbarPrefab.gameObject).GetComponent<HealthBarV2>();
        healthbar.Align( _left);
        healthbar.Reset();

        submissionBar = NGUITools.AddChild(healthBarAnchor, submissionBarPrefab.gameObject).GetComponent<ArenaSubmissionBar>();
        submissionBar.Align(_left);

        var _portrait = IconManager.Instance.GetIcon(IconType.FighterFace, participantData.ID);

        // A left participant fills the left name label but the right portrait slot, and a right
        // participant does the reverse.
        if (_left)
        {
            leftInfo.SetActive(true);
            rightPortrait.gameObject.SetActive(true);
            rightPortrait.mainTexture = _portrait;

            leftNameLabel.text = FighterSimpleDTOExt.GetFighterInfo(participantData.FighterInfo.fighterSimpleDTO.Info).GetFullname();
        }
        else
        {
            rightInfo.SetActive(true);
            leftPortrait.gameObject.SetActive(true);
            leftPortrait.mainTexture = _portrait;

            rightNameLabel.text = FighterSimpleDTOExt.GetFighterInfo(participantData.FighterInfo.fighterSimpleDTO.Info).GetFullname();
        }

        submissionBar.gameObject.SetActive(false);
        InitialiseStats(participantData.MaxEnergy, participantData.MaxHp);
    }

    /// <summary>
    /// Takes no physical model, so AttachToPhysical finds one by tag; the portrait comes from the
    /// tutorial manager's player data on the left and its opponent data on the right.
    /// </summary>
    public void TutorialInit(bool _left, int maxEnergy, int maxHP, string name)
    {
        healthbar = NGUITools.AddChild(healthBarAnchor, healthbarPrefab.gameObject).GetComponent<HealthBarV2>();
        healthbar.Align(_left);
        healthbar.Reset();

        submissionBar = NGUITools.AddChild(healthBarAnchor, submissionBarPrefab.gameObject).GetComponent<ArenaSubmissionBar>();
        submissionBar.Align(_left);

        if (_left)
        {
            leftNameLabel.text = name;

            leftInfo.SetActive(true);
            rightPortrait.gameObject.SetActive(true);
            rightPortrait.mainTexture = IconManager.Instance.GetIcon(IconType.FighterFace, Singleton<TutorialManager>.Instance.PlayerFighterJsonData.FighterInfo.ID);
        }
        else
        {
            rightInfo.SetActive(true);
            rightNameLabel.text = name;

            leftPortrait.gameObject.SetActive(true);
            leftPortrait.mainTexture = IconManager.Instance.GetIcon(IconType.FighterFace, Singleton<TutorialManager>.Instance.OpponentFighterJsonData.FighterInfo.ID);
        }

        submissionBar.gameObject.SetActive(false);
        InitialiseStats(maxEnergy, maxHP);
    }

    private void InitialiseStats(int maxEnergy, int maxHP)
    {
        // A non-positive max only logs a warning; the value is still applied.
        if (maxHP <= 0)
        {
            Zadzen.Logger.Log.w("[Participant] Wrong init max hp - {0}", maxHP);
        }

        submissionLevel = 1;
        // The assignment sets the stored HP to max, so a first update whose Health equals max
        // causes no animation.
        healthbar.SetMaxValue(localStoredHP = maxHP);
        AttachToPhysical();
    }

    private void AttachToPhysical()
    {
        if (fighterModel != null)
        {
            return;
        }
        Transform newTransform = null;
        GameObject[] physicals = GameObject.FindGameObjectsWithTag("PhysicalFighter");
        for (int i = 0; i < physicals.Length; i++)
        {
            // A parent name containing "1" marks the player's model and one containing "2" marks
            // the opponent's, and playerFighter picks between them; with several matches the last
            // one wins, and with none fighterModel stays null.
            if (physicals[i].transform.parent.name.Contains("1"))
            {
                if (playerFighter)
                {
                    newTransform = physicals[i].transform;
                }
            }
            else if (physicals[i].transform.parent.name.Contains("2"))
            {
                if (!playerFighter)
                {
                    newTransform = physicals[i].transform;
                }
            }
        }
        fighterModel = newTransform;

    }

    public void UpdateStats(FightStepStats stats, bool uiActive = true)
    {
        // A null stats object is ignored.
        if (stats == null) return;

        if (stats.SubmissionLevel > 0)
        {
            HandleBarsInSubmission(stats.SubmissionLevel);
        }
        else if (stats.SubmissionLevel == 0)
        {
            HandleBarsNormal(stats, uiActive);
        }
    }

    private void HandleBarsInSubmission(byte statsSubmissionLevel)
    {
        // On the first submission step the health bar is hidden and the submission bar is reset by
        // Init.
        if (!submissionBar.gameObject.activeInHierarchy)
        {
            submissionBar.gameObject.SetActive(true);
            healthbar.gameObject.SetActive(false);
            submissionBar.Init();
        }

        if (submissionLevel != statsSubmissionLevel)
        {
            // Only increases reach the bar: the difference is clamped between 0 and the bar's max
            // value. For example, stored 1 and new 40 adds 39, while a drop from 40 to 30 adds 0
            // but still stores 30.
            var change = statsSubmissionLevel - submissionLevel;
            change = (int)Mathf.Clamp(change, 0, submissionBar.GetMaxValue());
            submissionBar.ChangeSubmission(change);
            submissionLevel = statsSubmissionLevel;
        }
        else submissionBar.ResetToFull();

        if (submissionLevel == 100)
        {
            onSubmission(true);
        }
        else onSubmission(false);
    }

    private void HandleBarsNormal(FightStepStats stats, bool uiActive)
    {
        // Every normal step hides the submission bar again.
        submissionBar.gameObject.SetActive(false);
        healthbar.gameObject.SetActive(true);

        if (localStoredHP != stats.Health)
        {
            // Damage numbers and onDamage fire only for a non-attacker with positive damage; with
            // uiActive false, onDamage still fires.
            if (stats.damage > 0 && !stats.IsAttacker)
            {
                if (uiActive) DamageInfoAnimation(stats.damage);
                if (onDamage != null) onDamage(stats.damage);
            }

            // With uiActive false the bar is not animated for this step, but the stored HP below
            // still moves, so later steps compare against the new value.
            if (uiActive)
            {
                // An attacker's damage counts as 0, so any health change on the attacker goes
                // through Regenerate.
                var damageTaken = stats.IsAttacker ? 0 : stats.damage;
                if (damageTaken > 0)
                {
                    healthbar.TakeDamage(damageTaken, stats.Health);
                }
                else
                {
                    healthbar.Regenerate(damageTaken, stats.Health);
                }
            }

            localStoredHP = stats.Health;
        }

        // Every normal step is logged at warning level.
        Zadzen.Logger.Log.w("{0}. stats.fightStepStatsDTO.Health: {1}, Damage: {2}", stats.FighterID, 
            stats.Health, stats.damage);
    }

    private void DamageInfoAnimation(float dmg)
    {
        // The damage display is created on first use and reused; it is placed at fighterModel, so
        // a model must have been found by then.
        if (!dmgNumbers)
            dmgNumbers = Instantiate(dmgNumPrefab);
        dmgNumbers.transform.position = fighterModel.position;
        dmgNumbers.Show();
        dmgNumbers.DisplayThis((int)dmg);
    }

    /// <summary>
    /// Hides the damage numbers if they were ever created.
    /// </summary>
    public void KillMyNumbers()
    {
        if (dmgNumbers != null)
        {
            dmgNumbers.Hide();
        }
    }

    public void ResetGUI()
    {
        submissionBar.gameObject.SetActive(false);
        healthbar.gameObject.SetActive(true);
    }

}
