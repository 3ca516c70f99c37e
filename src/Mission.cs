/*
 * Fills up to four goal slots from the current level's goal flags and keeps their remaining counts
 * up to date while the level is played. UpdateMission, or UpdateBossMission on boss levels, first
 * calls DeleteEvent and clears targetMode and the static missionInfoList. It then calls
 * SetTargetInfo for each active goal, which turns on the next slot in multiTargets and records the
 * goal's mode string in targetMode at the same index, and it subscribes a handler to the matching
 * JMFRelay event. Those handlers all pass into SetMissionItem, which finds the slot by mode
 * string, writes the clamped remaining count and pulses the slot with AnimateGain. At zero it
 * shows the complete icon and marks matching MissionInfo entries cleared. The mode string is the
 * key shared by setup and updates, so a handler must pass exactly the string that setup
 * registered.
 */
using PriveLio.Diagnostics;
using DataBuilderTypes;
using Holoville.HOTween;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class Mission : MonoBehaviour
{
    /// <summary>
    /// Goal slots, filled in order from index 0. Each one is searched for children named Icon,
    /// Count and CompleteIcon, and its Icon needs a Fonduechoco child, so every slot object must
    /// have all four. The array needs at least MAX_COUNT entries because SetTargetInfo indexes it
    /// by the running slot count.
    /// </summary>
    public GameObject[] multiTargets;
    public string[] icon_SinkerName;
    /// <summary>
    /// Mode string of each filled slot, so targetMode[i] belongs to multiTargets[i]. The lookup
    /// methods search this list by string. The Layout step in UpdateMission passes its Count as the
    /// number of slots to place.
    /// </summary>
    public List<string> targetMode = new List<string>();

    /// <summary>
    /// Number of goal slots UpdateMission fills. Goals found after the fourth shown one get no slot
    /// and no event subscription.
    /// </summary>
    private const int MAX_COUNT = 4;

    /// <summary>
    /// The order of the flag checks below fixes the order of the slots. For example, a level with
    /// under-layer, increaser, two blocker types and cage goals moves count from 0 to 1 and then to
    /// 2. The blocker loop moves it to 3 and then to 4 and breaks, and the cage block sees count 4
    /// and jumps to Layout, so the cage goal is not shown.
    /// </summary>
    public void UpdateMission()
    {
        // Unsubscribing first keeps a repeated call from attaching a second copy of each handler.
        // A second copy would make SetMissionItem and its pulse run twice for every event.
        DeleteEvent();
        targetMode.Clear();
        missionInfoList.Clear();
        // Index of the next free slot. SetTargetInfo moves it up by one for each goal it shows.
        var count = 0;

        if (JMFUtils.GM.CurrentLevel.isClearUnderLayerGame)
        {
            // Every goal block starts with this guard. Once four slots are filled, the remaining
            // goals are skipped and control goes straight to Layout.
            if (count >= MAX_COUNT)
            {
                goto Layout;
            }

            // A level that has puzzle pieces shows the under-layer goal with a different sprite.
            // The target count is UnderLayerCount in both cases.
            if (JMFUtils.GM.CurrentLevel.puzzleInfos != null)
            {
                SetTargetInfo(ref count, MISSION_TYPE.UNDER_LAYER.ToString(), "obj_glass1", JMFUtils.GM.UnderLayerCount, 0.7f, false);
            }
            else
            {
                SetTargetInfo(ref count, MISSION_TYPE.UNDER_LAYER.ToString(), "movingmole_field", JMFUtils.GM.UnderLayerCount, 0.7f, false);
            }

            missionInfoList.Add(new MissionInfo(MISSION_TYPE.UNDER_LAYER, false));
            // The shade event passes no count, so OnChangeRemainShade reads
            // JMFUtils.GM.UnderLayerCount again each time it fires.
            JMFRelay.OnChangeRemainShadeForDisplay += OnChangeRemainShade;
        }
        if (JMFUtils.GM.CurrentLevel.isClearIncreaserGame)
        {
            if (count >= MAX_COUNT)
            {
                goto Layout;
            }
            SetTargetInfo(ref count, MISSION_TYPE.INCREASER.ToString(), "caramel", CaramelPanel.TotalCount, 1f, false);
            missionInfoList.Add(new MissionInfo(MISSION_TYPE.INCREASER, false));
            JMFRelay.OnChangeRemainCaramel += OnChangeRemainCaramel;
        }
        if (JMFUtils.GM.CurrentLevel.isClearBlockerGame)
        {
            if (count >= MAX_COUNT)
            {
                goto Layout;
            }
            // blockers is indexed by BLOCKER_TYPE, and only types with a positive count get a
            // slot. The type name is the mode string, and OnCollectBlockerForDisplay later gets
            // the same type and turns it into that name.
            for (int i = 0; i < JMFUtils.GM.CurrentLevel.blockers.Length; i++)
            {
                if (JMFUtils.GM.CurrentLevel.blockers[i] <= 0)
                {
                    continue;
                }
                SetTargetInfo(ref count, ((BLOCKER_TYPE)i).ToString(), MissionHelper.GetBlockerSpriteName((BLOCKER_TYPE)i), JMFUtils.GM.CurrentLevel.blockers[i], 0.7f, false);
                // Only these four blocker types add a MissionInfo entry. Any other type with a
                // positive count still gets a slot and count updates.
                switch ((BLOCKER_TYPE)i)
                {
                    case BLOCKER_TYPE.DEFAULT_BLOCKER:
                        missionInfoList.Add(new MissionInfo(MISSION_TYPE.DEFAULT_BLOCKER, false));
                        break;
                    case BLOCKER_TYPE.MULTI_BLOCKER_1:
                        missionInfoList.Add(new MissionInfo(MISSION_TYPE.MULTI_BLOCKER, false));
                        break;
                    case BLOCKER_TYPE.INCREASER_HOLDER:
                        missionInfoList.Add(new MissionInfo(MISSION_TYPE.INCREASER_HOLDER, false));
                        break;
                    case BLOCKER_TYPE.CHANGER_TO_NORMALBLOCK:
                        missionInfoList.Add(new MissionInfo(MISSION_TYPE.CHANGER_TO_NORMALBLOCK, false));
                        break;
                    default:
                        break;
                }
                // Checked after each slot so that filling the fourth slot ends the loop. With
                // count at 2 and three blocker types set, the first two take slots 2 and 3 and the
                // third is skipped.
                if (count >= MAX_COUNT)
                {
                    break;
                }
            }
            // The handler is added only when the event has no subscriber at all, from this object
            // or any other. Another object's subscription therefore prevents this one from being
            // added.
            if (JMFRelay.OnCollectBlockerForDisplay == null)
            {
                JMFRelay.OnCollectBlockerForDisplay += OnCollectBlockerForDisplay;
            }
        }
        if (JMFUtils.GM.CurrentLevel.isClearCageGame)
        {
            if (count >= MAX_COUNT)
            {
                goto Layout;
            }
            SetTargetInfo(ref count, MISSION_TYPE.CAGE.ToString(), "wire_cage", CagePanel.TotalCount, 1f, false);
            missionInfoList.Add(new MissionInfo(MISSION_TYPE.CAGE, false));
            JMFRelay.OnChangeRemainCage += OnChangeRemainCage;
        }
        if (JMFUtils.GM.CurrentLevel.isClearFixedMultiBlocker)
        {
            if (count >= MAX_COUNT)
            {
                goto Layout;
            }
            SetTargetInfo(ref count, MISSION_TYPE.FIXED_MULTI_BLOCKER.ToString(), "obstacle_snow_01", JMFUtils.GM.CurrentLevel.fixedMultiBlockerTargetCount, 1f, false);
            missionInfoList.Add(new MissionInfo(MISSION_TYPE.FIXED_MULTI_BLOCKER, false));
            JMFRelay.OnChangeRemainSnow += OnChangeRemainFixedMultiBlocker;
        }
        if (JMFUtils.GM.CurrentLevel.isClearColorMatchBlocker)
        {
            if (count >= MAX_COUNT)
            {
                goto Layout;
            }
            SetTargetInfo(ref count, MISSION_TYPE.COLOR_BLOCKER.ToString(), "icon_goal_gum", ColorIcingPanel.TotalCount, 1f, false);
            missionInfoList.Add(new MissionInfo(MISSION_TYPE.COLOR_BLOCKER, false));
            JMFRelay.OnChangeRemainIcing += OnChangeRemainColorBlocker;
        }
        if (JMFUtils.GM.CurrentLevel.isClearMoveBombGame)
        {
            if (count >= MAX_COUNT)
            {
                goto Layout;
            }
            SetTargetInfo(ref count, MISSION_TYPE.TIMEBOMB.ToString(), "icon_goal_tb", Block.TotalCount_MoveBomb, 1f, false);
            missionInfoList.Add(new MissionInfo(MISSION_TYPE.TIMEBOMB, false));
            JMFRelay.OnChangeRemainTimeBomb += OnChangeRemainTimeBomb;
        }
        if (JMFUtils.GM.CurrentLevel.isClearRandomChangerGame)
        {
            if (count >= MAX_COUNT)
            {
                goto Layout;
            }
            SetTargetInfo(ref count, MISSION_TYPE.RANDOM_CHANGER.ToString(), "icon_goal_mhat", Block.TotalCount_RandomChanger, 1f, false);
            missionInfoList.Add(new MissionInfo(MISSION_TYPE.RANDOM_CHANGER, false));
            JMFRelay.OnChangeRemainMystery += OnChangeRemainRandomChanger;
        }
        if (JMFUtils.GM.CurrentLevel.isClearNormalBlockGame)
        {
            if (count >= MAX_COUNT)
            {
                goto Layout;
            }
            // colorGoalCount counts the colour goals actually shown; the collect event is only
            // subscribed when at least one exists.
            int colorGoalCount = 0;
            // Index i is both the COLOR_TYPE used for the mode string and the key for the
            // MissionHelper sprite. The cases map the six COLOR_TYPE values to the BLOCK_ mission types.
            for (int i = 0; i < JMFUtils.GM.CurrentLevel.numToGet.Length; i++)
            {
                if (JMFUtils.GM.CurrentLevel.numToGet[i] <= 0)
                {
                    continue;
                }       
                // Mode strings here look like BLOCK_RED, built the same way as the key in
                // OnCollectJewel, so both places must keep the BLOCK_ prefix.
                SetTargetInfo(ref count, "BLOCK_" + ((COLOR_TYPE)i).ToString(), MissionHelper.GetNormalBlockSpriteName(i), JMFUtils.GM.CurrentLevel.numToGet[i], 0.7f, false);
                ++colorGoalCount;
                // Colour goals are the only goals that pass true as the second MissionInfo
                // argument. Every other goal type passes false.
                switch ((COLOR_TYPE)i)
                {
                    case COLOR_TYPE.RED:
                        missionInfoList.Add(new MissionInfo(MISSION_TYPE.BLOCK_RED, true));
                        break;
                    case COLOR_TYPE.YELLOW:
                        missionInfoList.Add(new MissionInfo(MISSION_TYPE.BLOCK_YELLOW, true));
                        break;
                    case COLOR_TYPE.GREEN:
                        missionInfoList.Add(new MissionInfo(MISSION_TYPE.BLOCK_GREEN, true));
                        break;
                    case COLOR_TYPE.BLUE:
                        missionInfoList.Add(new MissionInfo(MISSION_TYPE.BLOCK_BLUE, true));
                        break;
                    case COLOR_TYPE.PURPLE:
                        missionInfoList.Add(new MissionInfo(MISSION_TYPE.BLOCK_PURPLE, true));
                        break;
                    case COLOR_TYPE.ORANGE:
                        missionInfoList.Add(new MissionInfo(MISSION_TYPE.BLOCK_ORANGE, true));
                        break;
                    default:
                        break;
                }

                if (count >= MAX_COUNT)
                {
                    break;
                }
            }
            if (colorGoalCount > 0)
            {
                JMFRelay.OnCollectJewel += OnCollectJewel;
            }
        }
        if (JMFUtils.GM.CurrentLevel.isCollectSinkerGame)
        {
            if (count >= MAX_COUNT)
            {
                goto Layout;
            }
            // sinkers is indexed by SINKER_TYPE. This is the one goal type that passes true as the
            // last argument, which turns on the Fonduechoco child of the slot icon.
            for (int i = 0; i < JMFUtils.GM.CurrentLevel.sinkers.Length; i++)
            {
                if (JMFUtils.GM.CurrentLevel.sinkers[i] <= 0)
                {
                    continue;
                }
                SetTargetInfo(ref count, ((SINKER_TYPE)i).ToString(), MissionHelper.GetSinkerSpriteName((SINKER_TYPE)i), JMFUtils.GM.CurrentLevel.sinkers[i], 1f, true);
                switch ((SINKER_TYPE)i)
                {
                    case SINKER_TYPE.SINKER_1:
                        missionInfoList.Add(new MissionInfo(MISSION_TYPE.SINKER1, false));
                        break;
                    case SINKER_TYPE.SINKER_2:
                        missionInfoList.Add(new MissionInfo(MISSION_TYPE.SINKER2, false));
                        break;
                    case SINKER_TYPE.SINKER_3:
                        missionInfoList.Add(new MissionInfo(MISSION_TYPE.SINKER3, false));
                        break;
                    case SINKER_TYPE.SINKER_4:
                        missionInfoList.Add(new MissionInfo(MISSION_TYPE.SINKER4, false));
                        break;
                    case SINKER_TYPE.SINKER_5:
                        missionInfoList.Add(new MissionInfo(MISSION_TYPE.SINKER5, false));
                        break;
                }
                if (count >= MAX_COUNT)
                {
                    break;
                }
            }
            // Uses the same rule as the blocker event: the handler is added only when nothing is
            // subscribed yet.
            if (JMFRelay.OnCollectTreasureForDisplay == null)
            {
                JMFRelay.OnCollectTreasureForDisplay += OnCollectSinkerForDisplay;
            }
        }
        if (JMFUtils.GM.CurrentLevel.isCollectBoosterGame)
        {
            if (count >= MAX_COUNT)
            {
                goto Layout;
            }
            int boosterGoalCount = 0;
            float iconSize;
            // specialPieces is indexed by SJ_COMBINE_TYPE. Mode strings are BOOSTER_ followed by
            // the type name, matching the key built in OnCollectSpecialJewel.
            for (int i = 0; i < JMFUtils.GM.CurrentLevel.specialPieces.Length; i++)
            {
                if (JMFUtils.GM.CurrentLevel.specialPieces[i] <= 0)
                {
                    continue;
                }        
                // Index 7 gets the smaller 0.7 icon scale, and every other booster index gets
                // 0.85.
                if (i == 7)
                {
                    iconSize = 0.7f;
                }
                else
                {
                    iconSize = 0.85f;
                }
                ++boosterGoalCount;
                SetTargetInfo(ref count, "BOOSTER_" + (SJ_COMBINE_TYPE)i, MissionHelper.GetBoosterSpriteName((SJ_COMBINE_TYPE)i), JMFUtils.GM.CurrentLevel.specialPieces[i], iconSize, false);
                switch ((SJ_COMBINE_TYPE)i)
                {
                    case SJ_COMBINE_TYPE.LINE:
                        missionInfoList.Add(new MissionInfo(MISSION_TYPE.BOOSTER_LINE, false));
                        break;
                    case SJ_COMBINE_TYPE.BOMB:
                        missionInfoList.Add(new MissionInfo(MISSION_TYPE.BOOSTER_BOMB, false));
                        break;
                    case SJ_COMBINE_TYPE.RAINBOW:
                        missionInfoList.Add(new MissionInfo(MISSION_TYPE.BOOSTER_RAINBOW, false));
                        break;
                    case SJ_COMBINE_TYPE.X:
                        missionInfoList.Add(new MissionInfo(MISSION_TYPE.BOOSTER_X, false));
                        break;
                    default:
                        break;
                }
                if (count >= MAX_COUNT)
                {
                    break;
                }
            }
            if (boosterGoalCount > 0)
            {
                JMFRelay.OnCollectSpecialJewel += OnCollectSpecialJewel;
            }
        }
        if (JMFUtils.GM.CurrentLevel.isClearClimberGame)
        {
            if (count >= MAX_COUNT)
            {
                goto Layout;
            }
            SetTargetInfo(ref count, MISSION_TYPE.CLIMBER.ToString(), "icon_goal_marsh", JMFUtils.GM.CurrentLevel.climberTargetCount, 1f, false);
            missionInfoList.Add(new MissionInfo(MISSION_TYPE.CLIMBER, false));
            // Climber and paws goals both listen to OnChangeRemainPenguinForDisplay. On a level
            // with both goals, each change runs both handlers, and each handler writes the same
            // number to its own slot.
            JMFRelay.OnChangeRemainPenguinForDisplay += OnChangeRemainClimberForDisplay;
        }
        if (JMFUtils.GM.CurrentLevel.isPawsuseLevel)
        {
            if (count >= MAX_COUNT)
            {
                goto Layout;
            }
            // The paws goal starts with an empty count text. Its number first appears when
            // OnChangeRemainPawsForDisplay calls SetMissionItem.
            SetTargetOnlyPawsMissionInfo(ref count, MISSION_TYPE.PAWS.ToString(), "mover_william01", 0.7f, false);
            missionInfoList.Add(new MissionInfo(MISSION_TYPE.PAWS, false));
            JMFRelay.OnChangeRemainPenguinForDisplay += OnChangeRemainPawsForDisplay;
        }
        if (JMFUtils.GM.CurrentLevel.isClearBigBlokcerGame)
        {
            if (count >= MAX_COUNT)
            {
                goto Layout;
            }

            // Only one of the two cake goals is set up, chosen by isBurstCakeLevel. Each has its
            // own mode string, count source and relay event.
            if (JMFUtils.GM.isBurstCakeLevel)
            {
                SetTargetInfo(ref count, MISSION_TYPE.BIG_BURST_BLOCKER.ToString(), "icon_goal_burstcake", JMFUtils.GM.BurstCakeCount, 1f, false);
                missionInfoList.Add(new MissionInfo(MISSION_TYPE.BIG_BURST_BLOCKER, false));
                JMFRelay.OnChangeRemainBurstCake += OnChangeRemainBurstCake;
            }
            else
            {
                SetTargetInfo(ref count, MISSION_TYPE.BIG_BLOCKER.ToString(), "icon_goal_icecreamcake", JMFUtils.GM.CakeCount, 1f, false);
                missionInfoList.Add(new MissionInfo(MISSION_TYPE.BIG_BLOCKER, false));
                JMFRelay.OnChangeRemainCake += OnChangeRemainCake;
            }
        }
        if (JMFUtils.GM.CurrentLevel.isClearChameleonGame)
        {
            if (count >= MAX_COUNT)
            {
                goto Layout;
            }
            SetTargetInfo(ref count, MISSION_TYPE.CHAMELEON.ToString(), "icon_goal_ch", JMFUtils.GM.CurrentLevel.chameleonTargetCount, 1f, false);
            missionInfoList.Add(new MissionInfo(MISSION_TYPE.CHAMELEON, false));
            JMFRelay.OnChangeRemainChameleon += OnChangeRemainChameleon;
        }
        if (JMFUtils.GM.CurrentLevel.isClearMultiColorBlocker)
        {
            if (count >= MAX_COUNT)
            {
                goto Layout;
            }
            // The number of colours is added to the sprite name, so five colours give
            // icon_goal_colorpie5. The assert reports levels that have fewer than five.
            int pieWheelSectionCount = JMFUtils.GM.colorIndices.Count;
            Debugger.Assert(pieWheelSectionCount >= 5, "colorpie error - lv : " + JMFUtils.GM.CurrentLevel.GlobalIndex);
            SetTargetInfo(ref count, MISSION_TYPE.MULTI_COLOR_BLOCKER.ToString(), "icon_goal_colorpie" + pieWheelSectionCount, JMFUtils.GM.CurrentLevel.multiColorBlockerTargetCount, 1f, false);
            missionInfoList.Add(new MissionInfo(MISSION_TYPE.MULTI_COLOR_BLOCKER, false));
            JMFRelay.OnChangeRemainPie += OnChangeRemainPie;
        }
        if (JMFUtils.GM.CurrentLevel.isClearHiddenPiece)
        {
            if (count >= MAX_COUNT)
            {
                goto Layout;
            }
            SetTargetInfo(ref count, MISSION_TYPE.HIDDEN_BLOCK.ToString(), "hidden_block", JMFUtils.GM.CurrentLevel.hiddnePieceTargetCount, 1f, false);
            missionInfoList.Add(new MissionInfo(MISSION_TYPE.HIDDEN_BLOCK, false));
            JMFRelay.OnChangeRemainGold += OnChangeRemainGold;
        }
        if (JMFUtils.GM.CurrentLevel.puzzleInfos != null)
        {
            if (count >= MAX_COUNT)
            {
                goto Layout;
            }
            // The target count is the length of puzzleInfos. The literal mode PUZZLE must match
            // the string used in OnChangeRemainPuzzle.
            SetTargetInfo(ref count, "PUZZLE", "icon_goal_tickets", JMFUtils.GM.CurrentLevel.puzzleInfos.Length, 1f, false);
            missionInfoList.Add(new MissionInfo(MISSION_TYPE.PUZZLE, false));
            JMFRelay.OnChangeRemainPuzzle += OnChangeRemainPuzzle;
        }
        if (JMFUtils.GM.CurrentLevel.isMovingMoleGame)
        {
            if (count >= MAX_COUNT)
            {
                goto Layout;
            }
            SetTargetInfo(ref count, MISSION_TYPE.MOVING_MOLE.ToString(), "movingmole_closemouth", JMFUtils.GM.CurrentLevel.movingMoleTargetCount, 1f, false);
            missionInfoList.Add(new MissionInfo(MISSION_TYPE.MOVING_MOLE, false));
            JMFRelay.OnChangeRemainCocoaMarshmallow += OnChangeRemainCocoaMarshmallow;
        }
        if (JMFUtils.GM.CurrentLevel.isTwoTwoGame)
        {
            if (count >= MAX_COUNT) goto Layout;

            SetTargetInfo(ref count, "TWOTWO", "twotwo_blue", JMFUtils.GM.CurrentLevel.twoTwoPieceCount, 1f, false);
            JMFRelay.OnChangeRemainTwotwo += OnChangeRemainTwotwo;
        }

        // Lays out only the slots that were filled, also when goals past the four slots were left
        // out; targetMode.Count equals the number of activated slots.
    Layout:
        MissionHelper.SetMissionPosition(multiTargets, targetMode.Count, 1.2f);
    }
    /// <summary>
    /// Shows the single boss goal. It unsubscribes and clears exactly as UpdateMission does, but it
    /// fills only slot 0 through SetBossInfo and does not run the slot layout.
    /// </summary>
    public void UpdateBossMission()
    {
        DeleteEvent();
        targetMode.Clear();
        missionInfoList.Clear();
        SetBossInfo("BOSS", MissionHelper.GetBossSpriteName(Boss.Current.type), JMFUtils.GM.BossHealth);
        missionInfoList.Add(new MissionInfo(MISSION_TYPE.BOSS, false));
    }
    /// <summary>
    /// Sets up slot multiTargets[count] for one goal: it records the mode, sets the icon sprite and
    /// scale, shows the starting count and hides the complete icon. It then moves count up by one,
    /// so the caller's next goal uses the next slot.
    /// </summary>
    public void SetTargetInfo(ref int count, string mode, string iconName, int targetCount, float iconSize, bool isCollectSinkerGame)
    {
        multiTargets[count].SetActive(true);
        targetMode.Add(mode);
        tk2dSprite icon = multiTargets[count].transform.Find("Icon").GetComponent<tk2dSprite>();
        // An empty icon name hides the icon object but still fills the slot and its count.
        if (iconName != string.Empty)
        {
            icon.SetSprite(iconName);
            icon.scale = Vector3.one * iconSize;
            icon.gameObject.SetActive(true);
        }
        else
        {
            icon.gameObject.SetActive(false);
        }
        TextMeshPro tmp = multiTargets[count].transform.Find("Count").GetComponent<TextMeshPro>();
        tmp.text = targetCount.ToString();
        tmp.gameObject.SetActive(true);

        // The complete icon is hidden on every setup, so a slot left completed by an earlier goal
        // starts out plain.
        GameObject completeIcon = multiTargets[count].transform.Find("CompleteIcon").gameObject;
        completeIcon.SetActive(false);
        // The Fonduechoco child is looked up under the icon, so it is switched on or off even when
        // the icon itself is hidden.
        GameObject fonduechoco = icon.transform.Find("Fonduechoco").gameObject;
        fonduechoco.SetActive(isCollectSinkerGame);
        ++count;
    }
    /// <summary>
    /// Does the same setup as SetTargetInfo but takes no target count. The count text is left empty
    /// until the first SetMissionItem call for this mode writes a number.
    /// </summary>
    public void SetTargetOnlyPawsMissionInfo(ref int count, string mode, string iconName, float iconSize, bool isCollectSinkerGame)
    {
        multiTargets[count].SetActive(true);
        targetMode.Add(mode);
        tk2dSprite icon = multiTargets[count].transform.Find("Icon").GetComponent<tk2dSprite>();
        if (iconName != string.Empty)
        {
            icon.SetSprite(iconName);
            icon.scale = Vector3.one * iconSize;
            icon.gameObject.SetActive(true);
        }
        else
        {
            icon.gameObject.SetActive(false);
        }

        TextMeshPro tmp = multiTargets[count].transform.Find("Count").GetComponent<TextMeshPro>();
        tmp.text = string.Empty;
        tmp.gameObject.SetActive(true);

        GameObject completeIcon = multiTargets[count].transform.Find("CompleteIcon").gameObject;
        completeIcon.SetActive(false);
        GameObject fonduechoco = icon.transform.Find("Fonduechoco").gameObject;
        fonduechoco.SetActive(isCollectSinkerGame);

        ++count;
    }
    /// <summary>
    /// Uses slot 0 directly. It neither activates the slot nor moves a counter forward, and it adds
    /// the mode with no layout step.
    /// </summary>
    public void SetBossInfo(string mode, string iconName, int targetCount)
    {
        targetMode.Add(mode);

        tk2dSprite icon = multiTargets[0].transform.Find("Icon").GetComponent<tk2dSprite>();
        // Resets the BossProgress component found under this object's Progress child whenever the
        // boss goal is set up.
        BossProgress progress = transform.Find("Progress").GetComponent<BossProgress>();
        progress.SetProgress();

        // An empty icon name raises an assert and then hides the icon. The boss goal cannot show
        // without a sprite.
        if (iconName != string.Empty)
        {
            icon.SetSprite(iconName);
            icon.gameObject.SetActive(true);
        }
        else
        {
            Debugger.Assert(false, "Misson.cs iconName is empty");
            icon.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// True when a slot was registered under exactly this mode string by the most recent setup
    /// call.
    /// </summary>
    public bool IsContainTarget(string itemName)
    {
        return targetMode.Contains(itemName);
    }
    /// <summary>
    /// World position of the Icon child of the slot for this mode, or Vector3.zero when that child
    /// is missing. itemName must be a registered mode, because the slot returned by GetTargetObject
    /// is used without a null check.
    /// </summary>
    public Vector3 GetTargetPosition(string itemName)
    {
        Vector3 pos = Vector3.zero;
        GameObject go = GetTargetObject(itemName);
        Transform icon = go.transform.Find("Icon");
        if (icon != null)
        {
            pos = icon.transform.position;
        }    
        return pos;
    }

    /// <summary>
    /// Icon sprite of the slot for this mode. As with GetTargetPosition, the mode must be
    /// registered in targetMode.
    /// </summary>
    public tk2dSprite GetTargetIcon(string itemName)
    {
        GameObject go = GetTargetObject(itemName);

        return go.transform.Find("Icon").GetComponent<tk2dSprite>();
    }

    /// <summary>
    /// Removes every handler that UpdateMission may have attached, one event at a time. Each
    /// removal runs only when the event has at least one subscriber.
    /// </summary>
    public void DeleteEvent()
    {
        if (JMFRelay.OnChangeRemainShadeForDisplay != null)
        {
            JMFRelay.OnChangeRemainShadeForDisplay -= OnChangeRemainShade;
        }
        if (JMFRelay.OnChangeRemainCaramel != null)
        {
            JMFRelay.OnChangeRemainCaramel -= OnChangeRemainCaramel;
        }
        if (JMFRelay.OnChangeRemainCage != null)
        {
            JMFRelay.OnChangeRemainCage -= OnChangeRemainCage;
        }
        if (JMFRelay.OnChangeRemainSnow != null)
        {
            JMFRelay.OnChangeRemainSnow -= OnChangeRemainFixedMultiBlocker;
        }
        if (JMFRelay.OnChangeRemainIcing != null)
        {
            JMFRelay.OnChangeRemainIcing -= OnChangeRemainColorBlocker;
        }
        if (JMFRelay.OnChangeRemainTimeBomb != null)
        {
            JMFRelay.OnChangeRemainTimeBomb -= OnChangeRemainTimeBomb;
        }
        if (JMFRelay.OnChangeRemainMystery != null)
        {
            JMFRelay.OnChangeRemainMystery -= OnChangeRemainRandomChanger;
        }
        if (JMFRelay.OnChangeRemainCake != null)
        {
            JMFRelay.OnChangeRemainCake -= OnChangeRemainCake;
        }
        if (JMFRelay.OnChangeRemainBurstCake != null)
        {
            JMFRelay.OnChangeRemainBurstCake -= OnChangeRemainBurstCake;
        }
        if (JMFRelay.OnChangeRemainChameleon != null)
        {
            JMFRelay.OnChangeRemainChameleon -= OnChangeRemainChameleon;
        }
        if (JMFRelay.OnCollectJewel != null)
        {
            JMFRelay.OnCollectJewel -= OnCollectJewel;
        }
        if (JMFRelay.OnCollectTreasureForDisplay != null)
        {
            JMFRelay.OnCollectTreasureForDisplay -= OnCollectSinkerForDisplay;
        }
        if (JMFRelay.OnCollectSpecialJewel != null)
        {
            JMFRelay.OnCollectSpecialJewel -= OnCollectSpecialJewel;
        }
        if (JMFRelay.OnCollectBlockerForDisplay != null)
        {
            JMFRelay.OnCollectBlockerForDisplay -= OnCollectBlockerForDisplay;
        }
        // Both the climber and paws handlers are removed from the shared penguin event. This
        // covers a level that set up either goal or both.
        if (JMFRelay.OnChangeRemainPenguinForDisplay != null)
        {
            JMFRelay.OnChangeRemainPenguinForDisplay -= OnChangeRemainClimberForDisplay;
            JMFRelay.OnChangeRemainPenguinForDisplay -= OnChangeRemainPawsForDisplay;
        }
        if (JMFRelay.OnChangeRemainPie != null)
        {
            JMFRelay.OnChangeRemainPie -= OnChangeRemainPie;
        }
        if (JMFRelay.OnChangeRemainGold != null)
        {
            JMFRelay.OnChangeRemainGold -= OnChangeRemainGold;
        }
        if (JMFRelay.OnChangeRemainPuzzle != null)
        {
            JMFRelay.OnChangeRemainPuzzle -= OnChangeRemainPuzzle;
        }
        if (JMFRelay.OnChangeRemainCocoaMarshmallow != null)
        {
            JMFRelay.OnChangeRemainCocoaMarshmallow -= OnChangeRemainCocoaMarshmallow;
        }
        if (JMFRelay.OnChangeRemainTwotwo != null)
        {
            JMFRelay.OnChangeRemainTwotwo -= OnChangeRemainTwotwo;
        }
    }
    #region event
    /// <summary>
    /// Each handler below turns a relay event into the mode string that UpdateMission registered
    /// for it and passes the remaining count to SetMissionItem. A handler whose slot is not shown
    /// returns without doing anything.
    /// </summary>
    private void OnChangeRemainShade()
    {
        SetMissionItem(MISSION_TYPE.UNDER_LAYER.ToString(), JMFUtils.GM.UnderLayerCount);
    }
    private void OnChangeRemainCaramel(int caramelCount)
    {
        SetMissionItem(MISSION_TYPE.INCREASER.ToString(), caramelCount);
    }
    /// <summary>
    /// The BLOCKER_TYPE name is the mode string registered in the blocker loop of UpdateMission.
    /// </summary>
    private void OnCollectBlockerForDisplay(BLOCKER_TYPE type, int remainCount)
    {
        SetMissionItem(type.ToString(), remainCount);
    }
    /// <summary>
    /// The SINKER_TYPE name is the mode string registered in the sinker loop of UpdateMission.
    /// </summary>
    private void OnCollectSinkerForDisplay(SINKER_TYPE type, int remainCount)
    {
        SetMissionItem(type.ToString(), remainCount);
    }
    private void OnChangeRemainCage(int cageCount)
    {
        SetMissionItem(MISSION_TYPE.CAGE.ToString(), cageCount);
    }
    private void OnChangeRemainFixedMultiBlocker(int remainCount)
    {
        SetMissionItem(MISSION_TYPE.FIXED_MULTI_BLOCKER.ToString(), remainCount);
    }
    private void OnChangeRemainColorBlocker(int remainCount)
    {
        SetMissionItem(MISSION_TYPE.COLOR_BLOCKER.ToString(), remainCount);
    }
    private void OnChangeRemainTimeBomb(int remainCount)
    {
        SetMissionItem(MISSION_TYPE.TIMEBOMB.ToString(), remainCount);
    }
    private void OnChangeRemainRandomChanger(int remainCount)
    {
        SetMissionItem(MISSION_TYPE.RANDOM_CHANGER.ToString(), remainCount);
    }
    private void OnChangeRemainCake(int remainCount)
    {
        SetMissionItem(MISSION_TYPE.BIG_BLOCKER.ToString(), remainCount);
    }
    private void OnChangeRemainBurstCake(int remainCount)
    {
        SetMissionItem(MISSION_TYPE.BIG_BURST_BLOCKER.ToString(), remainCount);
    }
    private void OnChangeRemainChameleon(int remainCount)
    {
        SetMissionItem(MISSION_TYPE.CHAMELEON.ToString(), remainCount);
    }
    private void OnChangeRemainPie(int remainCount)
    {
        SetMissionItem(MISSION_TYPE.MULTI_COLOR_BLOCKER.ToString(), remainCount);
    }
    private void OnChangeRemainGold(int remainCount)
    {
        SetMissionItem(MISSION_TYPE.HIDDEN_BLOCK.ToString(), remainCount);
    }
    private void OnChangeRemainPuzzle(int remainCount)
    {
        SetMissionItem("PUZZLE", remainCount);
    }
    /// <summary>
    /// index is cast to COLOR_TYPE and added after BLOCK_, so an index of the red colour gives the
    /// mode BLOCK_RED.
    /// </summary>
    private void OnCollectJewel(int index, int remainCount)
    {
        SetMissionItem("BLOCK_" + (COLOR_TYPE)index, remainCount);
    }
    /// <summary>
    /// The SJ_COMBINE_TYPE is added after BOOSTER_, matching the mode built in the booster loop.
    /// </summary>
    private void OnCollectSpecialJewel(SJ_COMBINE_TYPE type, int remainCount)
    {
        SetMissionItem("BOOSTER_" + type, remainCount);
    }
    private void OnChangeRemainClimberForDisplay(int remainCount)
    {
        SetMissionItem(MISSION_TYPE.CLIMBER.ToString(), remainCount);
    }
    private void OnChangeRemainPawsForDisplay(int remainCount)
    {
        SetMissionItem(MISSION_TYPE.PAWS.ToString(), remainCount);
    }
    private void OnChangeBossHealth(int health, int matchColor)
    {
        SetMissionItem(MISSION_TYPE.BOSS.ToString(), health);
    }
    private void OnChangeRemainCocoaMarshmallow(int remainCount)
    {
        SetMissionItem(MISSION_TYPE.MOVING_MOLE.ToString(), remainCount);
    }
    private void OnChangeRemainTwotwo(int remainCount)
    {
    }
    #endregion
    /// <summary>
    /// Shared update path for every goal event. If no slot has this mode, it returns before any
    /// change. Otherwise it writes the count and pulses the count text and the slot. When the count
    /// reaches zero it swaps the count for the complete icon and marks matching MissionInfo entries
    /// cleared.
    /// </summary>
    private void SetMissionItem(string targetName, int remainCount)
    {
        GameObject go = GetTargetObject(targetName);
        if (go == null)
        {
            return;
        }
        // Negative counts are clamped, so a remaining count of -2 is shown and treated as 0 and
        // completes the goal.
        remainCount = Mathf.Max(0, remainCount);
        TextMeshPro tmp = go.transform.Find("Count").GetComponent<TextMeshPro>();
        GameObject completeIcon = go.transform.Find("CompleteIcon").gameObject;
        tmp.text = remainCount.ToString();
        // The count text and the whole slot are pulsed separately. Each tween uses its object's
        // own instance id, so the two do not cancel each other.
        AnimateGain(tmp.gameObject);
        AnimateGain(go);
        if (remainCount <= 0)
        {
            completeIcon.SetActive(true);
            tmp.gameObject.SetActive(false);
            AnimateGain(completeIcon);
            // An entry is marked cleared only when its MISSION_TYPE name equals this mode string
            // exactly. Assigning isCleared through the foreach variable compiles only because
            // MissionInfo is a reference type, so the change is made to the object stored in the
            // list.
            foreach (var missionInfo in missionInfoList)
            {
                if (targetName == missionInfo.missionType.ToString())
                {
                    missionInfo.isCleared = true;
                }
            }
        }
    }
    /// <summary>
    /// Returns the slot for a mode, or null when the mode is unknown or its index is beyond the
    /// slot array.
    /// </summary>
    private GameObject GetTargetObject(string mode)
    {
        int index = GetTargetIndexByMode(mode);
        if (index == -1 || index > multiTargets.Length - 1)
        {
            return null;
        }
        return multiTargets[index];
    }
    /// <summary>
    /// Linear search that returns the first index whose mode equals the argument exactly, or -1
    /// when none does.
    /// </summary>
    private int GetTargetIndexByMode(string mode)
    {
        for (int i = 0; i < targetMode.Count; i++)
        {
            if (targetMode[i] == mode)
            {
                return i;
            }
        }
        return -1;
    }
    public static List<object> twotwoCandidateList = new List<object>();
    /// <summary>
    /// Static, so one list is shared by every Mission instance. Each UpdateMission or
    /// UpdateBossMission call clears it and fills it again.
    /// </summary>
    public static List<MissionInfo> missionInfoList = new List<MissionInfo>();

    /// <summary>
    /// Returns true only when none of the listed goal flags is set, including the boss flag. The
    /// puzzle, moving mole and two-two goals are not among the flags it checks.
    /// </summary>
    private bool IsBasicMode()
    {
        if (JMFUtils.GM.CurrentLevel.isClearUnderLayerGame)
        {
            return false;
        }
        if (JMFUtils.GM.CurrentLevel.isClearIncreaserGame)
        {
            return false;
        }
        if (JMFUtils.GM.CurrentLevel.isClearBlockerGame)
        {
            return false;
        }
        if (JMFUtils.GM.CurrentLevel.isClearCageGame)
        {
            return false;
        }
        if (JMFUtils.GM.CurrentLevel.isClearFixedMultiBlocker)
        {
            return false;
        }
        if (JMFUtils.GM.CurrentLevel.isClearColorMatchBlocker)
        {
            return false;
        }
        if (JMFUtils.GM.CurrentLevel.isClearMoveBombGame)
        {
            return false;
        }
        if (JMFUtils.GM.CurrentLevel.isClearRandomChangerGame)
        {
            return false;
        }
        if (JMFUtils.GM.CurrentLevel.isClearNormalBlockGame)
        {
            return false;
        }
        if (JMFUtils.GM.CurrentLevel.isCollectSinkerGame)
        {
            return false;
        }
        if (JMFUtils.GM.CurrentLevel.isCollectBoosterGame)
        {
            return false;
        }
        if (JMFUtils.GM.CurrentLevel.isClearClimberGame)
        {
            return false;
        }
        if (JMFUtils.GM.CurrentLevel.isBossGame)
        {
            return false;
        }
        if (JMFUtils.GM.CurrentLevel.isClearBigBlokcerGame)
        {
            return false;
        }
        if (JMFUtils.GM.CurrentLevel.isClearChameleonGame)
        {
            return false;
        }
        if (JMFUtils.GM.CurrentLevel.isClearMultiColorBlocker)
        {
            return false;
        }
        if (JMFUtils.GM.CurrentLevel.isClearHiddenPiece)
        {
            return false;
        }
        if (JMFUtils.GM.CurrentLevel.isPawsuseLevel)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Plays a short scale pulse on the object and returns the tween.
    /// </summary>
    private Tweener AnimateGain(GameObject go)
    {
        Debugger.Assert(go != null, "Mission.AnimateGain : go is null");
        // Finishes any running pulse on this object before a new one starts. Because two yoyo
        // loops end at the starting scale, rapid updates restart from the rest scale instead of
        // stacking on an enlarged one.
        HOTween.Complete(go.GetInstanceID());

        // Scales to 1.5 times Vector3.one in 0.2 seconds and then back, about 0.4 seconds in
        // total. The tween is tagged with the instance id that HOTween.Complete uses above.
        TweenParms parms = new TweenParms().Prop("localScale", Vector3.one * 1.5f)
                                            .IntId(go.GetInstanceID())
                                            .Loops(2, LoopType.Yoyo)
                                            .Ease(EaseType.Linear);
        return HOTween.To(go.transform, 0.2f, parms);
    }
}
