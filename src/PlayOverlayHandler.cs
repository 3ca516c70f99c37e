/*
 * Runs the in-game overlay of a match-three level: the item buttons, level and mission headers,
 * combo words, board masks and the flying mission-item animation. OnEnterUIOveray subscribes to
 * the board's JMFRelay events and wallet changes, and OnLeaveUIOveray removes them, so the two
 * calls must come in pairs. A tapped item button sets the Equipment property, which updates the
 * highlight and the board mask. A later panel click then spends the item through one of the Use
 * methods and clears Equipment again. Pooled objects such as masks and flying mission icons are
 * taken from BMPool and given back to it here.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Data;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using PriveLio.Diagnostics;

public class PlayOverlayHandler : MonoBehaviour, IUIOverlay, IHandlerBase
{
	
	#region Interfaces.
	public Camera cam;
	public Mission mission;
	public Mission bossMission;
	public Transform effects;
	public GameObject boardMask;
	public TMPro.TextMeshPro itemText;
	public ItemButton[] itemButtons;
	public TMPro.TextMeshPro levelNumber;
	public TMPro.TextMeshPro globalLevelNumber;
	public GameObject warningMessage;
	public GameObject maskRoot;
	public tk2dUIMask missionMask;
	public TimeOrMove moveRoot;
	public GameObject effectPosition;
	public SpecialOfferManager specialOfferProgress;
	public GameObject TopMissionUI;
	public GameObject BottomBarUI;
	

	#endregion
	/// <summary>
	/// Masks built by UpdateMaskPositionAndSize; they are returned to BMPool there before a rebuild
	/// and again in OnDisable.
	/// </summary>
	private List<tk2dUIMask> masks = new List<tk2dUIMask>();
	
	#region Private fields
	/// <summary>
	/// Fixed item orders per board mode; ArrangeItemButtons reads only the first three entries of
	/// the array it picks, so each array needs at least three items.
	/// </summary>
	private readonly GAME_ITEM[] penguinModeItems = new GAME_ITEM[]{
		GAME_ITEM.HAMMER,
		GAME_ITEM.HONEY_BRUSH,
		GAME_ITEM.HONEY_STICK, 
		GAME_ITEM.CHANGE_LOLLIPOP,
		GAME_ITEM.MYSTIC_POWDER
	};
	private readonly GAME_ITEM[] backlayersModeItems = new GAME_ITEM[]{
		GAME_ITEM.HAMMER,
		GAME_ITEM.HONEY_BRUSH,
		GAME_ITEM.HONEY_STICK, 
		GAME_ITEM.MAGIC_WAND,
		GAME_ITEM.CHANGE_LOLLIPOP
	};
	private readonly GAME_ITEM[] etcModeItems = new GAME_ITEM[]{
		GAME_ITEM.HONEY_BRUSH,
		GAME_ITEM.HONEY_STICK,
		GAME_ITEM.MAGIC_WAND,
		GAME_ITEM.CHANGE_LOLLIPOP,
		GAME_ITEM.MYSTIC_POWDER
	};
	private readonly GAME_ITEM[] bossModeItems = new GAME_ITEM[]{
		GAME_ITEM.HAMMER,
		GAME_ITEM.HONEY_BRUSH,
		GAME_ITEM.HONEY_STICK,
		GAME_ITEM.MAGIC_WAND,
		GAME_ITEM.MYSTIC_POWDER
	};
	private readonly GAME_ITEM[] SharkModeItems = new GAME_ITEM[]{
		GAME_ITEM.HAMMER,
		GAME_ITEM.HONEY_BRUSH, 
		GAME_ITEM.CHANGE_LOLLIPOP
	};
	/// <summary>
	/// Backing field of Equipment; writing it directly, as ResetToggleItem does, skips every UI
	/// update the setter performs.
	/// </summary>
	public GAME_ITEM equipment;
	private GAME_ITEM Equipment {
		get {
			return this.equipment;
		}
		// Setting the same value returns at once, so clearing an already empty slot is cheap and
		// repeated clears from events cost nothing.
		set {
			if(this.equipment == value) {
				return;
			}
			this.equipment = value;

			JMFUtils.GM.StopSuggestPiece();
			
			// The board mask is shown whenever any item is held and hidden only for NONE.
			ShowBoardMask(this.equipment != GAME_ITEM.NONE);
			
			Vector3 vec;
			switch(this.equipment) {
			case GAME_ITEM.NONE:
				// itemToggleButtons runs parallel to itemButtons, built in Awake, so index i
				// refers to the same button in both arrays.
				for(int i = 0, length = itemButtons.Length; i < length; i++) {
					vec = itemButtons[i].transform.localPosition;
					vec.z = 0;
					itemButtons[i].transform.localPosition = vec;
					itemToggleButtons[i].IsOn = false;
				}
				itemText.text = string.Empty;
				break;
			case GAME_ITEM.HAMMER:
				itemText.text = "Hammer";
				break;
			case GAME_ITEM.HONEY_BRUSH:
				itemText.text = "Honey Brush";
				break;
			case GAME_ITEM.HONEY_STICK:
				itemText.text = "Honey Stick";
				break;
			case GAME_ITEM.MAGIC_WAND:
				itemText.text = "Magic Wand";
				break;
			case GAME_ITEM.CHANGE_LOLLIPOP:
				itemText.text = "Change Lollipop";
				break;
			case GAME_ITEM.MYSTIC_POWDER:
				itemText.text = "Mystic Powder";
				break;
			}
			
			// Only the first button whose itemType matches is pushed to z -10 to draw it in front;
			// the NONE branch puts every button back to z 0.
			if(this.equipment != GAME_ITEM.NONE) {
				for(int i = 0, length = itemButtons.Length; i < length; i++) {
					if(itemButtons[i].itemType == this.equipment) {
						vec = itemButtons[i].transform.localPosition;
						vec.z = -10;
						itemButtons[i].transform.localPosition = vec;
						break;
					}
				}
			}
		}
	}
	#endregion
	
	public tk2dSprite targetIcon;

	#region Awake/Destroy
	private void Awake()
	{
		Director.InspectPublicField(this);
		// The toggle array must exist before anything reads Equipment or ResetToggleItem, because
		// both index it.
		this.itemToggleButtons = new tk2dUIToggleButton[itemButtons.Length];
		OnTopMissionUI(false);
		for(int i = 0, length = itemButtons.Length; i < length; i++) {
			this.itemToggleButtons[i] = itemButtons[i].GetComponent<tk2dUIToggleButton>();
		}
		// Registers this overlay as the collector callback, so every collected mission piece is
		// routed through AnimateGainMissionItem.
		MissionCollectManager.MissionCollecting = AnimateGainMissionItem;
	}
	#endregion

	#region Implements.
	/// <summary>
	/// Do the data exchange for the components in this object.
	/// </summary>
	public void DoDataExchange() {
	}
	/// <summary>
	/// One-shot request consumed in OnGameReady: if set, the extra-moves effect plays once and the
	/// flag is cleared.
	/// </summary>
	public bool bAddExtraMoveEffectFlag;

	public void OnTopMissionUI(bool bVisble)
	{
		TopMissionUI.SetActive(bVisble);
	}

	public void OnBottomMissionUI(bool bVisble)
	{
		BottomBarUI.SetActive(bVisble);
	}


	/// <summary>
	/// Enter into UI overay.
	/// </summary>
	public void OnEnterUIOveray(object param) {
		// The shown level number comes from subtutoriallevel applied to the global index, not the
		// index itself.
		JMFUtils.GM.CurPlayLevel = subtutoriallevel(JMFUtils.GM.CurrentLevel.GlobalIndex);
		// Each += adds one more handler to the multicast delegate, so entering twice without
		// leaving would run every handler twice per event.
		JMFRelay.OnClickPanel += OnClickPanel;
		JMFRelay.OnClickPiece += OnClickPiece;
		JMFRelay.OnFinishCombo += OnFinishCombo;
		JMFRelay.OnShuffle += OnShuffle;
		JMFRelay.OnGameOver += OnGameOver;
		JMFRelay.OnStartBonus += OnStartBonus;
		JMFRelay.OnPlayerMove += OnPlayerMove;
		
		PriveLio.Wallet.itemChangedCallback += this.OnChangedItem;
		
		this.missionMask.gameObject.SetActive(false);

		FixedBoosterCharicSize();


	}

	void FixedBoosterCharicSize()
	{
		Debug.Log("Camera.main.aspect :" + Camera.main.aspect);

		// Only wider screens move and shrink the booster object: 9:16 (0.5625) keeps the default,
		// 3:4 (0.75) gets position (5, -0.74) and scale 0.8.
		if( 0.58f < Camera.main.aspect && boosterCharicSize != null)
		{
			boosterCharicSize.transform.localPosition = new Vector3(5, -0.74f, 0);
			boosterCharicSize.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
		}
	}

	/// <summary>
	/// Leave from UI overay.
	/// </summary>
	public void OnLeaveUIOveray() {
		JMFRelay.OnClickPanel -= OnClickPanel;
		JMFRelay.OnClickPiece -= OnClickPiece;
		JMFRelay.OnFinishCombo -= OnFinishCombo;
		JMFRelay.OnShuffle -= OnShuffle;
		JMFRelay.OnGameOver -= OnGameOver;
		JMFRelay.OnStartBonus -= OnStartBonus;
		JMFRelay.OnPlayerMove -= OnPlayerMove;

		PriveLio.Wallet.itemChangedCallback -= this.OnChangedItem;
		
		// Clears the held item before leaving so the mask and toggles are not left active for the
		// next time the overlay opens.
		ResetToggleItem();

		this.mission.DeleteEvent();
		this.bossMission.DeleteEvent();
	}
	
	public void ResetToggleItem() {
		// Assigns the backing field, so StopSuggestPiece, the text reset and the button depth
		// reset in the setter do not run; the toggles and mask are reset by hand below.
		this.equipment = GAME_ITEM.NONE;
		for(int i = 0, length = itemToggleButtons.Length; i < length; i++) {
			itemToggleButtons[i].IsOn = false;
		}
		
		ShowBoardMask(false);
	}
	
	public GameObject boosterCharicSize;
	public GameObject PosMoveCountObj;

	private void OnChangedItem(PriveLio.InventoryItem item, int count)
	{
		// Any wallet change, whatever the item, refreshes every button's count.
		UpdateItems();
	}
	#endregion
	
	public GameObject ReadyBoosterEffectStartPoint;
	
	#region Public/internal methods
	/// <summary>
	/// On game is ready to play.(from IN_READY)
	/// </summary>
	public void OnGameReady(int number)
	{
		this.globalLevelNumber.gameObject.SetActive(false);

		//시작 무브 추가 상점 등록시 처리 
		if (bAddExtraMoveEffectFlag)
		{
			// The effect object is reset to its local origin before the tween reads its world
			// position as the start point.
			ReadyBoosterEffectStartPoint.SetActive (true);
			ReadyBoosterEffectStartPoint.transform.localPosition = Vector3.zero;
			ReadyAddExtraMovesEffect ();
			bAddExtraMoveEffectFlag = false;
		}

		// Boss levels show bossMission and hide both the level header and the normal mission;
		// other levels do the reverse.
		if(JMFUtils.GM.CurrentLevel.isBossGame)
		{
			this.levelNumber.gameObject.SetActive(false);
			this.mission.gameObject.SetActive(false);
			this.bossMission.gameObject.SetActive(true);
			this.bossMission.UpdateBossMission();
		}
		else
		{
			this.levelNumber.gameObject.SetActive(true);
			this.levelNumber.text = string.Format("LEVEL {0}", JMFUtils.GM.CurPlayLevel );
			this.mission.gameObject.SetActive(true);
			this.bossMission.gameObject.SetActive(false);
			
			this.mission.UpdateMission();

		}

		if(JMFUtils.GM.CurrentLevel.isSpecialItemOfferGame)
		{
			this.specialOfferProgress.gameObject.SetActive(true);
			this.specialOfferProgress.Init();
		}
		else
		{
			this.specialOfferProgress.gameObject.SetActive(false);
		}
	}
	
	private void OnClickPanel(Point pt) {
		
		// These flags are set on every panel click, before any item check below can return.
		JMFUtils.GM.SetAvailableDestroyForLavaCake();
		JMFUtils.GM.SetAvailableDestroyForPancakeFountain();
		JMFUtils.GM.SetAvailableDestroyForBoss();

		
		// Lollipop, powder and hammer are not applied here; the public UseChangeLollipop,
		// UseMysticPowder and UseHammer spend those items.
		if(this.Equipment == GAME_ITEM.CHANGE_LOLLIPOP) {
			return ;
		}
		
		if(this.Equipment == GAME_ITEM.MYSTIC_POWDER) {
			return ;
		}

		if(this.Equipment == GAME_ITEM.HAMMER) {
			return ;	
		}
		
		Board bd = JMFUtils.GM[pt];
		// Empty panels and a board still in motion return before anything is spent, and the held
		// item stays equipped.
		if(bd.PND is EmptyPanel)	return;
		if(!JMFUtils.GM.IsAllBoardStable)	return;
		
		Debugger.Assert(pt.X >= 0 && pt.Y >= 0, "PlayOverlayHandler.OnClickPanel : pt is " + pt);
		
		// With no item held none of the cases match, but UpdateItems still runs and the NONE
		// assignment is a no-op.
		switch(this.Equipment) {
		case GAME_ITEM.HONEY_BRUSH:
			UseHoneyBrush(pt);
			break;
		case GAME_ITEM.HONEY_STICK:
			UseHoneyStick(pt);
			break;
		case GAME_ITEM.MAGIC_WAND:
			UseMagicWand(pt);
			break;
		}
		
		UpdateItems();
		Equipment = GAME_ITEM.NONE;
	}

	public void OnClickCount(tk2dUIItem item)
	{
	}
	
	public void UseHammer(Point pt) {
		Debugger.Assert(pt.X >= 0 && pt.Y >= 0, "PlayOverlayHandler.UseHammer : pt is " + pt);
		
		PriveLio.Wallet.Use("hammer", 1, null);
		JMFUtils.GM.UseItemCnt++;
		Board bd = JMFUtils.GM[pt];
		bd.Hit(1.2f, GAME_ITEM.HAMMER);
		
		// Relies on a scene object named "item_hammer"; its z is lowered by one so the effect
		// draws in front of it.
		Vector3 startPos = GameObject.Find("item_hammer").transform.position;
		startPos.z--;
		// Moves the board cell's world position into this overlay's frame by subtracting the scene
		// offset plus camera offset, less this overlay's own position.
		Vector3 endPos = JMFUtils.GM[pt].Position - (Scene.CurrentScene().gameObject.transform.position + Scene.SceneCamera.transform.localPosition - this.transform.position);
		endPos.z--;
				
		EffectManager.ins.ShowHammerCrushEffect(startPos, endPos);

		Scene.CurrentScene().SendMessage ("MarkOnUseItem", "Hammer" );
		
		UpdateItems();
		Equipment = GAME_ITEM.NONE;
	}
	
	private void UseHoneyBrush(Point pt,float delayTime=0.1f) {
		Debugger.Assert(pt.X >= 0 && pt.Y >= 0, "PlayOverlayHandler.UseHoneyBrush : pt is " + pt);
		
		PriveLio.Wallet.Use("honey_brush", 1, null);
		JMFUtils.GM.UseItemCnt++;

		Board bd = JMFUtils.GM[pt];
		
		List<Board> usedBoards = new List<Board>();
		List<Board> burstCakes = new List<Board>();
		
		// The tapped board is hit in the LEFT pass; the RIGHT pass starts on it too but skips it
		// because it is already in usedBoards.
		GetBoardByDirection(ref usedBoards, bd, JMF_DIRECTION.LEFT, 1.6f, 0.00f, GAME_ITEM.HONEY_BRUSH, ref burstCakes);
		GetBoardByDirection(ref usedBoards, bd, JMF_DIRECTION.RIGHT, 1.6f, 0.00f, GAME_ITEM.HONEY_BRUSH, ref burstCakes);
		
		Board minBd, maxBd;
		minBd = maxBd = bd;
		
		// The span passed to the effect is the column distance between the outermost boards hit: a
		// tap at X 3 that reaches X 0 and X 7 gives 7.
		for(int i = 0, length = usedBoards.Count; i < length; i++) {
			if(minBd.X > usedBoards[i].X) {
				minBd = usedBoards[i];
			}
			if(maxBd.X < usedBoards[i].X) {
				maxBd = usedBoards[i];
			}
		}
		
		EffectManager.ins.NewCrushBlocksUsingIngameBlueLineBreaker(bd.Position, maxBd.X - minBd.X, true, 0.8f );
		BMSoundHelper.Play("line", false, 1f);

		Scene.CurrentScene().SendMessage ("MarkOnUseItem", "HoneyBrush" );

	}
	
	private void UseHoneyStick(Point pt,float delayTime=0.1f) {
		Debugger.Assert(pt.X >= 0 && pt.Y >= 0, "PlayOverlayHandler.UseHoneyStick : pt is " + pt);
		
		PriveLio.Wallet.Use("honey_stick", 1, null);
		JMFUtils.GM.UseItemCnt++;

		Board bd = JMFUtils.GM[pt];
		
		List<Board> usedBoards = new List<Board>();
		List<Board> burstCakes = new List<Board>();
		
		GetBoardByDirection(ref usedBoards, bd, JMF_DIRECTION.UP, 1.6f, 0.00f, GAME_ITEM.HONEY_STICK, ref burstCakes);
		GetBoardByDirection(ref usedBoards, bd, JMF_DIRECTION.DOWN, 1.6f, 0.00f, GAME_ITEM.HONEY_STICK, ref burstCakes);
		
		BMSoundHelper.Play("line", false, 1f);

		Scene.CurrentScene().SendMessage ("MarkOnUseItem", "HoneyStick" );
	}
	
	public void UseMysticPowder(List<Point> points) {
		Debugger.Assert(points != null, "PlayOverlayHandler.UseMysticPowder : points is null");
		JMFUtils.GM.SetAvailableDestroyForLavaCake();
		JMFUtils.GM.SetAvailableDestroyForPancakeFountain();
		JMFUtils.GM.SetAvailableDestroyForBoss();
		
		PriveLio.Wallet.Use("mystic_powder", 1, null);
		JMFUtils.GM.UseItemCnt++;
		Scene.CurrentScene().SendMessage ("MarkOnUseItem", "MysticPowder" );


		// Every point is hit with no delay; a point listed twice is hit twice.
		for(int i = 0, length = points.Count; i < length; i++) {
			JMFUtils.GM[points[i]].Hit(0.0f,GAME_ITEM.MYSTIC_POWDER);
		}
		
		UpdateItems();
		Equipment = GAME_ITEM.NONE;
	}
	
	private void UseMagicWand(Point pt,float delayTime=0.1f) {
		Debugger.Assert(pt.X >= 0 && pt.Y >= 0, "PlayOverlayHandler.UseMagicWand : pt is " + pt);
		
		Board bd = JMFUtils.GM[pt];
		// The wand is spent only when the tapped cell holds a matchable piece, so tapping a
		// blocker or an empty cell costs nothing and leaves it equipped.
		if(bd.Piece == null || bd.Piece.PD == null || !bd.Piece.IsMatchable()) {
			return;
		}
		
		PriveLio.Wallet.Use("magic_wand", 1, null);
		JMFUtils.GM.UseItemCnt++;
		int idx = bd.ColorIndex; // CAUTION
		
		// Every filled, matchable board sharing the tapped colour is hit, the tapped one included,
		// each with the same delay.
		foreach(Board iter in JMFUtils.GM.Boards) {
			if(!iter.IsFilled)	continue;
			if(!iter.Piece.IsMatchable())	continue;
			if (iter.Piece.ColorIndex != idx) continue;
			
			EffectManager.ins.ShowEffect(iter.Position, "Change_block", 1.0f);
			iter.Hit(delayTime,GAME_ITEM.MYSTIC_POWDER);
		}
		
		

		BMSoundHelper.Play("snow_attack", false, 1f);
		BMSoundHelper.Play("combo1", false, 1f);
		Scene.CurrentScene().SendMessage ("MarkOnUseItem", "MagicWand" );
	}
	
	/// <summary>
	/// Only spends the lollipop, records its use and clears the selection; it does not change the
	/// board itself.
	/// </summary>
	public void UseChangeLollipop() {
		
		PriveLio.Wallet.Use("change_lollipop", 1, null);
		JMFUtils.GM.UseItemCnt++;
		BMSoundHelper.Play("combo1", false, 1f);
		Scene.CurrentScene().SendMessage ("MarkOnUseItem", "ChangeLollipop" );
		UpdateItems();
		Equipment = GAME_ITEM.NONE;
	}
	
	private void OnClickPiece(Point pt) {
		BMSoundHelper.Play("touch", false, 1f);
	}
	
	private void OnFinishCombo(int comboCount) {
		
		// Only combos of 4 or more count: they update the best-combo record and pick a word. 4
		// GOOD, 5 GREAT, 6 FANTASTIC, 7 PERFECT, 8 AWESOME, 9 and up CRAZY.
		if (comboCount < 4)
			return;

		if (comboCount > DataContainer<Root>.Data.gameData.record.BestCombo) {
			DataContainer<Root>.Data.gameData.record.BestCombo = comboCount;
		}
		

		
		WordEffect item = BMPool.GetItem<WordEffect>("WordEffect", this.effects);
		if( comboCount > 8 ) {
			item.ShowWord(WORD_TYPE.CRAZY);
		} else if( comboCount > 7 ) {
			item.ShowWord(WORD_TYPE.AWESOME);
		} else if( comboCount > 6 ) {
			item.ShowWord(WORD_TYPE.PERFECT);
		} else if( comboCount > 5 ) {
			item.ShowWord(WORD_TYPE.FANTASTIC);
		} else if( comboCount > 4 ) {
			item.ShowWord(WORD_TYPE.GREAT);
		} else if( comboCount > 3 ) {
			item.ShowWord(WORD_TYPE.GOOD);
		}

	}
	
	private void OnShuffle() {
		WordEffect item = BMPool.GetItem<WordEffect>("WordEffect", this.effects);
		item.ShowWord(WORD_TYPE.SHUFFLE);
		// Invoke finds the method by name, so renaming PlayShuffle would silently drop the sound,
		// which plays 0.5 s after the word.
		this.Invoke("PlayShuffle", 0.5f);
	}

	private void PlayShuffle() {
		BMSoundHelper.Play("shuffle", false, 1f);
	}

	private void OnDisable() {
		for(int i = 0, length = masks.Count; i < length; i++) {
			BMPool.Abandon(masks[i].gameObject);
		}
		this.masks.Clear();
	}

	/// <summary>
	/// Game over, bonus start and each player move all drop the held item, hiding the board mask.
	/// </summary>
	private int OnGameOver(bool isWin,int grade,int score) {
		Equipment = GAME_ITEM.NONE;
		return 0;
	}
	private void OnStartBonus() {
		Equipment = GAME_ITEM.NONE;
	}
	
	private void OnPlayerMove() {
		Equipment = GAME_ITEM.NONE;
	}
	#endregion

	#region Private methods

	private tk2dUIToggleButton[] itemToggleButtons;
	private void OnClickItem(tk2dUIToggleButton toggle) {
		
		Debugger.Assert(toggle != null, "PlayOverlayHandler.OnClickItem : " + toggle.gameObject.name +" Toggle is null.");
		// Outside PLAY, or while pieces are still moving, the toggle is switched back off so its
		// visual state matches the empty selection.
		if(JMFUtils.GM.State != JMF_GAMESTATE.PLAY || !JMFUtils.GM.IsAllBoardStable) {
			toggle.IsOn = false;
			return;
		}
		
		ItemButton itemButton = toggle.gameObject.GetComponent<ItemButton>();
		// A locked button returns early, before the touch sound.
		if (itemButton.isLocked)
			return;

		GAME_ITEM itemType = itemButton.itemType;
		string itemName = GetItemName(itemType);
	
		if(PriveLio.Wallet.GetItemCount(itemName) > 0) {
			if(toggle.IsOn) {
				Equipment = itemType;
			}else {
				// Switching the lollipop off also removes the colour switcher it set up, before
				// the selection is cleared.
				if(Equipment == GAME_ITEM.CHANGE_LOLLIPOP) {
					ItemUseManager.RemoveColorSwitcher();
				}
				Equipment = GAME_ITEM.NONE;
			}
		}
		else {
			toggle.IsOn = false;
			
			// The game is paused while the buy popup is open; BuyCallback resumes it and refreshes
			// counts.
			JMFUtils.GM.Pause();
			// Enum.Parse needs a BOOST_ITEM_TYPE member with the same name as the GAME_ITEM value,
			// or it throws ArgumentException.
			BOOST_ITEM_TYPE buyItemType = (BOOST_ITEM_TYPE)System.Enum.Parse(typeof(BOOST_ITEM_TYPE), itemType.ToString());
			Scene.ShowPopup("BuyPopup", buyItemType, BuyCallback);
		}
		BMSoundHelper.Play("touch", false, 1f);
	}
	
	private string GetItemName(GAME_ITEM itemType) {
		string itemName = string.Empty;		
		switch(itemType) {
		case GAME_ITEM.HAMMER:
			itemName = "hammer";
			break;
		case GAME_ITEM.HONEY_BRUSH:
			itemName = "honey_brush";
			break;
		case GAME_ITEM.HONEY_STICK:
			itemName = "honey_stick";
			break;
		case GAME_ITEM.MAGIC_WAND:
			itemName = "magic_wand";
			break;
		case GAME_ITEM.CHANGE_LOLLIPOP:
			itemName = "change_lollipop";
			break;
		case GAME_ITEM.MYSTIC_POWDER:
			itemName = "mystic_powder";
			break;
		default:
			Debugger.Assert(true, "PlayOverlayHandler.GetItemName : itemType is null.");
			break;
		}
		return itemName;
	}
	
	private void OnClickPause(tk2dUIItem item) {
		BMSoundHelper.Play("button_click", false, 1f);
		// The click sound plays in any state, but the escape message is sent only during PLAY.
		if(JMFUtils.GM.State != JMF_GAMESTATE.PLAY) {
			return;
		}
		
		Scene.CurrentScene().SendMessage("OnEscape");
	}
	
	private void ShowBoardMask(bool isEnable) {
		this.boardMask.SetActive(isEnable);
	}
	
	/// <summary>
	/// Makes a pooled square mask one cell wide placed on the board cell; the caller keeps it in
	/// masks so it can be returned later.
	/// </summary>
	private tk2dUIMask MakeMaskFor(Board board) {
		Debugger.Assert(board != null, "PlayOverlayHandler.MakeMaskFor : board is null");
		tk2dUIMask mask = BMPool.GetItem<tk2dUIMask>("mask2", this.maskRoot.transform);
		
		mask.size = new Vector2(JMFUtils.GM.Size, JMFUtils.GM.Size);
		mask.transform.localPosition = board.LocalPosition;
		mask.Build();
		
		return mask;
	}
	
	private void BuyCallback(object param) {
		UpdateItems();
		JMFUtils.GM.Resume();
	}

	public void UpdateMaskPositionAndSize(Vector3 camPos, bool isBoardCenterFix, float fixedRate) {
		
		// Old masks go back to the pool first, so calling this again rebuilds the masks rather
		// than adding to them.
		for(int i = 0, length = this.masks.Count; i < length; i++) {
			BMPool.Abandon(this.masks[i].gameObject);
		}
		this.masks.Clear();
		
		List<int> lines = new List<int>();
		foreach(Board bd in JMFUtils.GM.Boards) {		
			// Empty, creator and invisible-obstruction panels get no mask; each other board gets
			// one, and its row is recorded once in lines.
			if(!bd.PND.GetType().Equals(typeof(EmptyPanel)) && !bd.PND.GetType().Equals(typeof(CreatorPanel)) &&
				!bd.PND.GetType().Equals(typeof(CreatorSpiralPanel)) && !bd.PND.GetType().Equals(typeof(CreatorPiecePanel)) &&
				!bd.PND.GetType().Equals(typeof(InvisibleObstructionPanel))) 
			{
				this.masks.Add(MakeMaskFor(bd));
				if(!lines.Contains(bd.PT.Y)) {
					lines.Add(bd.PT.Y);
				}
			}
		}
		
		// Starts from min 8 and max 0; with no masked board they stay unchanged, giving size -3.5
		// and centre 4 below.
		int min = 8;
		int max = 0;
		for(int i = 0, length = lines.Count; i < length; i++) {
			if(min > lines[i]) {
				min = lines[i];
			}
			if(max < lines[i]) {
				max = lines[i];
			}
		}
		
		this.maskRoot.transform.localPosition = new Vector3(0f, -0.13f, 0f);

		
		Vector3 localPos = Vector3.zero;
		
		// Example: rows 2 to 6 give size 2.5 and centre 4, so y is -camPos.y + 2.5 cells; the item
		// text sits one cell above that.
		float size = (max - min + 1) / 2f;
		float center = (min + max) / 2.0f;
		
		localPos.y = -camPos.y + (size + center - 4.0f) * JMFUtils.GM.Size;
		this.itemText.transform.localPosition = new Vector3(localPos.x, localPos.y + JMFUtils.GM.Size, -1.0f);
		this.warningMessage.transform.localPosition = new Vector3(localPos.x, localPos.y, -1.0f);

		if(isBoardCenterFix) {
			Vector3 posxvec;
			posxvec = new Vector3();
			posxvec =	boardMask.transform.localPosition;
			posxvec.x = fixedRate;
			boardMask.transform.localPosition = posxvec;
		}
	}

	/// <summary>
	/// Walks from bd along one direction until the neighbour is null, hitting each new board with
	/// the item; with delayTime 0 every hit starts at startTime.
	/// </summary>
	private void GetBoardByDirection(ref List<Board> boards, Board bd, JMF_DIRECTION direction, float startTime, float delayTime, GAME_ITEM item, ref List<Board> burstCakes) {
		Debugger.Assert(bd != null, "PlayOverlayHandler.GetBoardByDirection : Board is null.");
		Board iter = bd;
		float time = startTime + delayTime;
		while(iter != null) {
			if(iter != null && !(iter.PND is EmptyPanel) && !boards.Contains(iter)) {
				// A burst cake spread over several cells is hit once, through the first cell
				// reached, since its root cake is recorded in burstCakes.
				if(iter.PND is BurstCakePanel) {
					Board cakeBD = (iter.PND as BurstCakePanel).GetRootCake(iter.Panel);
					if(!burstCakes.Contains(cakeBD)) {
						burstCakes.Add(cakeBD);
						boards.Add(iter);
						iter.Hit(time, item);
					}
				}
				else if(iter.PD is BoosterEffectAbsorberPiece) {
					// A booster-absorbing piece stops the walk without being hit, so the line ends
					// before it.
					break;
				}
				else {
					boards.Add(iter);
					iter.Hit(time, item);
				}
			}
			iter = iter[direction];
			time += delayTime;
		}
	}

	#region On button clicked.
	private void OnClickCoin(tk2dUIItem item) {
		// Outside PLAY the coin button does nothing, not even its sound.
		if(JMFUtils.GM.State != JMF_GAMESTATE.PLAY) {
			return;
		}
		
		BMSoundHelper.Play("button_click", false, 1f);
		JMFUtils.GM.Pause();
		
		// The game is paused while the store is open; the popup's callback refreshes item counts
		// and resumes play.
		Scene.ShowPopup("StorePopup", null, delegate(object param) {
			UpdateItems();
			JMFUtils.GM.Resume();
		});
	}

	private void UpdateItems() {
		for(int i = 0; i < itemButtons.Length; i++) {
			itemButtons[i].UpdateItem();
		}
	}
	#endregion

	private void OnClickEdit() {
	}
	
	/// <summary>
	/// Waits 0.8 s and then reports completion, standing in for the flight animation of the bomb
	/// puzzle piece.
	/// </summary>
	private IEnumerator OnCompleteCnt_Bomb2x1( Action Complete )
	{
		yield return new WaitForSeconds(0.8f);

		if (Complete != null)
			Complete();
	}
	public void AnimateGainMissionItem(object obj, Action onComplete) {
		
		Debugger.Assert(obj != null, "PlayOverlayHandler.AnimateGainMissionItem : Items are null.");
		// obj must be an object array holding the collected GameObject at [0] and its mission tag
		// string at [1].
		object[] objs = (object[]) obj;
		GameObject go = (GameObject) objs[0];

		// A tag the mission does not track sends the object back to the pool, and onComplete is
		// never called.
		if(!mission.IsContainTarget((string)objs[1])) {
			BMPool.Abandon(go);
			return;
		}
		
		// Moves the object from the scene camera's view into this overlay's camera: world to
		// screen with one camera, screen to world with the other.
		Vector3 startPos = Scene.SceneCamera.WorldToScreenPoint(go.transform.position);
		Vector3 destPos = cam.ScreenToWorldPoint(startPos);
		
		Vector3 targetPos = Vector3.zero;
		
		Vector3 vtFirstPos = destPos;
		vtFirstPos.z =  targetPos.z - 1.0f;
		targetIcon = null;

		string MissionTag = (string)objs[1];
		bool bSinker = false;

		targetIcon = mission.GetTargetIcon((string)objs[1]);
		//움직이는 대포알처럼 보이게 2차 후처리 
		if (MissionTag == "SINKER_1" || MissionTag == "SINKER_2" || MissionTag == "SINKER_3" || MissionTag == "SINKER_4" || MissionTag == "SINKER_5" ) {
			EffectManager.ins.ShowEffect(go.transform.position, "SinkerCrash", 1.3f);
			bSinker = true;
			tk2dSprite gosprite = go.GetComponent<tk2dSprite>();

			// SINKER_n takes its sprite from icon_SinkerName at index n-1, so that array needs
			// five entries.
			if(MissionTag == "SINKER_1" )		gosprite.spriteName = this.mission.icon_SinkerName[0];
			else if(MissionTag == "SINKER_2" )	gosprite.spriteName = this.mission.icon_SinkerName[1];
			else if(MissionTag == "SINKER_3" )	gosprite.spriteName = this.mission.icon_SinkerName[2];
			else if(MissionTag == "SINKER_4" )	gosprite.spriteName = this.mission.icon_SinkerName[3];
			else if(MissionTag == "SINKER_5" )	gosprite.spriteName = this.mission.icon_SinkerName[4];
			
		}
		
		//타겟이 스프라이트 일 경우 타겟을 가져온다.
		targetPos = (targetIcon != null ? targetIcon.transform.position : Vector3.zero);
		
		Vector3 targetLocalScale;

		//퍼즐 처리.
		
		if (MissionTag == "PUZZLE" )
		 {
			Puzzle emPz = go.GetComponent<Puzzle>();

			// The bomb puzzle piece skips the flight: it is not moved or given back to the pool
			// here, and onComplete fires from the coroutine.
			if( emPz.ImgType == PuzzleControl.IMAGE_TYPE.PUZZLE_BOMB2x1)
			{
				StartCoroutine( OnCompleteCnt_Bomb2x1(onComplete) );
				return;
			}
			
			emPz.MissionTopActionRot();
			targetLocalScale = new Vector3(0.2f, 0.2f, 1.0f);

		} else if (MissionTag == "SINKER_1" || MissionTag == "SINKER_2" || MissionTag == "SINKER_3") {
			// These branches read targetIcon.scale, so any tag other than PUZZLE needs
			// mission.GetTargetIcon to return an icon.
			targetLocalScale = targetIcon.scale;
		} else {
			targetLocalScale = targetIcon.scale * 2.0f;
		}
		
		//물리효과를 위한 새로운 타입의 위치
		destPos.z = targetPos.z - 2.0f;
		go.transform.position = destPos;
		
		//이동중의 크기 변경효과
		Vector3 src_scale = go.transform.localScale;
		
		//움직임 효과(1.하늘로 쏘기 2. 타겟위치로 이동)
		Sequence moveSeq = new Sequence(new SequenceParms()
			.OnComplete(delegate() {
		}));
		
		// The curve's first waypoint is offset 0.5 to 2 units left or right at random and 1 to 2
		// units lower in y, then the path ends at the target icon.
		float xMoveRange = UnityEngine.Random.Range(0.5f, 2.0f);
		float upHeight = UnityEngine.Random.Range(1.0f, 2.0f);
		bool xMovePlus = UnityEngine.Random.Range(0, 2) == 0 ? true : false;
		if(!xMovePlus) {
			xMoveRange *= -1.0f;
		}
		
		//하늘로 쏘기.
		Vector3[] linePos = new Vector3[2];
		linePos[0] = new Vector3(destPos.x + xMoveRange,destPos.y - upHeight, destPos.z);
		linePos[1] = targetPos;
		TweenParms parms;
		
		//대포 발사시간을 랜덤으로.
		float startTime = UnityEngine.Random.Range(0.1f, 0.3f);
		
		//스케일.
		if(MissionTag != "PUZZLE" && MissionTag != "SINKER_1" && MissionTag != "SINKER_2" && MissionTag != "SINKER_3") {
			parms = new TweenParms().Prop("localScale", src_scale * 1.6f).Ease(EaseType.EaseOutQuad);
			moveSeq.Insert(startTime, HOTween.To(go.transform, 0.3f, parms));
		}

		//path 움직임 효과.
		parms = new TweenParms().Prop("position", new PlugVector3Path(linePos, PathType.Curved)).Ease(EaseType.EaseInOutSine)
				.OnComplete(delegate() {
				// The flying object goes back to the pool when the path tween ends.
				BMPool.Abandon(go);
			});
		float time = UnityEngine.Random.Range(0.9f, 1.1f);
		moveSeq.Insert(startTime, HOTween.To(go.transform, time, parms));
		
		// Non-sinkers shrink or grow toward the target scale over the whole flight.
		if(!bSinker) {
			parms = new TweenParms().Prop("localScale", targetLocalScale).Ease(EaseType.EaseInQuad);
			moveSeq.Insert(startTime, HOTween.To(go.transform, time, parms));
		}
		else if (MissionTag != "PUZZLE" ) {
			// Sinkers grow to three times the target scale 0.4 s in, then return to it over the
			// last 30% of the flight: with time 1.0 that runs from 0.7 to 1.0 s after the start
			// delay.
			parms = new TweenParms().Prop("localScale", targetLocalScale * 3.0f).Ease(EaseType.EaseInQuad);
			moveSeq.Insert(startTime + 0.4f, HOTween.To(go.transform, 0.15f, parms));

			parms = new TweenParms().Prop("localScale", targetLocalScale).Ease(EaseType.EaseInQuad);
			moveSeq.Insert(startTime + (time * 0.7f), HOTween.To(go.transform, time * 0.3f, parms));
		}
		
		moveSeq.Play();
		
		// onComplete, the crash effect and the sound come from a separate 1.3 s timer, not from
		// the path; the flight can end as late as 1.4 s (0.3 delay plus 1.1), so completion may
		// fire before the object arrives.
		Sequence targetMoveSeq = new Sequence(new SequenceParms()
			.OnComplete(delegate() {
			if(onComplete != null) {
				onComplete();
			}
			
			EffectManager.ins.ShowEffect(go.transform.position, "SinkerCrash", 1.3f);
			
			BMSoundHelper.Play("goal_get", false, 1f);
		}));
		
		targetMoveSeq.AppendInterval(1.3f);
		targetMoveSeq.Play();
		
	}
	
	public void ArrangeItemButtons() {
		int index = 0;
		GAME_ITEM[] items = etcModeItems;

		items = SharkModeItems;
		
		// Every item in SharkModeItems matches a case, so index advances in step with i and equals
		// it; the lock state passed to Reset is the inverse of the saved unlock flag.
		for(int i = 0; i < 3; i++) {
			switch(items[i]) {
			case GAME_ITEM.HAMMER:
				itemButtons[index].itemType = GAME_ITEM.HAMMER;
				index++;
				itemButtons[i].Reset(!DataContainer<Root>.Data.gameData.record.HammerUnlocked);
				break;
			case GAME_ITEM.HONEY_BRUSH:
				itemButtons[index].itemType = GAME_ITEM.HONEY_BRUSH;
				index++;
				itemButtons[i].Reset(!DataContainer<Root>.Data.gameData.record.HoneyBrushUnlocked);
				break;
			case GAME_ITEM.HONEY_STICK:
				itemButtons[index].itemType = GAME_ITEM.HONEY_STICK;
				index++;
				itemButtons[i].Reset(!DataContainer<Root>.Data.gameData.record.HoneyStickUnlocked);
				break;
			case GAME_ITEM.MAGIC_WAND:
				itemButtons[index].itemType = GAME_ITEM.MAGIC_WAND;
				index++;
				itemButtons[i].Reset(!DataContainer<Root>.Data.gameData.record.MagicWandUnlocked);
				break;
			case GAME_ITEM.CHANGE_LOLLIPOP:
				itemButtons[index].itemType = GAME_ITEM.CHANGE_LOLLIPOP;
				index++;
				itemButtons[i].Reset(!DataContainer<Root>.Data.gameData.record.ChangeLollipopUnlocked);
				break;
			case GAME_ITEM.MYSTIC_POWDER:
				itemButtons[index].itemType = GAME_ITEM.MYSTIC_POWDER;
				index++;
				itemButtons[i].Reset(!DataContainer<Root>.Data.gameData.record.MysticPowderUnlocked);
				break;
			}
		}
		UpdateItems();
	}

	int subtutoriallevel(int index) 
	{
		int level = 0;

		// Below 10 the level drops two for each full three: index 7 gives 7 - 4 = 3, index 9 gives
		// 9 - 6 = 3; from 10 on it is index - 6, so 10 gives 4.
		if (index < 10) 
		{
			level = index - (index / 3 * 2);
		}
		else {
			level = index - 6;
		}

		return level;
	}

	public void ReadyAddExtraMovesEffect()
	{
		EffectManager.ins.ShowLinkEffect(ReadyBoosterEffectStartPoint,ReadyBoosterEffectStartPoint.transform.position,"MoveAddFive",2.4f);	
		
		Vector3 MoveCntPos =PosMoveCountObj.transform.position;
		
		Sequence parabolaSeq = new Sequence(new SequenceParms()
			.OnComplete(delegate() {
			
			// On arrival, about 1.9 s after start, the bonus effect plays, the effect object is
			// hidden and reset, and five moves are added.
			moveRoot.StartBonusEffect();
			
			ReadyBoosterEffectStartPoint.SetActive(false);
			ReadyBoosterEffectStartPoint.transform.localPosition = Vector3.zero;
			
			JMFUtils.GM.AddExtraMoves(5);
		}));
		
		//움직임
		TweenParms parms;
		// The first tween moves the effect to where it already is, which holds it in place for 0.8
		// s; at 0.9 s it travels to the move counter over 1 s.
		parms = new TweenParms().Prop("position", ReadyBoosterEffectStartPoint.transform.position);
		parabolaSeq.Insert(0.0f,HOTween.To(ReadyBoosterEffectStartPoint.transform, 0.8f, parms));
		
		parms = new TweenParms().Prop("position", MoveCntPos);
		parabolaSeq.Insert(0.9f,HOTween.To(ReadyBoosterEffectStartPoint.transform, 1.0f, parms));
		
		parabolaSeq.Play();
		
	}


	public void ShowMissionMask() {
		Bounds bound = Scene.GetRenderBound(mission.gameObject);
		// Bounds.Expand with a vector grows the total size by that amount, so the mask extends
		// 0.25 units past the mission on each side.
		bound.Expand(new Vector3(0.5f, 0.5f, 0.5f));
		missionMask.gameObject.SetActive(true);
		missionMask.size = bound.size;
		missionMask.Build();
	}
	
	public void CloseMissionMask() {
		missionMask.gameObject.SetActive(false);
	}
	#endregion
}
