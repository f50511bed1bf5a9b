/*
 * Fills one achievement row in a list from the player's saved achievement record. Init looks up
 * the record for the serialized AchType and shows either the completed or the in-progress set of
 * widgets. InitCompleted or InitNotCompleted then writes the description, and the in-progress
 * branch also writes the reward and a progress bar. Rank achievements and level-group achievements
 * are told apart by their position in AchName, and group achievements are decoded by arithmetic on
 * that position, so the enum order must not change.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AchievementItem : MonoBehaviour {

    /// <summary>
    /// The first seventeen values (0 to 16) are ranks. From Reserve25 on, each run of four is one
    /// level group, in steps of 25, 50, 75 and 100 percent, and both this class and
    /// AchievementUnlockDialog rely on this layout.
    /// </summary>
    public enum AchName
    {
        RankSilver2,RankSilver3,RankSilver4, RankSilverElite, RankSilverEliteMaster,
        RankGN1,RankGN2,RankGN3,RankGNM,
        RankMG1,RankMG2,RankMGE, RankDMG,
        RankLE, RankLEM,
        RankSupreme,
        RankGlobalElite,
        Reserve25, Reserve50, Reserve75, Reserve100,
        Arms25, Arms50, Arms75, Arms100,
        Demolition25,Demolition50,Demolition75,Demolition100,
        Active25, Active50, Active75, Active100,
        ProGamer25, ProGamer50, ProGamer75, ProGamer100,
        ReserveKnife25,ReserveKnife50,ReserveKnife75,ReserveKnife100,
        ProKnife25, ProKnife50, ProKnife75, ProKnife100
    }
    [SerializeField]
    AchName AchType;

    [SerializeField]
    Image imgBg;
    [SerializeField]
    Image imgIcon;

    [SerializeField]
    TMPro.TextMeshProUGUI textDesc;
    [SerializeField]
    TMPro.TextMeshProUGUI textDescCompleted;
    [SerializeField]
    TMPro.TextMeshProUGUI textReward;
    [SerializeField]
    TMPro.TextMeshProUGUI textCompleted;

    [SerializeField]
    Image imgProgress;
    [SerializeField]
    Image imgMoneyIcon;
    [SerializeField]
    TMPro.TextMeshProUGUI textProgress;


    Achievement achievement;
    bool completed;

    /// <summary>
    /// Level lists indexed by group number, read only by InitNotCompleted to count the levels in a
    /// group.
    /// </summary>
    List<WeaponWrapper> weapons;

    /// <summary>
    /// Must run before the row shows anything, and it also activates the row. Exactly one of the
    /// two description texts is made visible, and the reward, coin icon and progress widgets appear
    /// only while the achievement is unfinished.
    /// </summary>
    public void Init(List<WeaponWrapper> weapons)
    {
        gameObject.SetActive(true);
        this.weapons = weapons;
        achievement = DataController.PlayerData.GetAchievement(AchType);
        completed = achievement.isCompleted;

    
        textDesc.gameObject.SetActive(!completed);
        textDescCompleted.gameObject.SetActive(completed);

        textReward.gameObject.SetActive(!completed);
        imgMoneyIcon.gameObject.SetActive(!completed);
        textCompleted.gameObject.SetActive(completed);

        textProgress.gameObject.SetActive(!completed);
        imgProgress.gameObject.SetActive(!completed);

        if (!completed)
        {
            InitNotCompleted();
        }
        else
        {
            InitCompleted();
        }
    }

    void InitCompleted()
    {        
        imgBg.color = new Color(94.0f / 255, 135.0f / 255, 96.0f / 255);
        if (AchType <= AchName.RankGlobalElite)
        {
            // The rank key is offset by two from the enum value, so RankSilver2 (0) reads Rank.2
            // and RankGlobalElite (16) reads Rank.18.
            int rank = (int)AchType + 2;
            textDescCompleted.text = "Reach rank " + SmartLocalization.LanguageManager.Instance.GetTextValue("Rank." + rank );
        }
        else
        {
            // Group and step come from the offset past Reserve25: Arms75 is 23, which is offset 6,
            // so group 1 and step 2, giving the 75% text and the key Group.1.
            int group = ((int)AchType - (int)AchName.Reserve25) / 4;
            int step = ((int)AchType - (int)AchName.Reserve25 - (group * 4)) % 4;
            string levelsAmount = string.Empty;
            switch (step)
            {
                case 0:
                    levelsAmount = "25% of the levels in";
                    break;
                case 1:
                    levelsAmount = "50% of the levels in";
                    break;
                case 2:
                    levelsAmount = "75% of the levels in";
                    break;
                case 3:
                    levelsAmount = "all the levels in";
                    break;
            }

            string groupKey = "Group." + group;
            textDescCompleted.text = "Complete " + levelsAmount + " " + SmartLocalization.LanguageManager.Instance.GetTextValue(groupKey);
        }
    }

    void InitNotCompleted()
    {
        
        imgBg.color = new Color(32.0f / 255, 36.0f / 255, 43.0f / 255);
        textReward.text = achievement.reward.ToString();
        float progress = 0;
        if (AchType <= AchName.RankGlobalElite)
        {
            int rank = (int)AchType + 2;
            string rankKey = "Rank." + rank;
            textDesc.text = "Reach rank " + SmartLocalization.LanguageManager.Instance.GetTextValue(rankKey);

            // Rank progress is the player's total XP divided by the XP target stored at this
            // rank's index.
            progress = (float)DataController.PlayerData.Xp / (float)RankController.rankTargets[(int)AchType];
        }
        else
        {
            string levelsAmount = string.Empty;
            int group = ((int)AchType - (int)AchName.Reserve25) / 4;
            int step = ((int)AchType - (int)AchName.Reserve25 - (group * 4)) % 4;
            float proc = 0.0f;
            switch (step)
            {
                case 0:
                    levelsAmount = "25% of the levels in";
                    proc = 0.25f;
                    break;
                case 1:
                    levelsAmount = "50% of the levels in";
                    proc = 0.5f;
                    break;
                case 2:
                    levelsAmount = "75% of the levels in";
                    proc = 0.75f; 
                    break;
                case 3:
                    levelsAmount = "all the levels in";
                    proc = 1.0f; 
                    break;
            }

            string groupKey = "Group." + group;
            textDesc.text = "Complete " + levelsAmount + " " + SmartLocalization.LanguageManager.Instance.GetTextValue(groupKey);

            // A current level of 1 counts as no progress at all.
            if (DataController.PlayerData.CurrentCasualLevel(group) == 1)
            {
                progress = 0;
            }
            else
            {
                // Otherwise the current level is divided by the number of levels this step
                // requires: with 20 levels at the 50% step, level 6 gives 6 / 10 = 0.6.
                progress = DataController.PlayerData.CurrentCasualLevel(group) / (weapons[group].weapons.Count * proc);
            }
        }

        imgProgress.fillAmount = progress;
        // The percentage is truncated, so a progress of 0.599 shows as 59%.
        textProgress.text = (int)(progress * 100.0f) + "%";
        
    }
}
