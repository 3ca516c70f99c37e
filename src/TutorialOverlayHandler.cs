/*
 * Runs step-by-step tutorial lessons as an overlay on a match-3 board. Static condition lists map
 * a stage number and step to a lesson id. GetAvailable finds that id, Activate remembers the
 * condition and opens the overlay, and OnEnterUIOveray starts the coroutine whose name equals the
 * id. Each lesson coroutine waits for a stable board, places the buttons, then builds Phase
 * objects and passes them one at a time to CoProcessPhase, which shows masks, a dashed frame, text
 * and an animated hand, waits until a move or tap sets done, and then removes them. Board moves
 * and stability arrive through JMFRelay events, which set the current phase's done flag and the
 * isStable flag that every wait depends on.
 */
using UnityEngine;
using SeltaVex;
using PriveLio;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using TMPro;
using PriveLio.Diagnostics;

/// <summary>
/// Overlay handler with nested Phase and Condition types. The static fields hold which lesson is
/// active and where dialogs are placed, so they are shared by every instance. The instance fields
/// hold the phase on screen and the scene objects it uses.
/// </summary>
public class TutorialOverlayHandler : MonoBehaviour, IUIOverlay, IHandlerBase {

	/// <summary>
	/// One step of a scenario. It either highlights board cells (blks) or focuses scene objects
	/// (focusObj), and it ends when done is set.
	/// </summary>
	class Phase
	{
		/// <summary>
		/// Board cells to highlight, as (x, y) points. Their order matters: pivot and movableBlks
		/// are positions in this list, and PhaseEnter builds one mask per entry in the same order.
		/// When this is set, PhaseEnter uses block mode and ignores focusObj.
		/// </summary>
		public List<Point> blks;
		/// <summary>
		/// Indexes into blks, not coordinates, naming the cells whose masks get a PieceTracker.
		/// Only membership is checked, so {2, 1} and {1, 2} act the same.
		/// </summary>
		public int[] movableBlks;

		/// <summary>
		/// Scene objects to frame when blks is null; PhaseEnter merges their render bounds into one
		/// rectangle. OnClickTarget also reads focusObj[pivot] to forward a tap.
		/// </summary>
		public List<GameObject> focusObj;
		/// <summary>
		/// Created fresh by each PhaseEnter, and destroyed and set to null by PhaseExit.
		/// </summary>
		public List<tk2dUIMask> masks;
		/// <summary>
		/// Start entry for the hand: an index into masks in block mode, and into focusObj when a
		/// focused target is tapped. It must be below the length of the list it indexes.
		/// </summary>
		public int pivot;

		/// <summary>
		/// True means the player must act on the target: a move in block mode, a tap when only one
		/// cell is shown, or a forwarded tap in focus mode. False shows no hand; any tap on a block
		/// mask then ends the phase, while a focus mask gets no collider at all.
		/// </summary>
		public bool isTouchOnTarget;
		public string text;
		/// <summary>
		/// Only y is kept, because PhaseEnter later forces x and z. Its sign decides whether the
		/// board slides in from above or below and leaves the same way.
		/// </summary>
		public Vector3 textOffset;

		/// <summary>
		/// Polled every frame by CoProcessPhase; only OnPlayerMove, OnClickTarget and OnClickAny
		/// set it.
		/// </summary>
		public bool done;

		/// <summary>
		/// Invoked last in PhaseEnter, after masks and hand are in place, when it is not null.
		/// </summary>
		public Action onEnter;
		/// <summary>
		/// Hand motion code from 0 to 5, read only in block mode. 0, or isTouchOnTarget false,
		/// means no hand is shown.
		/// </summary>
		public int dir;
	}

	/// <summary>
	/// One duration in seconds for every fade, both board slides and the pause after a phase exits.
	/// </summary>
	private const float FADESEC = 0.3f;
	/// <summary>
	/// Source of the cells (gameManager[x, y]), of the cell size in world units (Size) and of the
	/// game's own frame position.
	/// </summary>
	public GameManager gameManager;
	/// <summary>
	/// Dialog root. It follows the camera on enter, and the text-only lessons hide it to show
	/// NormalForm instead.
	/// </summary>
	public Transform form;
	/// <summary>
	/// Dashed frame drawn around the highlighted cells, or around the focused objects.
	/// </summary>
	public DashBound bound;
	/// <summary>
	/// the hand
	/// </summary>
	public tk2dSprite hand;
	/// <summary>
	/// message text
	/// </summary>
	public TextMeshPro msg;
	/// <summary>
	/// tutorial board
	/// </summary>
	public Transform board;
	/// <summary>
	/// next button
	/// </summary>
	public GameObject nextBtn;
	/// <summary>
	/// skip button
	/// </summary>
	public GameObject skipBtn;
	/// <summary>
	/// done button
	/// </summary>
	public GameObject doneBtn;

	/// <summary>
	/// curtain
	/// </summary>
	public GameObject curtain;

	/// <summary>
	/// Instantiated once per mask. MakeMaskFor reads a tk2dUIMask and a BoxCollider from each copy,
	/// so the prefab must carry both.
	/// </summary>
	public GameObject maskPrefab;

	/// <summary>
	/// Parent of the skip, next and done buttons. SetButton and NotPosSetButton show it;
	/// TutorialEnter and PhaseExit hide it.
	/// </summary>
	public GameObject buttons;
	/// <summary>
	/// Faded in by every PhaseEnter and hidden again by TutorialEnter.
	/// </summary>
	public GameObject contents;
	/// <summary>
	/// Overlay camera, placed at camPos in Awake and again on each enter.
	/// </summary>
	public Camera cam;
	/// <summary>
	/// Static, so it keeps its value across openings and instances. Awake resets only y.
	/// Render-bound centres are shifted by it to land in this overlay camera's space.
	/// </summary>
	static public Vector3 camPos;

	/// <summary>
	/// Framed by tutorial_7 through a separate mission mask, and by tutorial_8 as an untargeted
	/// focus phase.
	/// </summary>
	public GameObject missionTarget;
	/// <summary>
	/// Framed as an untargeted focus phase by the boss lessons tutorial_6_A, tutorial_6_C,
	/// tutorial_16_C and tutorial_32_2.
	/// </summary>
	public GameObject bossMissionTarget;

	/// <summary>
	/// Looping hand sequence of the current block phase. At most one exists at a time, because
	/// PhaseExit kills it and sets it to null.
	/// </summary>
	private Sequence seq;

	/// <summary>
	/// Text-only form that tutorial_4_0_A, tutorial_4_0_B and tutorial_6_B show in place of form,
	/// with contentsMSG holding its text.
	/// </summary>
	public GameObject NormalForm;
	public GameObject contents_Normal;
	public TextMeshPro contentsMSG;

	/// <summary>
	/// Phase on screen, or null between phases. Every input handler returns early while it is null,
	/// so taps during a fade-out change nothing.
	/// </summary>
	Phase current;

	/// <summary>
	/// Links a lesson id, which is also its coroutine name, to the stage and step where it appears.
	/// isOnce lessons are never offered again after Done has been called.
	/// </summary>
	public class Condition
	{
		/// <summary>
		/// Serves as the coroutine name, the PlayerPrefs key and the value GetActiveTutorialId
		/// reports, so all three must agree.
		/// </summary>
		public string id;
		public int themeIdx;
		/// <summary>
		/// Predicate over (stage, step). Every builder below tests one exact pair, such as stage 10
		/// with step 2.
		/// </summary>
		public Func<int, int, bool> func;
		public bool isOnce;

		/// <summary>
		/// Stores the three arguments; themeIdx keeps its default of 0.
		/// </summary>
		public Condition(string _id, Func<int, int, bool> _func, bool _isOnce)
		{
			id = _id;
			func = _func;
			isOnce = _isOnce;
		}

		/// <summary>
		/// Example: TutorialShrimp matches stage 28, step 0 and is once-only. The first call
		/// returns true. After Activate has called Done, the key exists and every later call
		/// returns false.
		/// </summary>
		public bool Check(int stage, int step)
		{
			// Once-only conditions are skipped after their PlayerPrefs key exists. For the other
			// conditions the key is written but never read, so they match every time.
			if (isOnce && PlayerPrefs.HasKey(id))
				return false;

			return func(stage, step);
		}

		/// <summary>
		/// Check only tests whether the key exists; the stored 1 is never compared.
		/// </summary>
		public void Done()
		{
			PlayerPrefs.SetInt(id, 1);
		}
	}

	/// <summary>
	/// Filled once by one of the MakeConditions builders and kept for the rest of the process;
	/// every overlay instance reads the same list.
	/// </summary>
	static List<Condition> conditions;
	/// <summary>
	/// Set by Activate before the overlay opens. OnEnterUIOveray reads it to pick the coroutine,
	/// OnClickSkip and GetActivedRenderBound read its id, and OnLeaveUIOveray clears it.
	/// </summary>
	static Condition currentCond;

	/// <summary>
	/// World y of the top of the ad banner, computed once in Awake.
	/// </summary>
	static float bottomLine;
	/// <summary>
	/// Reference height for dialogs and buttons. Scenarios add or subtract small amounts from
	/// -dlgBound to sit low, or from dlgBound to sit high.
	/// </summary>
	static float dlgBound;

	/// <summary>
	/// Alternate font asset that Awake gives to both text meshes for four locales.
	/// </summary>
	public TextMeshProFont chgMatTexture_All;
	/// <summary>
	/// Set by OnEnterUIOveray and cleared by OnLeaveUIOveray, so it tells whether an overlay is
	/// open.
	/// </summary>
	static TutorialOverlayHandler instance;

	/// <summary>
	/// Starts true, so the first WaitForStable returns at once. OnPlayerMove clears it and
	/// OnBoardStable sets it again.
	/// </summary>
	bool isStable = true;


	#region Unity Callbacks

	/// <summary>
	/// Prepares the overlay before any lesson runs. It computes the dialog line, hides every part
	/// of the UI and picks the font, so each scenario starts from a hidden state.
	/// </summary>
	void Awake()
	{

		Director.InspectPublicField(this);
		// With a 0 mm offset this is the screen bottom plus the banner height. If no camera is
		// found the helper returns 0, which makes dlgBound -4.
		bottomLine = GetBannerPositionYInWorld(gameObject, 0f);
		// dlgBound is the negated banner line pushed 4 units further, and scenarios place their
		// dialogs relative to it. With bottomLine -6, it is 2.
		dlgBound = -bottomLine - 4f;

		// Everything starts hidden. Buttons come back only through SetButton or NotPosSetButton,
		// and the hand only through PhaseEnter.
		nextBtn.SetActive(false);
		doneBtn.SetActive(false);
		hand.gameObject.SetActive(false);
		buttons.SetActive(false);
		contents.SetActive(false);
		// Only y is reset; as a static, camPos keeps its x and z from earlier openings.
		camPos.y = 0f;
		cam.transform.localPosition = camPos;

		// Locale code from the native layer, compared below against four exact strings.
		string id = NativeInterface.GetCurrentLocaleID();
		// These locales swap both text meshes to an alternate font asset before any message is
		// shown.
		if (id == "BR" || id == "ID" || id == "TH" || id == "VN")
		{
			msg.font = chgMatTexture_All;
			contentsMSG.font = chgMatTexture_All;
		}

	}

	#endregion
	#region implements IUIOverlay
	public void DoDataExchange()
	{
	}

	/// <summary>
	/// param is not read. The lesson comes from currentCond, so Activate must have set it before
	/// the overlay opens.
	/// </summary>
	public void OnEnterUIOveray(object param)
	{
		// instance is non-null only while the overlay is open, and Deactivate relies on this.
		instance = this;
		// Subscribed here and removed in OnLeaveUIOveray, so each enter is matched by one leave.
		// Entering twice without a leave would attach each handler twice.
		JMFRelay.OnPlayerMove += OnPlayerMove;
		JMFRelay.OnBoardStable += OnBoardStable;
		// form takes the camera's x and y, then its z is set to 0.
		cam.transform.localPosition = camPos;
		form.transform.localPosition = cam.transform.localPosition;
		form.transform.SetLocalPositionZ(0f);
		// The condition id is used as a coroutine method name, so every id in the condition lists
		// must match an IEnumerator in this class exactly, including case. Starting it by string
		// also means StopAllCoroutines in OnLeaveUIOveray can stop it.
		StartCoroutine(currentCond.id);
	}
	/// <summary>
	/// Undoes OnEnterUIOveray in reverse order: it unsubscribes, stops the lesson, removes any
	/// phase still shown, queues the close and clears the lesson.
	/// </summary>
	public void OnLeaveUIOveray()
	{
		instance = null;
		// From here on moves no longer reach this handler, so isStable keeps whatever value it
		// had.
		JMFRelay.OnPlayerMove -= OnPlayerMove;
		JMFRelay.OnBoardStable -= OnBoardStable;
		// Stops the running scenario first, so it cannot start a new phase while the current one
		// is being torn down.
		StopAllCoroutines();

		// A phase is still on screen when the player skips mid-lesson. PhaseExit then destroys its
		// masks and kills the hand sequence.
		if (current != null)
			PhaseExit(current);

		// Closing is deferred through a coroutine rather than done inside the leave callback
		// itself.
		StartCoroutine(TutorialExit());

		// The id is cleared last, so GetActiveTutorialId returns null from here on.
		currentCond = null;
	}
	#endregion

	/// <summary>
	/// Only the first matching condition in list order is returned. When two conditions match the
	/// same stage and step, the earlier one always wins.
	/// </summary>
	public static string GetAvailable(int stage, int step)
	{
		if (conditions == null)
		{
			// The list is built lazily on first query, and only with the C set. The other builders
			// are reached only if they are called before this point.
			MakeConditionsC();
		}

		// Example with the C list: stage 10, step 0 returns "tutorial_4_C" the first time. Once
		// Activate has marked it done, the same query returns null. Stage 10, step 2 matches
		// nothing in C and also returns null.
		foreach (var c in conditions)
		{
			if (c.Check(stage, step))
				return c.id;
		}

		// No lesson for this pair, or every match was once-only and already shown.
		return null;
	}

	/// <summary>
	/// Every (stage, step) pair in this list is distinct, so list order never changes the result of
	/// GetAvailable. From tutorial_9 on, each id tutorial_N is tied to stage N + 6; for example,
	/// tutorial_21 fires at stage 27. Only tutorial_4_0_A waits for step 2. tutorial_18,
	/// tutorial_14 and TutorialShrimp are the once-only entries.
	/// </summary>
	static void MakeConditionsA()
	{
		// A builder may run only once per process, because each one asserts that no list exists
		// yet.
		Debugger.Assert(conditions == null);
		conditions = new List<Condition>();
		// Each entry holds an id, a fixed test over (stage, step) that captures no outside state,
		// and the once-only flag.
		conditions.Add(new Condition("tutorial_1_1", (stage, step) => {
			return stage == 1 && step == 0;
		}, false));
		conditions.Add(new Condition("tutorial_1_2", (stage, step) => {
			return stage == 2 && step == 0;
		}, false));
		conditions.Add(new Condition("tutorial_1_3", (stage, step) => {
			return stage == 3 && step == 0;
		}, false));
		conditions.Add(new Condition("tutorial_2_1", (stage, step) => {
			return stage == 4 && step == 0;
		}, false));
		conditions.Add(new Condition("tutorial_2_2", (stage, step) => {
			return stage == 5 && step == 0;
		}, false));
		conditions.Add(new Condition("tutorial_3_1", (stage, step) => {
			return stage == 7 && step == 0;
		}, false));
		conditions.Add(new Condition("tutorial_3_2", (stage, step) => {
			return stage == 8 && step == 0;
		}, false));
		conditions.Add(new Condition("tutorial_4_0_A", (stage, step) => {
			return stage == 10 && step == 2;
		}, false));
		conditions.Add(new Condition("tutorial_5", (stage, step) => {
			return stage == 11 && step == 0;
		}, false));
		conditions.Add(new Condition("tutorial_6", (stage, step) => {
			return stage == 12 && step == 0;
		}, false));
		conditions.Add(new Condition("tutorial_9", (stage, step) => {
			return stage == 15 && step == 0;
		}, false));

		conditions.Add(new Condition("tutorial_11", (stage, step) => {
			return stage == 17 && step == 0;
		}, false));
		conditions.Add(new Condition("tutorial_15", (stage, step) => {
			return stage == 21 && step == 0;
		}, false));
		conditions.Add(new Condition("tutorial_17", (stage, step) => {
			return stage == 23 && step == 0;
		}, false));
		conditions.Add(new Condition("tutorial_18", (stage, step) => {
			return stage == 24 && step == 0;
		}, true));
		conditions.Add(new Condition("tutorial_19", (stage, step) => {
			return stage == 25 && step == 0;
		}, false));
		conditions.Add(new Condition("tutorial_21", (stage, step) => {
			return stage == 27 && step == 0;
		}, false));

		conditions.Add(new Condition("tutorial_26", (stage, step) => {
			return stage == 32 && step == 0;
		}, false));
		conditions.Add(new Condition("tutorial_28", (stage, step) => {
			return stage == 34 && step == 0;
		}, false));

		conditions.Add(new Condition("tutorial_32", (stage, step) => {
			return stage == 38 && step == 0;
		}, false));

		conditions.Add(new Condition("tutorial_41", (stage, step) => {
			return stage == 47 && step == 0;
		}, false));

		conditions.Add(new Condition("tutorial_43", (stage, step) => {
			return stage == 49 && step == 0;
		}, false));

		conditions.Add(new Condition("tutorial_50", (stage, step) => {
			return stage == 56 && step == 0;
		}, false));


		conditions.Add(new Condition("tutorial_62", (stage, step) => {
			return stage == 68 && step == 0;
		}, false));


		conditions.Add(new Condition("tutorial_66", (stage, step) => {
			return stage == 72 && step == 0;
		}, false));


		conditions.Add(new Condition("tutorial_81", (stage, step) => {
			return stage == 87 && step == 0;
		}, false));

		conditions.Add(new Condition("tutorial_121", (stage, step) => {
			return stage == 127 && step == 0;
		}, false));

		conditions.Add(new Condition("tutorial_14", (stage, step) => {
			return stage == 20 && step == 0;
		}, true));

		conditions.Add(new Condition("tutorial_181", (stage, step) => {
			return stage == 187 && step == 0;
		}, false));

		conditions.Add(new Condition("TutorialShrimp", (stage, step) => {
			return stage == 28 && step == 0;
		}, true));

	}



	/// <summary>
	/// Builds the same ids, stages, steps and once-only flags as MakeConditionsA, in the same
	/// order.
	/// </summary>
	static void MakeConditionsB()
	{
		Debugger.Assert(conditions == null);
		conditions = new List<Condition>();
		conditions.Add(new Condition("tutorial_1_1", (stage, step) => {
			return stage == 1 && step == 0;
		}, false));
		conditions.Add(new Condition("tutorial_1_2", (stage, step) => {
			return stage == 2 && step == 0;
		}, false));
		conditions.Add(new Condition("tutorial_1_3", (stage, step) => {
			return stage == 3 && step == 0;
		}, false));
		conditions.Add(new Condition("tutorial_2_1", (stage, step) => {
			return stage == 4 && step == 0;
		}, false));
		conditions.Add(new Condition("tutorial_2_2", (stage, step) => {
			return stage == 5 && step == 0;
		}, false));
		conditions.Add(new Condition("tutorial_3_1", (stage, step) => {
			return stage == 7 && step == 0;
		}, false));
		conditions.Add(new Condition("tutorial_3_2", (stage, step) => {
			return stage == 8 && step == 0;
		}, false));
		conditions.Add(new Condition("tutorial_4_0_A", (stage, step) => {
			return stage == 10 && step == 2;
		}, false));
		conditions.Add(new Condition("tutorial_5", (stage, step) => {
			return stage == 11 && step == 0;
		}, false));
		conditions.Add(new Condition("tutorial_6", (stage, step) => {
			return stage == 12 && step == 0;
		}, false));
		conditions.Add(new Condition("tutorial_9", (stage, step) => {
			return stage == 15 && step == 0;
		}, false));

		conditions.Add(new Condition("tutorial_11", (stage, step) => {
			return stage == 17 && step == 0;
		}, false));
		conditions.Add(new Condition("tutorial_15", (stage, step) => {
			return stage == 21 && step == 0;
		}, false));
		conditions.Add(new Condition("tutorial_17", (stage, step) => {
			return stage == 23 && step == 0;
		}, false));
		conditions.Add(new Condition("tutorial_18", (stage, step) => {
			return stage == 24 && step == 0;
		}, true));
		conditions.Add(new Condition("tutorial_19", (stage, step) => {
			return stage == 25 && step == 0;
		}, false));
		conditions.Add(new Condition("tutorial_21", (stage, step) => {
			return stage == 27 && step == 0;
		}, false));

		conditions.Add(new Condition("tutorial_26", (stage, step) => {
			return stage == 32 && step == 0;
		}, false));
		conditions.Add(new Condition("tutorial_28", (stage, step) => {
			return stage == 34 && step == 0;
		}, false));
		conditions.Add(new Condition("tutorial_32", (stage, step) => {
			return stage == 38 && step == 0;
		}, false));
		conditions.Add(new Condition("tutorial_41", (stage, step) => {
			return stage == 47 && step == 0;
		}, false));
		conditions.Add(new Condition("tutorial_43", (stage, step) => {
			return stage == 49 && step == 0;
		}, false));

		conditions.Add(new Condition("tutorial_50", (stage, step) => {
			return stage == 56 && step == 0;
		}, false));
		conditions.Add(new Condition("tutorial_62", (stage, step) => {
			return stage == 68 && step == 0;
		}, false));
		conditions.Add(new Condition("tutorial_66", (stage, step) => {
			return stage == 72 && step == 0;
		}, false));

		conditions.Add(new Condition("tutorial_81", (stage, step) => {
			return stage == 87 && step == 0;
		}, false));

		conditions.Add(new Condition("tutorial_121", (stage, step) => {
			return stage == 127 && step == 0;
		}, false));
		conditions.Add(new Condition("tutorial_14", (stage, step) => {
			return stage == 20 && step == 0;
		}, true));

		conditions.Add(new Condition("tutorial_181", (stage, step) => {
			return stage == 187 && step == 0;
		}, false));


		conditions.Add(new Condition("TutorialShrimp", (stage, step) => {
			return stage == 28 && step == 0;
		}, true));


	}

	/// <summary>
	/// Differs from A by using _C lessons: tutorial_4_C at stage 10, step 0 (once-only),
	/// tutorial_11_C at 17, tutorial_12_C at 18, tutorial_17_C at 23, tutorial_18_C at 24 and
	/// tutorial_20_C at 26 (once-only). tutorial_14, tutorial_26 and tutorial_28 have no entry
	/// here. All pairs stay distinct.
	/// </summary>
	static void MakeConditionsC()
	{
		Debugger.Assert(conditions == null);
		conditions = new List<Condition>();
		conditions.Add(new Condition("tutorial_1_1", (stage, step) => {
			return stage == 1 && step == 0;
		}, false));
		conditions.Add(new Condition("tutorial_1_2", (stage, step) => {
			return stage == 2 && step == 0;
		}, false));
		conditions.Add(new Condition("tutorial_1_3", (stage, step) => {
			return stage == 3 && step == 0;
		}, false));
		conditions.Add(new Condition("tutorial_2_1", (stage, step) => {
			return stage == 4 && step == 0;
		}, false));
		conditions.Add(new Condition("tutorial_2_2", (stage, step) => {
			return stage == 5 && step == 0;
		}, false));
		conditions.Add(new Condition("tutorial_3_1", (stage, step) => {
			return stage == 7 && step == 0;
		}, false));
		conditions.Add(new Condition("tutorial_3_2", (stage, step) => {
			return stage == 8 && step == 0;
		}, false));

		conditions.Add(new Condition("tutorial_4_C", (stage, step) => {
			return stage == 10 && step == 0;
		}, true));

		conditions.Add(new Condition("tutorial_5", (stage, step) => {
			return stage == 11 && step == 0;
		}, false));
		conditions.Add(new Condition("tutorial_6", (stage, step) => {
			return stage == 12 && step == 0;
		}, false));
		conditions.Add(new Condition("tutorial_9", (stage, step) => {
			return stage == 15 && step == 0;
		}, false));

		conditions.Add(new Condition("tutorial_11_C", (stage, step) => {
			return stage == 17 && step == 0;
		}, false));

		conditions.Add(new Condition("tutorial_12_C", (stage, step) => {
			return stage == 18 && step == 0;
		}, false));


		conditions.Add(new Condition("tutorial_15", (stage, step) => {
			return stage == 21 && step == 0;
		}, false));
		conditions.Add(new Condition("tutorial_17_C", (stage, step) => {
			return stage == 23 && step == 0;
		}, false));

		conditions.Add(new Condition("tutorial_18_C", (stage, step) => {
			return stage == 24 && step == 0;
		}, false));


		conditions.Add(new Condition("tutorial_19", (stage, step) => {
			return stage == 25 && step == 0;
		}, false));

		conditions.Add(new Condition("tutorial_20_C", (stage, step) => {
			return stage == 26 && step == 0;
		}, true));

		conditions.Add(new Condition("tutorial_21", (stage, step) => {
			return stage == 27 && step == 0;
		}, false));

		// Here the id tutorial_11 is tied to stage 32, so stage 17 runs tutorial_11_C and stage 32
		// runs tutorial_11.
		conditions.Add(new Condition("tutorial_11", (stage, step) => {
			return stage == 32 && step == 0;
		}, false));


		conditions.Add(new Condition("tutorial_32", (stage, step) => {
			return stage == 38 && step == 0;
		}, false));
		conditions.Add(new Condition("tutorial_41", (stage, step) => {
			return stage == 47 && step == 0;
		}, false));

		conditions.Add(new Condition("tutorial_43", (stage, step) => {
			return stage == 49 && step == 0;
		}, false));

		conditions.Add(new Condition("tutorial_50", (stage, step) => {
			return stage == 56 && step == 0;
		}, false));
		conditions.Add(new Condition("tutorial_62", (stage, step) => {
			return stage == 68 && step == 0;
		}, false));
		conditions.Add(new Condition("tutorial_66", (stage, step) => {
			return stage == 72 && step == 0;
		}, false));

		conditions.Add(new Condition("tutorial_81", (stage, step) => {
			return stage == 87 && step == 0;
		}, false));

		conditions.Add(new Condition("tutorial_121", (stage, step) => {
			return stage == 127 && step == 0;
		}, false));

		conditions.Add(new Condition("tutorial_181", (stage, step) => {
			return stage == 187 && step == 0;
		}, false));


		conditions.Add(new Condition("TutorialShrimp", (stage, step) => {
			return stage == 28 && step == 0;
		}, true));

	}

	/// <summary>
	/// Every entry here is repeatable, because no once-only flag is set. Stages 20, 28 and 187 have
	/// no entry, and stage 10, step 2 maps to the id tutorial_4_0.
	/// </summary>
	static void MakeConditionsSFM()
	{
		Debugger.Assert(conditions == null);
		conditions = new List<Condition>();
		conditions.Add(new Condition("tutorial_1_1", (stage, step) => {
			return stage == 1 && step == 0;
		}, false));
		conditions.Add(new Condition("tutorial_1_2", (stage, step) => {
			return stage == 2 && step == 0;
		}, false));
		conditions.Add(new Condition("tutorial_1_3", (stage, step) => {
			return stage == 3 && step == 0;
		}, false));
		conditions.Add(new Condition("tutorial_2_1", (stage, step) => {
			return stage == 4 && step == 0;
		}, false));
		conditions.Add(new Condition("tutorial_2_2", (stage, step) => {
			return stage == 5 && step == 0;
		}, false));
		conditions.Add(new Condition("tutorial_3_1", (stage, step) => {
			return stage == 7 && step == 0;
		}, false));
		conditions.Add(new Condition("tutorial_3_2", (stage, step) => {
			return stage == 8 && step == 0;
		}, false));
		conditions.Add(new Condition("tutorial_4_0", (stage, step) => {
			return stage == 10 && step == 2;
		}, false));
		conditions.Add(new Condition("tutorial_5", (stage, step) => {
			return stage == 11 && step == 0;
		}, false));
		conditions.Add(new Condition("tutorial_6", (stage, step) => {
			return stage == 12 && step == 0;
		}, false));

		conditions.Add(new Condition("tutorial_9", (stage, step) => {
			return stage == 15 && step == 0;
		}, false));

		conditions.Add(new Condition("tutorial_11", (stage, step) => {
			return stage == 17 && step == 0;
		}, false));

		conditions.Add(new Condition("tutorial_15", (stage, step) => {
			return stage == 21 && step == 0;
		}, false));

		conditions.Add(new Condition("tutorial_17", (stage, step) => {
			return stage == 23 && step == 0;
		}, false));

		conditions.Add(new Condition("tutorial_18", (stage, step) => {
			return stage == 24 && step == 0;
		}, false));
		conditions.Add(new Condition("tutorial_19", (stage, step) => {
			return stage == 25 && step == 0;
		}, false));

		conditions.Add(new Condition("tutorial_21", (stage, step) => {
			return stage == 27 && step == 0;
		}, false));

		conditions.Add(new Condition("tutorial_26", (stage, step) => {
			return stage == 32 && step == 0;
		}, false));
		conditions.Add(new Condition("tutorial_28", (stage, step) => {
			return stage == 34 && step == 0;
		}, false));
		conditions.Add(new Condition("tutorial_32", (stage, step) => {
			return stage == 38 && step == 0;
		}, false));
		conditions.Add(new Condition("tutorial_41", (stage, step) => {
			return stage == 47 && step == 0;
		}, false));

		conditions.Add(new Condition("tutorial_43", (stage, step) => {
			return stage == 49 && step == 0;
		}, false));

		conditions.Add(new Condition("tutorial_50", (stage, step) => {
			return stage == 56 && step == 0;
		}, false));
		conditions.Add(new Condition("tutorial_62", (stage, step) => {
			return stage == 68 && step == 0;
		}, false));
		conditions.Add(new Condition("tutorial_66", (stage, step) => {
			return stage == 72 && step == 0;
		}, false));

		conditions.Add(new Condition("tutorial_81", (stage, step) => {
			return stage == 87 && step == 0;
		}, false));

		conditions.Add(new Condition("tutorial_121", (stage, step) => {
			return stage == 127 && step == 0;
		}, false));

	}


	/// <summary>
	/// Linear search by id; the first match wins and the loop stops. An unknown id does nothing.
	/// The list must already be built, which GetAvailable does on its first call.
	/// </summary>
	public static void Activate(string condId)
	{
		foreach (var c in conditions)
		{
			if (c.id == condId)
			{
				// Stored before ShowOverlay, because OnEnterUIOveray reads currentCond to choose
				// the coroutine.
				currentCond = c;
				Scene.ShowOverlay("TutorialOverlay", null);
				// The key is written after the overlay is requested, so a once-only lesson counts
				// as shown as soon as it is activated, even if the player skips it.
				c.Done();
				break;
			}
		}
	}

	public static void Deactivate()
	{
		// Does nothing when the overlay is not open.
		if (instance != null)
			Scene.CloseOverlay("TutorialOverlay");
	}


	public string GetActiveTutorialId()
	{
		// An inactive overlay reports no tutorial, even if currentCond is still set.
		if (!gameObject.activeSelf)
			return null;

		if (currentCond == null)
			return null;

		return currentCond.id;
	}
	#region private methods
	/// <summary>
	/// Shared opening of most lessons. It hides leftover UI, waits a frame, then blocks until the
	/// board has settled, so no cell is highlighted while pieces are still falling.
	/// </summary>
	IEnumerator TutorialEnter()
	{
		hand.gameObject.SetActive(false);
		buttons.SetActive(false);
		contents.SetActive(false);

		// Waits one frame before checking board stability, so state set up during activation can
		// settle.
		yield return null;

		yield return StartCoroutine(WaitForStable());
	}


	/// <summary>
	/// Scenarios call this as their last step to close the overlay by name.
	/// </summary>
	IEnumerator TutorialExit()
	{
		// A zero-second wait defers the close to a later frame instead of closing during the
		// current step.
		yield return new WaitForSeconds(0f);
		Scene.CloseOverlay("TutorialOverlay");
	}

	/// <summary>
	/// Polls once per frame. It returns at once when no move is pending, and otherwise waits for
	/// the next OnBoardStable.
	/// </summary>
	IEnumerator WaitForStable()
	{
		while (!isStable)
			yield return null;
	}

	/// <summary>
	/// Shows the button row at height butonPosY and z 10, and moves skip and done to x offsetX,
	/// while next keeps its own x. Example with dlgBound 2: -dlgBound + 0.4 puts the row at y -1.6.
	/// The three flags only toggle visibility.
	/// </summary>
	void SetButton(bool activeSkip, bool activeNext, bool activeDone, float butonPosY, float offsetX)
	{
		skipBtn.transform.SetLocalPositionX(offsetX);
		doneBtn.transform.SetLocalPositionX(offsetX);
		buttons.transform.SetLocalPositionY(butonPosY);
		buttons.transform.SetLocalPositionZ(10f);

		buttons.SetActive(true);
		skipBtn.SetActive(activeSkip);
		nextBtn.SetActive(activeNext);
		doneBtn.SetActive(activeDone);
	}

	/// <summary>
	/// Variant for the text-only lessons. It keeps the row's current x and y, pushes it to z 12.8
	/// and sets visibility.
	/// </summary>
	void NotPosSetButton(bool activeSkip, bool activeNext, bool activeDone)
	{
		buttons.transform.SetLocalPositionZ(12.8f);

		buttons.SetActive(true);
		skipBtn.SetActive(activeSkip);
		nextBtn.SetActive(activeNext);
		doneBtn.SetActive(activeDone);
	}

	#region Scenarios

	/// <summary>
	/// Three phases: skip alone, then skip with next, then done alone. Each phase keeps the string
	/// it was built with, while desc is already fetched for the phase after it.
	/// </summary>
	IEnumerator tutorial_1_B()
	{
		string desc = Singleton<LocalizationManager>.Instance.GetString("tutorial_01");

		yield return StartCoroutine(TutorialEnter());
		SetButton(true, false, false, -dlgBound + 0.4f, 4.7f);

		Phase p = null;
		msg.fontSize = 7f;
		// Cells (3,7),(4,7),(5,7),(6,7). Pivot 3 puts the hand on (6,7) and dir 4 slides it toward
		// (5,7); movableBlks {2, 3} gives trackers only to those two. With dlgBound 2 the text y
		// is -3.5, so the board enters from below.
		p = MakeExplicitBlockPhase(new int[] { 3, 7, 4, 7, 5, 7, 6, 7 }, 3, 4, desc, new Vector3(0f, -dlgBound - 1.5f, 0f));
		p.movableBlks = new int[] { 2, 3 };

		// This string is for the next phase; p already holds the text it was built with.
		desc = Singleton<LocalizationManager>.Instance.GetString("tutorial_45");
		yield return StartCoroutine(CoProcessPhase(p));

		SetButton(true, true, false, -dlgBound + 0.4f, 4.7f);
		p = MakeExplicitBlockPhase(new int[] { 3, 5, 4, 5, 5, 5, 5, 4 }, 3, 1, desc, new Vector3(0f, -dlgBound - 1.5f, 0f));
		p.movableBlks = new int[] { 2, 3 };

		desc = Singleton<LocalizationManager>.Instance.GetString("tutorial_46");
		yield return StartCoroutine(CoProcessPhase(p));

		// A fixed 1 s gap after the board settles and before the third highlight.
		yield return new WaitForSeconds(1f);

		SetButton(false, false, true, -dlgBound + 0.4f, 4.7f);
		// Six cells with isTouchOnTarget false: no hand is shown and any tap on one of these masks
		// ends the phase. dir 5 is stored but not animated.
		p = MakeExplicitBlockPhase(new int[] { 1, 4, 1, 3, 3, 2, 4, 2, 7, 4, 7, 3 }, 0, 5, desc, new Vector3(0f, -dlgBound - 1.5f, 0f));
		p.isTouchOnTarget = false;
		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// Same three-phase shape as tutorial_1_B with its own strings and cells, and a 0.1 s pause
	/// after the first phase.
	/// </summary>
	IEnumerator tutorial_2_B()
	{
		string desc = Singleton<LocalizationManager>.Instance.GetString("tutorial_02");

		yield return StartCoroutine(TutorialEnter());
		SetButton(true, false, false, -dlgBound + 0.4f, 4.7f);

		Phase p = null;
		msg.fontSize = 7f;
		// Five cells. Pivot 4 is (5,7) and dir 3 slides down to (5,6); movableBlks {2, 4} are
		// exactly (5,6) and (5,7).
		p = MakeExplicitBlockPhase(new int[] { 3, 6, 4, 6, 5, 6, 6, 6, 5, 7 }, 4, 3, desc, new Vector3(0f, -dlgBound - 1.5f, 0f));

		p.movableBlks = new int[] { 2, 4 };

		desc = Singleton<LocalizationManager>.Instance.GetString("tutorial_03");
		yield return StartCoroutine(CoProcessPhase(p));

		yield return new WaitForSeconds(0.1f);

		SetButton(true, true, false, -dlgBound + 0.4f, 4.7f);
		p = MakeExplicitBlockPhase(new int[] { 3, 7, 4, 7, 5, 6, 5, 7 }, 3, 3, desc, new Vector3(0f, -dlgBound - 1.5f, 0f));
		p.movableBlks = new int[] { 3, 2 };
		desc = Singleton<LocalizationManager>.Instance.GetString("tutorial_04");
		yield return StartCoroutine(CoProcessPhase(p));

		SetButton(false, false, true, -dlgBound + 0.4f, 4.7f);
		// Eight cells in two rows of four, at y 4 and y 2, shown for reading only: no hand, and a
		// mask tap ends the phase.
		p = MakeExplicitBlockPhase(new int[] { 0, 4, 1, 4, 2, 4, 3, 4, 0, 2, 1, 2, 2, 2, 3, 2 }, 0, 5, desc, new Vector3(0f, -dlgBound - 1.5f, 0f));
		p.isTouchOnTarget = false;

		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());

	}

	/// <summary>
	/// Three swap phases with every button hidden, so only the player's moves advance the lesson.
	/// </summary>
	IEnumerator tutorial_3_B()
	{
		string desc = Singleton<LocalizationManager>.Instance.GetString("tutorial_11");

		yield return StartCoroutine(TutorialEnter());
		SetButton(false, false, false, -dlgBound + 0.4f, 4.7f);

		Phase p = null;
		msg.fontSize = 7f;
		// Pivot 4 is (4,6) and dir 3 slides down to (4,5); movableBlks {3, 4} are those two cells.
		p = MakeExplicitBlockPhase(new int[] { 3, 4, 3, 5, 4, 4, 4, 5, 4, 6 }, 4, 3, desc, new Vector3(0f, -dlgBound - 1.5f, 0f));

		p.movableBlks = new int[] { 3, 4 };

		desc = Singleton<LocalizationManager>.Instance.GetString("tutorial_12");
		yield return StartCoroutine(CoProcessPhase(p));

		SetButton(false, false, false, -dlgBound + 0.4f, 4.7f);
		// movableBlks {0, 3} are (3,4) and (4,4); pivot 3 with dir 4 slides from (4,4) left to
		// (3,4).
		p = MakeExplicitBlockPhase(new int[] { 3, 4, 3, 5, 3, 6, 4, 4 }, 3, 4, desc, new Vector3(0f, -dlgBound - 1.5f, 0f));
		p.movableBlks = new int[] { 0, 3 };

		desc = Singleton<LocalizationManager>.Instance.GetString("tutorial_13");
		yield return StartCoroutine(CoProcessPhase(p));

		SetButton(false, false, false, -dlgBound + 0.4f, 4.7f);
		// Pivot 4 is (4,6) and dir 4 slides left to (3,6), index 3, which movableBlks {4, 3} also
		// names.
		p = MakeExplicitBlockPhase(new int[] { 2, 5, 2, 6, 3, 5, 3, 6, 4, 6 }, 4, 4, desc, new Vector3(0f, -dlgBound - 1.5f, 0f));
		p.movableBlks = new int[] { 4, 3 };

		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// Dialog heights change per phase: the first three use negative dlgBound offsets, and the last
	/// uses dlgBound itself so that phase appears at the top.
	/// </summary>
	IEnumerator tutorial_4_B()
	{
		string desc = Singleton<LocalizationManager>.Instance.GetString("tutorial_08");

		yield return StartCoroutine(TutorialEnter());
		SetButton(true, false, false, -dlgBound + 2f, 4.7f);

		Phase p = null;
		msg.fontSize = 7f;
		// Six cells. Pivot 0 is (2,8) and dir 3 slides down to (2,7); movableBlks {0, 1} are those
		// two.
		p = MakeExplicitBlockPhase(new int[] { 2, 8, 2, 7, 2, 6, 2, 5, 3, 7, 4, 7 }, 0, 3, desc, new Vector3(0f, -dlgBound, 0f));
		p.movableBlks = new int[] { 0, 1 };
		desc = Singleton<LocalizationManager>.Instance.GetString("tutorial_09");
		yield return StartCoroutine(CoProcessPhase(p));

		SetButton(true, false, false, -dlgBound + 1.4f, 4.7f);
		// Pivot 3 is (2,5) and dir 3 slides down to (2,4), index 1; both are in movableBlks {1,
		// 3}.
		p = MakeExplicitBlockPhase(new int[] { 1, 4, 2, 4, 3, 4, 2, 5 }, 3, 3, desc, new Vector3(0f, -dlgBound - 0.5f, 0f));
		p.movableBlks = new int[] { 1, 3 };

		desc = Singleton<LocalizationManager>.Instance.GetString("tutorial_06");
		yield return StartCoroutine(CoProcessPhase(p));

		SetButton(true, false, false, -dlgBound + 1.4f, 4.7f);
		// Pivot 1 is (6,4) and dir 1 slides up to (6,5), index 2; both are in movableBlks {1, 2}.
		p = MakeExplicitBlockPhase(new int[] { 5, 5, 6, 4, 6, 5, 6, 6, 6, 7, 7, 5 }, 1, 1, desc, new Vector3(0f, -dlgBound - 0.5f, 0f));
		p.movableBlks = new int[] { 1, 2 };

		desc = Singleton<LocalizationManager>.Instance.GetString("tutorial_07");
		yield return StartCoroutine(CoProcessPhase(p));

		// With dlgBound 2, buttons go to y 4.4 and the text offset to 2.5. The positive y makes
		// the board enter from above and leave upward.
		SetButton(true, false, false, dlgBound + 2.4f, 4f);
		p = MakeExplicitBlockPhase(new int[] { 5, 3, 6, 3, 7, 3, 6, 4 }, 3, 3, desc, new Vector3(0f, dlgBound + 0.5f, 0f));
		p.movableBlks = new int[] { 1, 3 };

		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}



	/// <summary>
	/// Two swap phases with a 0.5 s pause, and a smaller font (5.7) for the second text.
	/// </summary>
	IEnumerator tutorial_5_B()
	{
		string desc = Singleton<LocalizationManager>.Instance.GetString("tutorial_14");

		yield return StartCoroutine(TutorialEnter());
		SetButton(true, false, false, -dlgBound + 0.9f, 4.7f);


		Phase p = null;
		msg.fontSize = 7f;
		// Pivot 2 is (4,4) and dir 3 slides down to (4,3), the sixth cell; movableBlks {2, 5} are
		// exactly those two.
		p = MakeExplicitBlockPhase(new int[] { 2, 4, 3, 4, 4, 4, 5, 4, 6, 4, 4, 3 }, 2, 3, desc, new Vector3(0f, -dlgBound - 1f, 0f));
		p.movableBlks = new int[] { 2, 5 };


		desc = Singleton<LocalizationManager>.Instance.GetString("tutorial_15");
		yield return StartCoroutine(CoProcessPhase(p));

		yield return new WaitForSeconds(0.5f);


		SetButton(true, false, false, -dlgBound + 0.9f, 4.7f);
		msg.fontSize = 5.7f;
		// Two cells. Pivot 0 is (4,3) and dir 1 slides up to (4,4).
		p = MakeExplicitBlockPhase(new int[] { 4, 3, 4, 4 }, 0, 1, desc, new Vector3(0f, -dlgBound - 1f, 0f));
		p.movableBlks = new int[] { 0, 1 };

		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}
	/// <summary>
	/// Stage 1 lesson in every list: one swap over four cells, then exit.
	/// </summary>
	IEnumerator tutorial_1_1()
	{

		yield return StartCoroutine(TutorialEnter());
		SetButton(false, false, false, -dlgBound + 0.8f, 4.7f);

		Phase p = null;
		msg.fontSize = 7f;
		string desc = Singleton<LocalizationManager>.Instance.GetString("tutorial_01");
		// Pivot 0 is (2,4) and dir 1 slides up to (2,5); trackers go to those two.
		p = MakeExplicitBlockPhase(new int[] { 2, 4, 2, 5, 3, 5, 4, 5 }, 0, 1, desc, new Vector3(0f, -dlgBound - 1.5f, 0f));
		p.movableBlks = new int[] { 0, 1 };

		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// Same cells and hand as tutorial_1_1, but with fixed English text instead of a localization
	/// key, and skip and done placed at x 0.
	/// </summary>
	IEnumerator tutorial_1_1_B()
	{
		yield return StartCoroutine(TutorialEnter());
		SetButton(false, false, false, -dlgBound + 0.5f, 0f);

		Phase p = null;
		msg.fontSize = 7f;
		p = MakeExplicitBlockPhase(new int[] { 2, 4, 2, 5, 3, 5, 4, 5 }, 0, 1, "Swap pieces to create matches with 3 or more the same color!", new Vector3(0f, -dlgBound - 1.5f, 0f));
		p.movableBlks = new int[] { 0, 1 };

		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// Three swap phases with no visible buttons; desc is refreshed before each phase ends, so it
	/// is always one phase ahead.
	/// </summary>
	IEnumerator tutorial_1_2()
	{
		string desc = Singleton<LocalizationManager>.Instance.GetString("tutorial_02");
		yield return StartCoroutine(TutorialEnter());
		SetButton(false, false, false, -dlgBound + 0.8f, 4.7f);

		Phase p = null;
		msg.fontSize = 7f;
		// Pivot 0 is (1,6) and dir 2 slides right to (2,6), index 3; movableBlks {0, 3} are those
		// two.
		p = MakeExplicitBlockPhase(new int[] { 1, 6, 2, 4, 2, 5, 2, 6, 2, 7 }, 0, 2, desc, new Vector3(0f, -dlgBound - 1.5f, 0f));
		p.movableBlks = new int[] { 0, 3 };

		desc = Singleton<LocalizationManager>.Instance.GetString("tutorial_03");
		yield return StartCoroutine(CoProcessPhase(p));

		SetButton(false, false, false, -dlgBound + 0.8f, 4.7f);
		// Four cells up column 2. Pivot 3 is (2,7) and dir 3 slides down to (2,6), index 2.
		p = MakeExplicitBlockPhase(new int[] { 2, 4, 2, 5, 2, 6, 2, 7 }, 3, 3, desc, new Vector3(0f, -dlgBound - 1.5f, 0f));

		p.movableBlks = new int[] { 3, 2 };

		desc = Singleton<LocalizationManager>.Instance.GetString("tutorial_04");
		yield return StartCoroutine(CoProcessPhase(p));

		SetButton(false, false, false, -dlgBound + 0.8f, 4.7f);
		// Pivot 3 is (4,4) and dir 3 slides down to (4,3), index 2.
		p = MakeExplicitBlockPhase(new int[] { 2, 3, 3, 3, 4, 3, 4, 4, 5, 3 }, 3, 3, desc, new Vector3(0f, -dlgBound - 1.5f, 0f));
		p.movableBlks = new int[] { 3, 2 };
		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// Fixed-text version of tutorial_1_2, with the skip button shown and 0.75 s gaps between
	/// phases.
	/// </summary>
	IEnumerator tutorial_1_2_B()
	{
		yield return StartCoroutine(TutorialEnter());
		SetButton(true, false, false, -dlgBound + 0.5f, 0f);

		Phase p = null;
		msg.fontSize = 7f;
		p = MakeExplicitBlockPhase(new int[] { 1, 6, 2, 4, 2, 5, 2, 6, 2, 7 }, 0, 2, "Match 4 of a kind to make a Line Breaker!", new Vector3(0f, -dlgBound - 1.5f, 0f));
		p.movableBlks = new int[] { 0, 3 };

		yield return StartCoroutine(CoProcessPhase(p));

		yield return new WaitForSeconds(0.75f);

		SetButton(true, false, false, -dlgBound + 0.5f, 0f);
		p = MakeExplicitBlockPhase(new int[] { 2, 4, 2, 5, 2, 6, 2, 7 }, 3, 3, "Match with Line Breaker to use it!", new Vector3(0f, -dlgBound - 1.5f, 0f));
		p.movableBlks = new int[] { 3, 2 };

		yield return StartCoroutine(CoProcessPhase(p));

		yield return new WaitForSeconds(0.75f);

		SetButton(true, false, false, -dlgBound + 0.5f, 0f);
		p = MakeExplicitBlockPhase(new int[] { 2, 3, 3, 3, 4, 3, 4, 4, 5, 3 }, 3, 3, "Make another Line Breaker!", new Vector3(0f, -dlgBound - 1.5f, 0f));
		p.movableBlks = new int[] { 3, 2 };

		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// One swap phase at font size 6.
	/// </summary>
	IEnumerator tutorial_1_3()
	{
		string desc = Singleton<LocalizationManager>.Instance.GetString("tutorial_05");
		yield return StartCoroutine(TutorialEnter());
		SetButton(false, false, false, -dlgBound + 0.8f, 4.7f);

		Phase p = null;
		msg.fontSize = 6f;
		// Pivot 2 is (4,5) and dir 3 slides down to (4,4), index 1; movableBlks {2, 1} names those
		// two.
		p = MakeExplicitBlockPhase(new int[] { 3, 4, 4, 4, 4, 5, 5, 4, 6, 4 }, 2, 3, desc, new Vector3(0f, -dlgBound - 1.5f, 0f));

		p.movableBlks = new int[] { 2, 1 };
		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// Fixed-text version of tutorial_1_3, with skip visible.
	/// </summary>
	IEnumerator tutorial_1_3_B()
	{
		yield return StartCoroutine(TutorialEnter());
		SetButton(true, false, false, -dlgBound + 0.5f, 0f);

		Phase p = null;
		msg.fontSize = 6f;
		p = MakeExplicitBlockPhase(new int[] { 3, 4, 4, 4, 4, 5, 5, 4, 6, 4 }, 2, 3, "Make matches to clear the Ice and Reveal the Shark Family!", new Vector3(0f, -dlgBound - 1.5f, 0f));

		p.movableBlks = new int[] { 2, 1 };
		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// Two swap phases: a six-cell T, then a column of four.
	/// </summary>
	IEnumerator tutorial_2_1()
	{
		string desc = Singleton<LocalizationManager>.Instance.GetString("tutorial_06");
		yield return StartCoroutine(TutorialEnter());
		SetButton(false, false, false, -dlgBound + 0.8f, 4.7f);

		Phase p = null;
		msg.fontSize = 7f;
		// Pivot 1 is (4,2) and dir 1 slides up to (4,3), index 2.
		p = MakeExplicitBlockPhase(new int[] { 3, 3, 4, 2, 4, 3, 4, 4, 4, 5, 5, 3 }, 1, 1, desc, new Vector3(0f, -dlgBound - 1.5f, 0f));

		p.movableBlks = new int[] { 1, 2 };
		desc = Singleton<LocalizationManager>.Instance.GetString("tutorial_07");
		yield return StartCoroutine(CoProcessPhase(p));

		SetButton(false, false, false, -dlgBound + 0.8f, 4.7f);
		// Pivot 0 is (4,3) and dir 1 slides up to (4,4).
		p = MakeExplicitBlockPhase(new int[] { 4, 3, 4, 4, 4, 5, 4, 6 }, 0, 1, desc, new Vector3(0f, -dlgBound - 1.5f, 0f));
		p.movableBlks = new int[] { 0, 1 };

		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// Fixed-text version of tutorial_2_1, with a 0.75 s gap between its phases.
	/// </summary>
	IEnumerator tutorial_2_1_B()
	{
		yield return StartCoroutine(TutorialEnter());
		SetButton(false, false, false, -dlgBound + 0.5f, 0f);

		Phase p = null;
		msg.fontSize = 7f;
		p = MakeExplicitBlockPhase(new int[] { 3, 3, 4, 2, 4, 3, 4, 4, 4, 5, 5, 3 }, 1, 1, "Match in a T-shape to create a X-Breaker!", new Vector3(0f, -dlgBound - 1.5f, 0f));

		p.movableBlks = new int[] { 1, 2 };
		yield return StartCoroutine(CoProcessPhase(p));

		yield return new WaitForSeconds(0.75f);

		SetButton(false, false, false, -dlgBound + 0.5f, 0f);
		p = MakeExplicitBlockPhase(new int[] { 4, 3, 4, 4, 4, 5, 4, 6 }, 0, 1, "Match with the X-Breaker to use it!", new Vector3(0f, -dlgBound - 1.5f, 0f));
		p.movableBlks = new int[] { 0, 1 };

		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// Three swap phases; font size 7 is set again before the third.
	/// </summary>
	IEnumerator tutorial_2_2()
	{
		string desc = Singleton<LocalizationManager>.Instance.GetString("tutorial_08");
		yield return StartCoroutine(TutorialEnter());
		SetButton(false, false, false, -dlgBound + 0.8f, 4.7f);

		Phase p = null;
		msg.fontSize = 7f;
		// Pivot 5 is (4,5) and dir 4 slides left to (3,5), index 4; movableBlks {4, 5} are those
		// two.
		p = MakeExplicitBlockPhase(new int[] { 1, 5, 2, 5, 3, 3, 3, 4, 3, 5, 4, 5 }, 5, 4, desc, new Vector3(0f, -dlgBound - 1.5f, 0f));

		p.movableBlks = new int[] { 4, 5 };
		desc = Singleton<LocalizationManager>.Instance.GetString("tutorial_09");
		yield return StartCoroutine(CoProcessPhase(p));

		SetButton(false, false, false, -dlgBound + 0.8f, 4.7f);
		// Pivot 0 is (3,3) and dir 1 slides up to (3,4).
		p = MakeExplicitBlockPhase(new int[] { 3, 3, 3, 4, 3, 5, 3, 6 }, 0, 1, desc, new Vector3(0f, -dlgBound - 1.5f, 0f));

		p.movableBlks = new int[] { 0, 1 };
		desc = Singleton<LocalizationManager>.Instance.GetString("tutorial_10");
		yield return StartCoroutine(CoProcessPhase(p));

		SetButton(false, false, false, -dlgBound + 0.8f, 4.7f);

		msg.fontSize = 7f;
		// Pivot 5 is (5,5) and dir 3 slides down to (5,4), index 4.
		p = MakeExplicitBlockPhase(new int[] { 3, 4, 4, 4, 5, 2, 5, 3, 5, 4, 5, 5 }, 5, 3, desc, new Vector3(0f, -dlgBound - 1.5f, 0f));

		p.movableBlks = new int[] { 5, 4 };
		yield return StartCoroutine(CoProcessPhase(p));
		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// Fixed-text version of tutorial_2_2, with skip visible and a 0.75 s pause before the third
	/// phase.
	/// </summary>
	IEnumerator tutorial_2_2_B()
	{
		yield return StartCoroutine(TutorialEnter());
		SetButton(true, false, false, -dlgBound + 0.5f, 0f);

		Phase p = null;
		msg.fontSize = 7f;
		p = MakeExplicitBlockPhase(new int[] { 1, 5, 2, 5, 3, 3, 3, 4, 3, 5, 4, 5 }, 5, 4, "Match in a L-shape to create a Bomb Breaker!", new Vector3(0f, -dlgBound - 1.5f, 0f));

		p.movableBlks = new int[] { 4, 5 };
		yield return StartCoroutine(CoProcessPhase(p));

		SetButton(true, false, false, -dlgBound + 0.5f, 0f);
		p = MakeExplicitBlockPhase(new int[] { 3, 3, 3, 4, 3, 5, 3, 6 }, 0, 1, "Match with the Bomb Breaker to use it!", new Vector3(0f, -dlgBound - 1.5f, 0f));

		p.movableBlks = new int[] { 0, 1 };
		yield return StartCoroutine(CoProcessPhase(p));

		yield return new WaitForSeconds(0.75f);

		SetButton(true, false, false, -dlgBound + 0.5f, 0f);

		msg.fontSize = 7f;
		p = MakeExplicitBlockPhase(new int[] { 3, 4, 4, 4, 5, 2, 5, 3, 5, 4, 5, 5 }, 5, 3, "Make another \nBomb Breaker", new Vector3(0f, -dlgBound - 1.5f, 0f));

		p.movableBlks = new int[] { 5, 4 };
		yield return StartCoroutine(CoProcessPhase(p));
		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// Same cells, pivots and text keys as tutorial_3_B, with the button row 0.4 higher at
	/// -dlgBound + 0.8.
	/// </summary>
	IEnumerator tutorial_3_1()
	{
		string desc = Singleton<LocalizationManager>.Instance.GetString("tutorial_11");
		yield return StartCoroutine(TutorialEnter());
		SetButton(false, false, false, -dlgBound + 0.8f, 4.7f);

		Phase p = null;
		msg.fontSize = 7f;
		p = MakeExplicitBlockPhase(new int[] { 3, 4, 3, 5, 4, 4, 4, 5, 4, 6 }, 4, 3, desc, new Vector3(0f, -dlgBound - 1.5f, 0f));

		p.movableBlks = new int[] { 3, 4 };

		desc = Singleton<LocalizationManager>.Instance.GetString("tutorial_12");
		yield return StartCoroutine(CoProcessPhase(p));

		SetButton(false, false, false, -dlgBound + 0.8f, 4.7f);
		p = MakeExplicitBlockPhase(new int[] { 3, 4, 3, 5, 3, 6, 4, 4 }, 3, 4, desc, new Vector3(0f, -dlgBound - 1.5f, 0f));
		p.movableBlks = new int[] { 0, 3 };
		desc = Singleton<LocalizationManager>.Instance.GetString("tutorial_13");
		yield return StartCoroutine(CoProcessPhase(p));

		SetButton(false, false, false, -dlgBound + 0.8f, 4.7f);
		p = MakeExplicitBlockPhase(new int[] { 2, 5, 2, 6, 3, 5, 3, 6, 4, 6 }, 4, 4, desc, new Vector3(0f, -dlgBound - 1.5f, 0f));
		p.movableBlks = new int[] { 4, 3 };

		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// Fixed-text version of tutorial_3_1, with a 0.75 s pause before the last phase.
	/// </summary>
	IEnumerator tutorial_3_1_B()
	{
		yield return StartCoroutine(TutorialEnter());
		SetButton(false, false, false, -dlgBound + 0.5f, 0f);

		Phase p = null;
		msg.fontSize = 7f;
		p = MakeExplicitBlockPhase(new int[] { 3, 4, 3, 5, 4, 4, 4, 5, 4, 6 }, 4, 3, "Make a Square-Shaped Match to build \na Pilot Fish!", new Vector3(0f, -dlgBound - 1.5f, 0f));

		p.movableBlks = new int[] { 3, 4 };

		yield return StartCoroutine(CoProcessPhase(p));

		SetButton(false, false, false, -dlgBound + 0.5f, 0f);
		p = MakeExplicitBlockPhase(new int[] { 3, 4, 3, 5, 3, 6, 4, 4 }, 3, 4, "The Pilot Fish will remove the most critical piece for the mission.", new Vector3(0f, -dlgBound - 1.5f, 0f));
		p.movableBlks = new int[] { 0, 3 };
		yield return StartCoroutine(CoProcessPhase(p));

		yield return new WaitForSeconds(0.75f);


		SetButton(false, false, false, -dlgBound + 0.5f, 0f);
		p = MakeExplicitBlockPhase(new int[] { 2, 5, 2, 6, 3, 5, 3, 6, 4, 6 }, 4, 4, "Make another Pilot Fish!", new Vector3(0f, -dlgBound - 1.5f, 0f));
		p.movableBlks = new int[] { 4, 3 };

		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// Two swap phases: a six-cell shape, then a two-cell pair.
	/// </summary>
	IEnumerator tutorial_3_2()
	{
		string desc = Singleton<LocalizationManager>.Instance.GetString("tutorial_14");
		yield return StartCoroutine(TutorialEnter());
		SetButton(false, false, false, -dlgBound + 0.8f, 4.7f);

		Phase p = null;
		msg.fontSize = 7f;
		// Pivot 3 is (4,5) and dir 3 slides down to (4,4), index 2; movableBlks {2, 3} are those
		// two.
		p = MakeExplicitBlockPhase(new int[] { 2, 4, 3, 4, 4, 4, 4, 5, 5, 4, 6, 4 }, 3, 3, desc, new Vector3(0f, -dlgBound - 1.5f, 0f));

		p.movableBlks = new int[] { 2, 3 };

		desc = Singleton<LocalizationManager>.Instance.GetString("tutorial_15");
		yield return StartCoroutine(CoProcessPhase(p));

		SetButton(false, false, false, -dlgBound + 0.8f, 4.7f);
		// Pivot 0 is (4,4) and dir 3 slides down to (4,3); both cells get trackers.
		p = MakeExplicitBlockPhase(new int[] { 4, 4, 4, 3 }, 0, 3, desc, new Vector3(0f, -dlgBound - 1.5f, 0f));

		p.movableBlks = new int[] { 0, 1 };

		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// Fixed-text version of tutorial_3_2, with skip visible and a 0.75 s pause.
	/// </summary>
	IEnumerator tutorial_3_2_B()
	{
		yield return StartCoroutine(TutorialEnter());
		SetButton(true, false, false, -dlgBound + 0.5f, 0f);

		Phase p = null;
		msg.fontSize = 7f;
		p = MakeExplicitBlockPhase(new int[] { 2, 4, 3, 4, 4, 4, 4, 5, 5, 4, 6, 4 }, 3, 3, "Match 5 of a kind to build a Rainbow Stone!", new Vector3(0f, -dlgBound - 1.5f, 0f));

		p.movableBlks = new int[] { 2, 3 };

		yield return StartCoroutine(CoProcessPhase(p));

		yield return new WaitForSeconds(0.75f);


		SetButton(true, false, false, -dlgBound + 0.5f, 0f);
		p = MakeExplicitBlockPhase(new int[] { 4, 4, 4, 3 }, 0, 3, "Swap the Rainbow Stone with any color to clear that color from the board!", new Vector3(0f, -dlgBound - 1.5f, 0f));

		p.movableBlks = new int[] { 0, 1 };

		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}


	IEnumerator tutorial_4_0_A()
	{

		string desc = Singleton<LocalizationManager>.Instance.GetString("tutorial_16");
		yield return StartCoroutine(TutorialEnter());

		// This lesson shows only the plain text form. It runs no phase and never calls
		// TutorialExit, so it stays up until the overlay is closed elsewhere, such as by skip.
		curtain.SetActive(true);
		NotPosSetButton(false, false, false);

		contentsMSG.fontSize = 6f;
		// form is hidden and NormalForm shown, so neither msg nor the board appears; the text goes
		// to contentsMSG.
		form.gameObject.SetActive(false);
		NormalForm.SetActive(true);
		contentsMSG.text = desc;
	}


	/// <summary>
	/// Same text-only layout as tutorial_4_0_A, with a fixed string in place of a localized one.
	/// </summary>
	IEnumerator tutorial_4_0_B()
	{
		yield return StartCoroutine(TutorialEnter());

		curtain.SetActive(true);
		NotPosSetButton(false, false, false);

		contentsMSG.fontSize = 6f;
		form.gameObject.SetActive(false);
		NormalForm.SetActive(true);
		contentsMSG.text = "I love the color yellow. Match the yellows \n& i'll give you someting special.";

	}

	/// <summary>
	/// One swap phase with fixed text. Pivot 1 is (4,5) and dir 1 slides up to (4,6), index 2.
	/// </summary>
	IEnumerator tutorial_4_1()
	{
		yield return StartCoroutine(TutorialEnter());
		SetButton(false, false, false, -dlgBound + 0.8f, 4.7f);

		Phase p = null;
		msg.fontSize = 7f;
		p = MakeExplicitBlockPhase(new int[] { 3, 6, 4, 5, 4, 6, 5, 6 }, 1, 1, "Great! You can get more Shark Booster!", new Vector3(0f, -dlgBound - 1.5f, 0f));
		p.movableBlks = new int[] { 1, 2 };
		yield return StartCoroutine(CoProcessPhase(p));
		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// Twelve cells shown for reading, with the done button visible.
	/// </summary>
	IEnumerator tutorial_5()
	{
		string desc = Singleton<LocalizationManager>.Instance.GetString("tutorial_17");
		yield return StartCoroutine(TutorialEnter());
		SetButton(false, false, true, -dlgBound + 0.8f, 4.7f);


		Phase p = null;
		msg.fontSize = 7f;
		// Pivot 0 with dir 0 shows no hand. With isTouchOnTarget false any mask tap ends the
		// phase, although movableBlks {2, 3} still gives (3,3) and (3,4) trackers.
		p = MakeExplicitBlockPhase(new int[] { 4, 6, 2, 4, 3, 3, 3, 4, 3, 5, 4, 2, 4, 3, 4, 5, 5, 3, 5, 4, 5, 5, 6, 4 }, 0, 0, desc, new Vector3(0f, -dlgBound - 1.5f, 0f));
		p.movableBlks = new int[] { 2, 3 };
		p.isTouchOnTarget = false;

		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());

	}

	/// <summary>
	/// One swap phase at font size 6.
	/// </summary>
	IEnumerator tutorial_6()
	{
		string desc = Singleton<LocalizationManager>.Instance.GetString("tutorial_18");
		yield return StartCoroutine(TutorialEnter());
		SetButton(false, false, false, -dlgBound + 0.8f, 4.7f);


		Phase p = null;
		msg.fontSize = 6f;
		// Pivot 2 is (2,3) and dir 3 slides down to (2,2), index 1.
		p = MakeExplicitBlockPhase(new int[] { 1, 2, 2, 2, 2, 3, 3, 2 }, 2, 3, desc, new Vector3(0f, -dlgBound - 1.5f, 0f));
		p.movableBlks = new int[] { 1, 2 };
		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// Text-only layout like tutorial_4_0_A, with the tutorial_47 text.
	/// </summary>
	IEnumerator tutorial_6_B()
	{
		string desc = Singleton<LocalizationManager>.Instance.GetString("tutorial_47");
		yield return StartCoroutine(TutorialEnter());
		curtain.SetActive(true);
		NotPosSetButton(false, false, false);
		contentsMSG.fontSize = 6f;
		form.gameObject.SetActive(false);
		NormalForm.SetActive(true);
		contentsMSG.text = desc;
	}

	/// <summary>
	/// Same cells, flags, buttons and text key as tutorial_5.
	/// </summary>
	IEnumerator tutorial_7_B()
	{
		string desc = Singleton<LocalizationManager>.Instance.GetString("tutorial_17");
		yield return StartCoroutine(TutorialEnter());
		SetButton(false, false, true, -dlgBound + 0.8f, 4.7f);


		Phase p = null;
		msg.fontSize = 7f;
		p = MakeExplicitBlockPhase(new int[] { 4, 6, 2, 4, 3, 3, 3, 4, 3, 5, 4, 2, 4, 3, 4, 5, 5, 3, 5, 4, 5, 5, 6, 4 }, 0, 0, desc, new Vector3(0f, -dlgBound - 1.5f, 0f));
		p.movableBlks = new int[] { 2, 3 };
		p.isTouchOnTarget = false;

		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());

	}

	/// <summary>
	/// Same cells, buttons and text key as tutorial_6.
	/// </summary>
	IEnumerator tutorial_8_B()
	{
		string desc = Singleton<LocalizationManager>.Instance.GetString("tutorial_18");
		yield return StartCoroutine(TutorialEnter());
		SetButton(false, false, false, -dlgBound + 0.8f, 4.7f);


		Phase p = null;
		msg.fontSize = 6f;
		p = MakeExplicitBlockPhase(new int[] { 1, 2, 2, 2, 2, 3, 3, 2 }, 2, 3, desc, new Vector3(0f, -dlgBound - 1.5f, 0f));
		p.movableBlks = new int[] { 1, 2 };
		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// One swap on two cells, with every button hidden.
	/// </summary>
	IEnumerator tutorial_9()
	{
		string desc = Singleton<LocalizationManager>.Instance.GetString("tutorial_19");

		yield return StartCoroutine(TutorialEnter());
		SetButton(false, false, false, -dlgBound + 0.8f, 4.7f);


		Phase p = null;
		msg.fontSize = 6f;
		// Pivot 1 is (4,5) and dir 3 slides down to (4,4).
		p = MakeExplicitBlockPhase(new int[] { 4, 4, 4, 5 }, 1, 3, desc, new Vector3(0f, -dlgBound - 1.5f, 0f));
		p.movableBlks = new int[] { 0, 1 };

		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// One swap phase over five cells.
	/// </summary>
	IEnumerator tutorial_11()
	{
		string desc = Singleton<LocalizationManager>.Instance.GetString("tutorial_20");
		yield return StartCoroutine(TutorialEnter());
		SetButton(false, false, false, -dlgBound + 0.8f, 4.7f);


		Phase p = null;
		msg.fontSize = 6f;
		// Pivot 4 is (5,5) and dir 4 slides left to (4,5), index 2; movableBlks {2, 4} are those
		// two.
		p = MakeExplicitBlockPhase(new int[] { 4, 3, 4, 4, 4, 5, 4, 6, 5, 5 }, 4, 4, desc, new Vector3(0f, -dlgBound - 1.5f, 0f));

		p.movableBlks = new int[] { 2, 4 };
		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// Two swap phases whose texts come from the keys booster1 and booster2.
	/// </summary>
	IEnumerator tutorial_11_C()
	{
		string desc = Singleton<LocalizationManager>.Instance.GetString("booster1");
		yield return StartCoroutine(TutorialEnter());
		SetButton(false, false, false, -dlgBound + 0.8f, 4.7f);


		Phase p = null;
		msg.fontSize = 7f;
		// Pivot 2 is (4,4) and dir 3 slides down to (4,3), index 1.
		p = MakeExplicitBlockPhase(new int[] { 3, 3, 4, 3, 4, 4, 5, 3 }, 2, 3, desc, new Vector3(0f, -dlgBound - 1.5f, 0f));
		p.movableBlks = new int[] { 1, 2 };


		desc = Singleton<LocalizationManager>.Instance.GetString("booster2");
		yield return StartCoroutine(CoProcessPhase(p));

		SetButton(false, false, false, -dlgBound + 0.8f, 4.7f);
		// Pivot 1 is (4,0) and dir 1 slides up to (4,1), index 2.
		p = MakeExplicitBlockPhase(new int[] { 3, 1, 4, 0, 4, 1, 5, 1 }, 1, 1, desc, new Vector3(0f, -dlgBound - 1.5f, 0f));

		p.movableBlks = new int[] { 1, 2 };

		yield return StartCoroutine(CoProcessPhase(p));


		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// One swap phase at font size 6.
	/// </summary>
	IEnumerator tutorial_12_C()
	{
		string desc = Singleton<LocalizationManager>.Instance.GetString("tutorial_20");
		yield return StartCoroutine(TutorialEnter());
		SetButton(false, false, false, -dlgBound + 0.8f, 4.7f);


		Phase p = null;
		msg.fontSize = 6f;
		// Pivot 1 is (4,2) and dir 1 slides up to (4,3), index 2.
		p = MakeExplicitBlockPhase(new int[] { 3, 3, 4, 2, 4, 3, 5, 3 }, 1, 1, desc, new Vector3(0f, -dlgBound - 1.5f, 0f));

		p.movableBlks = new int[] { 1, 2 };
		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// Only done is visible. The button row sits at -dlgBound with skip and done at x 0, and the
	/// text 2 lower.
	/// </summary>
	IEnumerator tutorial_15()
	{
		string desc = Singleton<LocalizationManager>.Instance.GetString("tutorial_21");
		yield return StartCoroutine(TutorialEnter());
		SetButton(false, false, true, -dlgBound + 0, 0f);


		Phase p = null;
		msg.fontSize = 6f;
		// Four cells with dir 0, so no hand. isTouchOnTarget stays true and more than one cell is
		// shown, so a tap on a mask does not end the phase; it ends on a move or through
		// OnClickAny.
		p = MakeExplicitBlockPhase(new int[] { 0, 5, 2, 3, 6, 3, 8, 5 }, 0, 0, desc, new Vector3(0f, -dlgBound - 2f, 0f));

		p.movableBlks = new int[] { 2, 4 };
		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// One swap phase over five cells.
	/// </summary>
	IEnumerator tutorial_17()
	{
		string desc = Singleton<LocalizationManager>.Instance.GetString("tutorial_22");
		yield return StartCoroutine(TutorialEnter());
		SetButton(false, false, false, -dlgBound + 0.8f, 4.7f);


		Phase p = null;
		msg.fontSize = 6f;
		// Pivot 0 is (0,1) and dir 2 slides right to (1,1); movableBlks {0, 1} are those two.
		p = MakeExplicitBlockPhase(new int[] { 0, 1, 1, 1, 1, 2, 2, 1, 2, 2 }, 0, 2, desc, new Vector3(0f, -dlgBound - 1.5f, 0f));


		p.movableBlks = new int[] { 0, 1 };
		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	IEnumerator tutorial_17_C()
	{
		string desc = Singleton<LocalizationManager>.Instance.GetString("tutorial_22");
		yield return StartCoroutine(TutorialEnter());
		SetButton(false, false, false, -dlgBound + 0.8f, 4.7f);


		Phase p = null;
		msg.fontSize = 6f;
		// The tutorial_17 swap in the opposite corner: pivot 0 is (6,8) and dir 2 slides right to
		// (7,8).
		p = MakeExplicitBlockPhase(new int[] { 6, 8, 7, 8, 7, 7, 8, 7, 8, 8 }, 0, 2, desc, new Vector3(0f, -dlgBound - 1.5f, 0f));


		p.movableBlks = new int[] { 0, 1 };
		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	IEnumerator tutorial_18_C()
	{
		string desc = Singleton<LocalizationManager>.Instance.GetString("tutorial_25");
		yield return StartCoroutine(TutorialEnter());
		SetButton(false, false, false, -dlgBound + 0.8f, 4.7f);


		Phase p = null;
		msg.fontSize = 6f;
		// Pivot 0 is (6,8) and dir 3 slides down to (6,7).
		p = MakeExplicitBlockPhase(new int[] { 6, 8, 6, 7, 7, 7, 8, 7 }, 0, 3, desc, new Vector3(0f, -dlgBound - 1.5f, 0f));


		p.movableBlks = new int[] { 0, 1 };
		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}


	IEnumerator tutorial_17_B()
	{
		string desc = Singleton<LocalizationManager>.Instance.GetString("tutorial_05");
		yield return StartCoroutine(TutorialEnter());
		SetButton(false, false, false, -dlgBound + 0.8f, 4.7f);


		Phase p = null;
		msg.fontSize = 6f;
		// Same cells as tutorial_17, with the tutorial_05 text.
		p = MakeExplicitBlockPhase(new int[] { 0, 1, 1, 1, 1, 2, 2, 1, 2, 2 }, 0, 2, desc, new Vector3(0f, -dlgBound - 1.5f, 0f));


		p.movableBlks = new int[] { 0, 1 };
		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// Booster lesson. It grants two honey_brush, frames the item button, then has the player tap
	/// one cell and make one swap.
	/// </summary>
	IEnumerator tutorial_18()
	{
		string desc = Singleton<LocalizationManager>.Instance.GetString("tutorial_23");

		yield return StartCoroutine(TutorialEnter());
		SetButton(true, false, false, dlgBound + 2f, 4f);

		Phase p = null;
		msg.fontSize = 6f;

		// The booster is granted and saved before the item buttons are rearranged. The 0.2 s wait
		// lets the new button exist before GameObject.Find looks it up by name.
		Wallet.Gain("honey_brush", 2, "tutorial");
		Wallet.Save();
		DataContainer<Data.Root>.Data.gameData.record.HoneyBrushUnlocked = true;
		DataContainer<Data.Root>.Data.gameData.SaveContext();

		Scene.SendMessage<PlayOverlayHandler>("ArrangeItemButtons", null);

		yield return new WaitForSeconds(0.2f);
		// Targeted focus phase on the button found by name: the hand bobs under it, and a tap on
		// the mask forwards SimulateClick to the button and ends the phase.
		p = MakePhase(new GameObject[] { GameObject.Find("item_spreader_brush") }, 0, true, desc, new Vector3(0f, dlgBound, 0f));

		desc = Singleton<LocalizationManager>.Instance.GetString("tutorial_24");

		yield return StartCoroutine(CoProcessPhase(p));

		SetButton(false, false, false, -dlgBound + 2f, 4f);
		msg.fontSize = 7f;
		// One cell with dir 5. A single-cell phase ends on a tap, and the hand taps in place.
		p = MakeExplicitBlockPhase(new int[] { 1, 6 }, 0, 5, desc, new Vector3(0f, -dlgBound, 0f));
		desc = Singleton<LocalizationManager>.Instance.GetString("tutorial_25");

		yield return StartCoroutine(CoProcessPhase(p));

		// 4 s of extra waiting after the board settles, before the closing swap.
		yield return new WaitForSeconds(4f);

		SetButton(true, false, false, -dlgBound + 0.8f, 4.7f);
		msg.fontSize = 6f;
		// Pivot 4 is (7,3) and dir 3 slides down to (7,2), index 3; movableBlks {3, 4} are those
		// two.
		p = MakeExplicitBlockPhase(new int[] { 6, 1, 6, 2, 7, 1, 7, 2, 7, 3 }, 4, 3, desc, new Vector3(0f, -dlgBound - 1.5f, 0f));
		p.movableBlks = new int[] { 3, 4 };
		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// List C's once-only counterpart of tutorial_18: the same grant and button focus, then one tap
	/// on (4,4), without the closing swap.
	/// </summary>
	IEnumerator tutorial_20_C()
	{
		string desc = Singleton<LocalizationManager>.Instance.GetString("tutorial_23");

		yield return StartCoroutine(TutorialEnter());
		SetButton(true, false, false, dlgBound + 2f, 4f);

		Phase p = null;
		msg.fontSize = 6f;

		Wallet.Gain("honey_brush", 2, "tutorial");
		Wallet.Save();
		DataContainer<Data.Root>.Data.gameData.record.HoneyBrushUnlocked = true;
		DataContainer<Data.Root>.Data.gameData.SaveContext();

		Scene.SendMessage<PlayOverlayHandler>("ArrangeItemButtons", null);

		yield return new WaitForSeconds(0.2f);
		p = MakePhase(new GameObject[] { GameObject.Find("item_spreader_brush") }, 0, true, desc, new Vector3(0f, dlgBound, 0f));

		desc = Singleton<LocalizationManager>.Instance.GetString("tutorial_24");

		yield return StartCoroutine(CoProcessPhase(p));

		SetButton(false, false, false, -dlgBound + 2f, 4f);
		msg.fontSize = 7f;
		p = MakeExplicitBlockPhase(new int[] { 4, 4 }, 0, 5, desc, new Vector3(0f, -dlgBound, 0f));

		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// One swap phase over five cells.
	/// </summary>
	IEnumerator tutorial_19()
	{
		string desc = Singleton<LocalizationManager>.Instance.GetString("tutorial_26");
		yield return StartCoroutine(TutorialEnter());
		SetButton(false, false, false, -dlgBound + 0.8f, 4.7f);


		Phase p = null;
		msg.fontSize = 6f;
		// Pivot 4 is (8,6) and dir 4 slides left to (7,6), index 3; movableBlks {3, 4} are those
		// two.
		p = MakeExplicitBlockPhase(new int[] { 6, 5, 6, 6, 7, 5, 7, 6, 8, 6 }, 4, 4, desc, new Vector3(0f, -dlgBound - 1.5f, 0f));

		p.movableBlks = new int[] { 3, 4 };
		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// A large area with only done visible and no hand.
	/// </summary>
	IEnumerator tutorial_21()
	{
		string desc = Singleton<LocalizationManager>.Instance.GetString("tutorial_27");
		yield return StartCoroutine(TutorialEnter());
		SetButton(false, false, true, -dlgBound + 0, 0f);


		Phase p = null;
		msg.fontSize = 6f;
		// 34 coordinate pairs, so 34 masks are built. With pivot 0 and dir 0 no hand shows, and a
		// tap does not end this targeted multi-cell phase. movableBlks {0, 2} gives trackers to
		// (0,3) and (1,2).
		p = MakeExplicitBlockPhase(new int[] { 0, 3, 0, 4, 1, 2, 1, 3, 1, 4, 1, 5, 2, 1, 2, 2, 2, 3, 2, 4, 2, 5, 2, 6, 3, 1, 3, 2, 3, 3, 3, 4, 3, 5, 4, 1, 4, 2, 4, 3, 4, 4, 4, 5, 5, 1, 5, 2, 5, 3, 5, 4, 5, 5, 5, 6, 6, 2, 6, 3, 6, 4, 6, 5, 7, 3, 7, 4 }, 0, 0, desc, new Vector3(0f, -dlgBound - 2f, 0f));

		p.movableBlks = new int[] { 0, 2 };
		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// Grants two change_lollipop, then runs four phases: frame the item button, tap (2,4), tap
	/// (4,3) with the board at the top, then swap (4,3) with (5,3).
	/// </summary>
	IEnumerator TutorialShrimp()
	{
		string desc = Singleton<LocalizationManager>.Instance.GetString("tutorial_41");
		yield return StartCoroutine(TutorialEnter());
		SetButton(true, false, false, dlgBound + 2f, 4f);


		Phase p = null;
		msg.fontSize = 6f;

		Wallet.Gain("change_lollipop", 2, "tutorial");
		Wallet.Save();
		DataContainer<Data.Root>.Data.gameData.record.ChangeLollipopUnlocked = true;
		DataContainer<Data.Root>.Data.gameData.SaveContext();

		Scene.SendMessage<PlayOverlayHandler>("ArrangeItemButtons", null);

		yield return new WaitForSeconds(0.2f);
		p = MakePhase(new GameObject[] { GameObject.Find("item_change_lollipop") }, 0, true, desc, new Vector3(0f, dlgBound, 0f));

		desc = Singleton<LocalizationManager>.Instance.GetString("tutorial_42");

		yield return StartCoroutine(CoProcessPhase(p));

		SetButton(false, false, false, -dlgBound + 2f, 4f);
		msg.fontSize = 7f;
		p = MakeExplicitBlockPhase(new int[] { 2, 4 }, 0, 5, desc, new Vector3(0f, -dlgBound, 0f));

		desc = Singleton<LocalizationManager>.Instance.GetString("tutorial_43");


		yield return StartCoroutine(CoProcessPhase(p));

		SetButton(false, false, false, dlgBound + 2f, 4f);
		// With dlgBound 2 the text offset is 2, so this single-cell phase enters from above, while
		// the phases before and after come from below.
		p = MakeExplicitBlockPhase(new int[] { 4, 3 }, 0, 5, desc, new Vector3(0f, dlgBound, 0f));

		desc = Singleton<LocalizationManager>.Instance.GetString("tutorial_44");

		yield return StartCoroutine(CoProcessPhase(p));

		SetButton(false, false, false, -dlgBound + 2f, 4f);
		// Pivot 0 is (4,3) and dir 2 slides right to (5,3).
		p = MakeExplicitBlockPhase(new int[] { 4, 3, 5, 3 }, 0, 2, desc, new Vector3(0f, -dlgBound - 1.5f, 0f));
		p.movableBlks = new int[] { 0, 1 };


		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// One swap phase over four cells.
	/// </summary>
	IEnumerator tutorial_26()
	{
		string desc = Singleton<LocalizationManager>.Instance.GetString("tutorial_28");
		yield return StartCoroutine(TutorialEnter());
		SetButton(false, false, false, -dlgBound + 0.8f, 4.7f);


		Phase p = null;
		msg.fontSize = 6f;
		// Pivot 1 is (3,8) and dir 3 slides down to (3,7), index 0; movableBlks {0, 1} are those
		// two.
		p = MakeExplicitBlockPhase(new int[] { 3, 7, 3, 8, 4, 7, 5, 7 }, 1, 3, desc, new Vector3(0f, -dlgBound - 1.5f, 0f));

		p.movableBlks = new int[] { 0, 1 };
		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// Five cells in a row, no hand, done visible.
	/// </summary>
	IEnumerator tutorial_28()
	{
		string desc = Singleton<LocalizationManager>.Instance.GetString("tutorial_29");
		yield return StartCoroutine(TutorialEnter());
		SetButton(false, false, true, -dlgBound + 0.7f, 0f);


		Phase p = null;
		msg.fontSize = 6f;
		// dir 0 with a targeted multi-cell phase: taps do not end it; a move or OnClickAny does.
		p = MakeExplicitBlockPhase(new int[] { 2, 4, 3, 4, 4, 4, 5, 4, 6, 4 }, 0, 0, desc, new Vector3(0f, -dlgBound - 1.5f, 0f));

		p.movableBlks = new int[] { 0, 1 };
		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// Two reading phases: next is visible on the first, done on the second, which moves to the
	/// top.
	/// </summary>
	IEnumerator tutorial_32()
	{
		string desc = Singleton<LocalizationManager>.Instance.GetString("tutorial_30");
		yield return StartCoroutine(TutorialEnter());
		SetButton(false, true, false, -dlgBound + 0.7f, 0f);


		Phase p = null;
		msg.fontSize = 6f;
		// Six cells with dir 0, so no hand; movableBlks {0, 4} are (3,3) and (5,3).
		p = MakeExplicitBlockPhase(new int[] { 3, 3, 3, 4, 4, 3, 4, 4, 5, 3, 5, 4 }, 0, 0, desc, new Vector3(0f, -dlgBound - 1.5f, 0f));
		p.movableBlks = new int[] { 0, 4 };
		desc = Singleton<LocalizationManager>.Instance.GetString("tutorial_31");
		yield return StartCoroutine(CoProcessPhase(p));
		SetButton(false, false, true, dlgBound + 0.7f, 0f);
		// 27 cells, rows 0 to 2 across x 0 to 8. With dlgBound 2 the text offset is 0.5, positive,
		// so the board enters from above.
		p = MakeExplicitBlockPhase(new int[] { 0, 0, 1, 0, 2, 0, 3, 0, 4, 0, 5, 0, 6, 0, 7, 0, 8, 0, 0, 1, 1, 1, 2, 1, 3, 1, 4, 1, 5, 1, 6, 1, 7, 1, 8, 1, 0, 2, 1, 2, 2, 2, 3, 2, 4, 2, 5, 2, 6, 2, 7, 2, 8, 2 }, 0, 0, desc, new Vector3(0f, dlgBound - 1.5f, 0f));
		p.movableBlks = new int[] { 2, 3 };


		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// Done at -dlgBound and x 0, with the text 2 lower.
	/// </summary>
	IEnumerator tutorial_41()
	{
		string desc = Singleton<LocalizationManager>.Instance.GetString("tutorial_32");
		yield return StartCoroutine(TutorialEnter());
		SetButton(false, false, true, -dlgBound, 0f);


		Phase p = null;
		msg.fontSize = 6f;
		// Twelve cells with dir 0; movableBlks {0, 1} are (1,1) and (1,6).
		p = MakeExplicitBlockPhase(new int[] { 1, 1, 1, 6, 2, 2, 2, 5, 3, 3, 3, 4, 4, 3, 4, 4, 5, 2, 5, 5, 6, 1, 6, 6 }, 0, 0, desc, new Vector3(0f, -dlgBound - 2f, 0f));

		p.movableBlks = new int[] { 0, 1 };
		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// One swap phase over four cells, with every button hidden.
	/// </summary>
	IEnumerator tutorial_43()
	{
		string desc = Singleton<LocalizationManager>.Instance.GetString("tutorial_33");
		yield return StartCoroutine(TutorialEnter());
		SetButton(false, false, false, -dlgBound + 0.8f, 4.7f);


		Phase p = null;
		msg.fontSize = 6f;
		// Pivot 3 is (5,3) and dir 4 slides left to (4,3), index 1; movableBlks {1, 3} are those
		// two.
		p = MakeExplicitBlockPhase(new int[] { 4, 2, 4, 3, 4, 4, 5, 3 }, 3, 4, desc, new Vector3(0f, -dlgBound - 1.5f, 0f));

		p.movableBlks = new int[] { 1, 3 };
		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// Four cells with dir 0 and done visible.
	/// </summary>
	IEnumerator tutorial_50()
	{
		string desc = Singleton<LocalizationManager>.Instance.GetString("tutorial_34");
		yield return StartCoroutine(TutorialEnter());
		SetButton(false, false, true, -dlgBound + 0.8f, 4.7f);


		Phase p = null;
		msg.fontSize = 6f;
		// No hand. movableBlks {1, 3} are (1,5) and (7,5).
		p = MakeExplicitBlockPhase(new int[] { 1, 1, 1, 5, 7, 1, 7, 5 }, 0, 0, desc, new Vector3(0f, -dlgBound - 1.5f, 0f));

		p.movableBlks = new int[] { 1, 3 };
		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// Eight cells in two 2-by-2 blocks, with dir 0 and done visible.
	/// </summary>
	IEnumerator tutorial_62()
	{
		string desc = Singleton<LocalizationManager>.Instance.GetString("tutorial_35");
		yield return StartCoroutine(TutorialEnter());
		SetButton(false, false, true, -dlgBound + 0.8f, 4.7f);


		Phase p = null;
		msg.fontSize = 6f;
		p = MakeExplicitBlockPhase(new int[] { 0, 6, 0, 7, 1, 6, 1, 7, 7, 6, 7, 7, 8, 6, 8, 7 }, 0, 0, desc, new Vector3(0f, -dlgBound - 1.5f, 0f));

		p.movableBlks = new int[] { 1, 3 };
		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// Done row at dlgBound + 0.4 and text at dlgBound - 1.5; with dlgBound 2 that is 0.5, so the
	/// board enters from above.
	/// </summary>
	IEnumerator tutorial_66()
	{
		string desc = Singleton<LocalizationManager>.Instance.GetString("tutorial_36");
		yield return StartCoroutine(TutorialEnter());
		SetButton(false, false, true, dlgBound + 0.4f, 0f);


		Phase p = null;
		msg.fontSize = 6f;
		// Four cells along row 0 with dir 0; movableBlks {1, 3} are (3,0) and (7,0).
		p = MakeExplicitBlockPhase(new int[] { 1, 0, 3, 0, 5, 0, 7, 0 }, 0, 0, desc, new Vector3(0f, dlgBound - 1.5f, 0f));

		p.movableBlks = new int[] { 1, 3 };
		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	IEnumerator tutorial_81()
	{
		string desc = Singleton<LocalizationManager>.Instance.GetString("tutorial_37");
		yield return StartCoroutine(TutorialEnter());
		SetButton(false, false, true, -dlgBound + 0.8f, 4.7f);


		Phase p = null;
		msg.fontSize = 6f;
		// Four cells along row 2 with dir 0, so no hand.
		p = MakeExplicitBlockPhase(new int[] { 0, 2, 1, 2, 2, 2, 3, 2 }, 0, 0, desc, new Vector3(0f, -dlgBound - 1.5f, 0f));

		// An int[2] holds {0,0}, so only the first highlighted cell takes a swap.
		p.movableBlks = new int[2];
		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// A 2-by-2 block with dir 0 and done visible; movableBlks {1, 3} are (3,4) and (4,4).
	/// </summary>
	IEnumerator tutorial_121()
	{
		string desc = Singleton<LocalizationManager>.Instance.GetString("tutorial_38");
		yield return StartCoroutine(TutorialEnter());
		SetButton(false, false, true, -dlgBound + 0.4f, 4f);


		Phase p = null;
		msg.fontSize = 6f;
		p = MakeExplicitBlockPhase(new int[] { 3, 3, 3, 4, 4, 3, 4, 4 }, 0, 0, desc, new Vector3(0f, -dlgBound - 1.5f, 0f));

		p.movableBlks = new int[] { 1, 3 };
		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// One swap phase over four cells, with done visible.
	/// </summary>
	IEnumerator tutorial_181()
	{
		string desc = Singleton<LocalizationManager>.Instance.GetString("tutorial_49");
		yield return StartCoroutine(TutorialEnter());
		SetButton(false, false, true, -dlgBound + 0.4f, 4f);


		Phase p = null;
		msg.fontSize = 6f;
		// The hand starts on pivot 2, (4,6), and dir 3 slides down to (4,5); movableBlks {0, 1}
		// give trackers to (3,7) and (4,7).
		p = MakeExplicitBlockPhase(new int[] { 3, 7, 4, 7, 4, 6, 4, 5 }, 0, 2, desc, new Vector3(0f, -dlgBound - 1.5f, 0f));

		p.movableBlks = new int[] { 0, 1 };
		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// One phase with fixed text.
	/// </summary>
	IEnumerator tutorial_2()
	{
		yield return StartCoroutine(TutorialEnter());
		SetButton(false, false, false, -dlgBound + 0.8f, 4.7f);

		Phase p = null;
		msg.fontSize = 7f;
		// Pivot 0 is (6,5) and dir 1 slides up to (6,6).
		p = MakeExplicitBlockPhase(new int[] { 6, 5, 6, 6, 7, 6, 8, 6 }, 0, 1, "(2)Match three candies of the same color!", new Vector3(0f, -dlgBound - 1.5f, 0f));
		p.movableBlks = new int[] { 0, 1 };

		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// Three phases: two swaps, a 1 s pause, then a six-cell reading phase with done.
	/// </summary>
	IEnumerator tutorial_1_A()
	{
		yield return StartCoroutine(TutorialEnter());
		SetButton(false, false, false, -dlgBound + 0.8f, 4.7f);


		Phase p = null;
		msg.fontSize = 7f;
		p = MakeExplicitBlockPhase(new int[] { 6, 5, 6, 6, 7, 6, 8, 6 }, 0, 1, "Match three candies of the same color!", new Vector3(0f, -dlgBound - 1.5f, 0f));
		p.movableBlks = new int[] { 0, 1 };

		yield return StartCoroutine(CoProcessPhase(p));

		SetButton(false, false, false, -dlgBound + 0.8f, 4.7f);
		// Pivot 3 is (2,3) and dir 3 slides down to (2,2), index 2.
		p = MakeExplicitBlockPhase(new int[] { 0, 2, 1, 2, 2, 2, 2, 3 }, 3, 3, "Make a match on the Sugar Coating and cover the Marshmallow", new Vector3(0f, -dlgBound - 1.5f, 0f));
		p.movableBlks = new int[] { 2, 3 };
		yield return StartCoroutine(CoProcessPhase(p));

		yield return new WaitForSeconds(1f);

		SetButton(false, false, true, -dlgBound + 0.8f, 4.7f);
		// Read-only six cells: no hand, and any mask tap ends the phase.
		p = MakeExplicitBlockPhase(new int[] { 0, 3, 1, 3, 4, 4, 4, 5, 7, 5, 8, 5 }, 0, 5, "Keep covering the marshmallows.", new Vector3(0f, -dlgBound - 1.5f, 0f));
		p.isTouchOnTarget = false;

		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// Three phases: two swaps with a 0.1 s pause, then an eight-cell reading phase at the top.
	/// </summary>
	IEnumerator tutorial_2_A()
	{
		yield return StartCoroutine(TutorialEnter());
		SetButton(false, false, false, -dlgBound + 0.8f, 4.7f);


		Phase p = null;
		msg.fontSize = 7f;
		// Pivot 0 is (6,7) and dir 2 slides right to (7,7), index 2.
		p = MakeExplicitBlockPhase(new int[] { 6, 7, 7, 8, 7, 7, 7, 6, 7, 5 }, 0, 2, "Match 4 of the same candies\nand see what happens!", new Vector3(0f, -dlgBound - 1.5f, 0f));
		p.movableBlks = new int[] { 0, 2 };

		yield return StartCoroutine(CoProcessPhase(p));


		yield return new WaitForSeconds(0.1f);

		SetButton(false, false, false, -dlgBound + 0.8f, 4.7f);
		// Pivot 3 is (7,7) and dir 4 slides left to (6,7), index 2.
		p = MakeExplicitBlockPhase(new int[] { 6, 5, 6, 6, 6, 7, 7, 7 }, 3, 4, "Well done! Match again\nand watch what it does!", new Vector3(0f, -dlgBound - 1.5f, 0f));

		p.movableBlks = new int[] { 3, 2 };
		yield return StartCoroutine(CoProcessPhase(p));

		// Buttons at dlgBound - 3.8, which is -1.8 with dlgBound 2, while the text goes to 0.5, so
		// this phase enters from above.
		SetButton(false, false, true, dlgBound - 3.8f, 4.7f);


		p = MakeExplicitBlockPhase(new int[] { 0, 0, 0, 1, 0, 2, 0, 3, 5, 0, 6, 0, 7, 0, 8, 0 }, 0, 5, "Match the special lollipop more", new Vector3(0f, dlgBound - 1.5f, 0f));
		p.isTouchOnTarget = false;

		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// Two swap phases separated by a 0.1 s pause, with next shown on the second.
	/// </summary>
	IEnumerator tutorial_2_D()
	{
		yield return StartCoroutine(TutorialEnter());
		SetButton(true, false, false, -dlgBound + 0.8f, 4.7f);


		Phase p = null;
		msg.fontSize = 7f;
		// Pivot 0 is (6,4) and dir 2 slides right to (7,4), index 3.
		p = MakeExplicitBlockPhase(new int[] { 6, 4, 7, 2, 7, 3, 7, 4, 7, 5 }, 0, 2, "Match 4 of the same candies\nand see what happens!", new Vector3(0f, -dlgBound - 1.5f, 0f));
		p.movableBlks = new int[] { 0, 3 };

		yield return StartCoroutine(CoProcessPhase(p));


		yield return new WaitForSeconds(0.1f);

		SetButton(true, true, false, -dlgBound + 0.8f, 4.7f);
		// Pivot 3 is (7,2) and dir 3 slides down to (7,1), index 2.
		p = MakeExplicitBlockPhase(new int[] { 5, 1, 6, 1, 7, 1, 7, 2 }, 3, 3, "Well done! Match again\nand watch what it does!", new Vector3(0f, -dlgBound - 1.5f, 0f));

		p.movableBlks = new int[] { 3, 2 };
		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// The board alternates sides: first at dlgBound + 1.5, then at -dlgBound - 1.5, then at the
	/// top again.
	/// </summary>
	IEnumerator tutorial_3()
	{


		yield return StartCoroutine(TutorialEnter());
		SetButton(false, false, false, dlgBound - 0.8f, 4.7f);

		Phase p = null;
		msg.fontSize = 7f;
		// Pivot 4 is (3,5) and dir 3 slides down to (3,4), index 3.
		p = MakeExplicitBlockPhase(new int[] { 2, 4, 2, 3, 3, 3, 3, 4, 3, 5 }, 4, 3, "Let's make a square shape to create a bee!", new Vector3(0f, dlgBound + 1.5f, 0f));

		p.movableBlks = new int[] { 4, 3 };

		yield return StartCoroutine(CoProcessPhase(p));


		yield return new WaitForSeconds(0.1f);

		SetButton(false, false, false, -dlgBound + 0.8f, 4.7f);
		// Pivot 1 is (4,2) and dir 1 slides up to (4,3), index 2.
		p = MakeExplicitBlockPhase(new int[] { 3, 3, 4, 2, 4, 3, 5, 3 }, 1, 1, "Bees will always seek out important pieces. Match\nand watch what it does!", new Vector3(0f, -dlgBound - 1.5f, 0f));

		p.movableBlks = new int[] { 1, 2 };
		yield return StartCoroutine(CoProcessPhase(p));

		// A 1.5 s pause after the board settles, before the third phase.
		yield return new WaitForSeconds(1.5f);



		SetButton(false, false, false, dlgBound - 0.8f, 4.7f);
		// Pivot 0 is (2,2) and dir 2 slides right to (3,2), index 2.
		p = MakeExplicitBlockPhase(new int[] { 2, 2, 3, 1, 3, 2, 4, 1, 4, 2 }, 0, 2, "Make another Square match!", new Vector3(0f, dlgBound + 1.5f, 0f));
		p.movableBlks = new int[] { 2, 0 };


		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// Four swap phases; the first, third and fourth sit at the top with the text at dlgBound -
	/// 0.2.
	/// </summary>
	IEnumerator tutorial_3_C()
	{

		yield return StartCoroutine(TutorialEnter());
		SetButton(true, false, false, dlgBound + 2f, 4.7f);

		Phase p = null;
		msg.fontSize = 7f;
		p = MakeExplicitBlockPhase(new int[] { 2, 4, 2, 3, 3, 3, 3, 4, 3, 5 }, 4, 3, "Let's make a square shape to create a bee!", new Vector3(0f, dlgBound - 0.2f, 0f));

		p.movableBlks = new int[] { 4, 3 };

		yield return StartCoroutine(CoProcessPhase(p));


		yield return new WaitForSeconds(0.1f);

		SetButton(true, false, false, -dlgBound + 0.8f, 4.7f);
		p = MakeExplicitBlockPhase(new int[] { 3, 3, 4, 2, 4, 3, 5, 3 }, 1, 1, "Bees will always seek out important pieces. Match\nand watch what it does!", new Vector3(0f, -dlgBound - 1.5f, 0f));

		p.movableBlks = new int[] { 1, 2 };
		yield return StartCoroutine(CoProcessPhase(p));

		yield return new WaitForSeconds(0.5f);



		SetButton(true, false, false, dlgBound + 2f, 4.7f);
		p = MakeExplicitBlockPhase(new int[] { 2, 2, 3, 1, 3, 2, 4, 1, 4, 2 }, 0, 2, "Make another Square match!", new Vector3(0f, dlgBound - 0.2f, 0f));
		p.movableBlks = new int[] { 2, 0 };


		yield return StartCoroutine(CoProcessPhase(p));


		SetButton(false, false, true, dlgBound + 2f, 4.7f);
		// Pivot 0 is (3,1) and dir 2 slides right to (4,1).
		p = MakeExplicitBlockPhase(new int[] { 3, 1, 4, 1, 4, 2, 4, 3 }, 0, 2, "Good job! Now,\nlet's match it", new Vector3(0f, dlgBound - 0.2f, 0f));
		p.movableBlks = new int[] { 0, 1 };


		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// Same cells and texts as tutorial_3, with skip shown on the first two phases and done on the
	/// last.
	/// </summary>
	IEnumerator tutorial_3_D()
	{

		yield return StartCoroutine(TutorialEnter());
		SetButton(true, false, false, dlgBound - 0.8f, 4.7f);

		Phase p = null;
		msg.fontSize = 7f;
		p = MakeExplicitBlockPhase(new int[] { 2, 4, 2, 3, 3, 3, 3, 4, 3, 5 }, 4, 3, "Let's make a square shape to create a bee!", new Vector3(0f, dlgBound + 1.5f, 0f));

		p.movableBlks = new int[] { 4, 3 };

		yield return StartCoroutine(CoProcessPhase(p));


		yield return new WaitForSeconds(0.1f);

		SetButton(true, false, false, -dlgBound + 0.8f, 4.7f);
		p = MakeExplicitBlockPhase(new int[] { 3, 3, 4, 2, 4, 3, 5, 3 }, 1, 1, "Bees will always seek out important pieces. Match\nand watch what it does!", new Vector3(0f, -dlgBound - 1.5f, 0f));

		p.movableBlks = new int[] { 1, 2 };
		yield return StartCoroutine(CoProcessPhase(p));

		yield return new WaitForSeconds(1.5f);



		SetButton(false, false, true, dlgBound - 0.8f, 4.7f);
		p = MakeExplicitBlockPhase(new int[] { 2, 2, 3, 1, 3, 2, 4, 1, 4, 2 }, 0, 2, "Make another Square match!", new Vector3(0f, dlgBound + 1.5f, 0f));
		p.movableBlks = new int[] { 2, 0 };


		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// Waits 1 s before even entering, then shows two swaps and an untargeted frame around
	/// bossMissionTarget.
	/// </summary>
	IEnumerator tutorial_6_A()
	{
		yield return new WaitForSeconds(1f);

		yield return StartCoroutine(TutorialEnter());
		SetButton(true, false, false, -dlgBound + 2.3f, 4.7f);

		Phase p = null;
		msg.fontSize = 7f;
		// movableBlks is left null, so both cells get trackers. Pivot 0 is (0,5) and dir 2 slides
		// right to (1,5).
		p = MakeExplicitBlockPhase(new int[] { 0, 5, 1, 5 }, 0, 2, "Watch Out!\nHit Big Marsh 7 times to defeat it!", new Vector3(0f, -dlgBound, 0f));

		yield return StartCoroutine(CoProcessPhase(p));


		SetButton(true, false, false, -dlgBound + 1.3f, 4.7f);
		// Pivot 1 is (6,2) and dir 1 slides up to (6,3); all four cells get trackers.
		p = MakeExplicitBlockPhase(new int[] { 5, 3, 6, 2, 6, 3, 7, 3 }, 1, 1, "Get the bees and they will help you to beat Big Marsh", new Vector3(0f, -dlgBound - 1f, 0f));


		yield return StartCoroutine(CoProcessPhase(p));


		SetButton(false, false, true, -dlgBound + 2.3f, 4.7f);
		// Untargeted focus: no hand, and the mask's collider is turned off, so the phase ends
		// through OnPlayerMove or OnClickAny.
		p = MakePhase(new GameObject[] { bossMissionTarget }, 0, false, "Keep going! You have almost defeated Big Marsh", new Vector3(0f, -dlgBound, 0f));


		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// Same three-phase shape as tutorial_6_A with different cells and texts.
	/// </summary>
	IEnumerator tutorial_6_C()
	{
		yield return new WaitForSeconds(1f);

		yield return StartCoroutine(TutorialEnter());
		SetButton(true, false, false, -dlgBound + 2.3f, 4.7f);

		Phase p = null;
		msg.fontSize = 7f;
		// Pivot 2 is (3,3) and dir 1 slides up to (3,4); with movableBlks null all five cells get
		// trackers.
		p = MakeExplicitBlockPhase(new int[] { 2, 4, 3, 4, 3, 3, 4, 4, 5, 4 }, 2, 1, "Watch Out! Hit Big Marsh\n6 times to defeat it!", new Vector3(0f, -dlgBound, 0f));

		yield return StartCoroutine(CoProcessPhase(p));


		SetButton(true, false, false, -dlgBound + 2.3f, 4.7f);
		// Pivot 2 is (3,3) and dir 3 slides down to (3,2).
		p = MakeExplicitBlockPhase(new int[] { 2, 2, 3, 2, 3, 3, 4, 2 }, 2, 3, "Great! Continue to hit\nBig Marsh with Line Breaker\nfrom the distance", new Vector3(0f, -dlgBound, 0f));


		yield return StartCoroutine(CoProcessPhase(p));


		SetButton(false, false, true, -dlgBound + 2.3f, 4.7f);
		p = MakePhase(new GameObject[] { bossMissionTarget }, 0, false, "Keep going! You have\nalmost defeated Big Marsh", new Vector3(0f, -dlgBound, 0f));


		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}



	/// <summary>
	/// Builds a mission mask of its own, outside any phase, and keeps it up during the first phase.
	/// </summary>
	IEnumerator tutorial_7()
	{
		yield return StartCoroutine(TutorialEnter());
		SetButton(true, true, false, -dlgBound + 2.3f, 4.7f);

		Phase p = null;
		msg.fontSize = 7f;
		Bounds bb = Scene.GetRenderBound(missionTarget);
		// Expand adds 0.5 to each full size, so the mask reaches 0.25 beyond each side of the
		// target.
		bb.Expand(new Vector3(0.5f, 0.5f, 0.5f));
		Camera ownCam = Scene.FindCameraForObject(missionTarget);
		// Converts the centre into the target camera's local space, then shifts it by camPos, the
		// same mapping PhaseEnter uses in focus mode.
		bb.center = ownCam.transform.InverseTransformPoint(bb.center);
		bb.center += camPos;
		// touch is false, so this mask's collider is off. It is not in any phase's masks list, so
		// PhaseExit does not remove it.
		tk2dUIMask mask = MakeMaskFor(bb, false);
		Scene.SendMessage<PlayOverlayHandler>("ShowMissionMask", null);

		// One cell with dir 5, read-only: no hand, and a tap on the cell ends it.
		p = MakeExplicitBlockPhase(new int[] { 5, 6 }, 0, 5, "Find Golden Candy!\n The marshmallow hid the golden candy!", new Vector3(0f, -dlgBound, 0f));
		p.isTouchOnTarget = false;

		yield return StartCoroutine(CoProcessPhase(p));

		Scene.SendMessage<PlayOverlayHandler>("CloseMissionMask", null);
		// The mission mask is removed before the next phase is built.
		Destroy(mask.gameObject);

		SetButton(false, false, true, -dlgBound + 2.3f, 4.7f);
		// Pivot 3 is (5,8) and dir 3 slides down to (5,7), index 0; with movableBlks null every
		// cell is tracked.
		p = MakeExplicitBlockPhase(new int[] { 5, 7, 3, 7, 4, 7, 5, 8 }, 3, 3, "Match candies next to the ground \nto clear it", new Vector3(0f, -dlgBound, 0f));

		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// Four swap phases, then a 0.5 s pause and an untargeted frame around missionTarget.
	/// </summary>
	IEnumerator tutorial_8()
	{
		yield return StartCoroutine(TutorialEnter());
		SetButton(true, false, false, dlgBound - 2.3f, 4.7f);

		Phase p = null;
		msg.fontSize = 7f;
		// Pivot 0 is (0,2) and dir 2 slides right to (1,2).
		p = MakeExplicitBlockPhase(new int[] { 0, 2, 1, 2, 2, 2, 3, 2, 1, 3, 1, 4 }, 0, 2, "Now, let's make L shape!", new Vector3(0f, dlgBound, 0f));

		p.movableBlks = new int[] { 0, 1 };

		yield return StartCoroutine(CoProcessPhase(p));

		SetButton(true, false, false, dlgBound - 2.3f, 4.7f);
		// Pivot 0 is (3,2) and dir 2 slides right to (4,2), index 2; movableBlks {0, 2} are those
		// two.
		p = MakeExplicitBlockPhase(new int[] { 3, 2, 4, 1, 4, 2, 4, 3 }, 0, 2, "Look so delicious.\nNow use it to see\nthe amazing thing.", new Vector3(0f, dlgBound, 0f));

		p.movableBlks = new int[] { 0, 2 };

		yield return StartCoroutine(CoProcessPhase(p));

		SetButton(true, false, false, -dlgBound + 1.8f, 4.7f);
		// Pivot 5 is (4,6) and dir 4 slides left to (3,6), index 3; movableBlks {5, 3} are those
		// two.
		p = MakeExplicitBlockPhase(new int[] { 1, 6, 2, 6, 3, 5, 3, 6, 3, 7, 4, 6 }, 5, 4, "You are getting it, eh?\nLet's make T shape!", new Vector3(0f, -dlgBound - 0.5f, 0f));
		p.movableBlks = new int[] { 5, 3 };

		yield return StartCoroutine(CoProcessPhase(p));

		// The int 4 is converted to 4f for offsetX.
		SetButton(true, false, false, -dlgBound + 2.3f, 4);
		// Pivot 0 is (4,6) and dir 2 slides right to (5,6), index 2.
		p = MakeExplicitBlockPhase(new int[] { 4, 6, 5, 5, 5, 6, 5, 7 }, 0, 2, "Excellent!\nLet's Match once more", new Vector3(0f, -dlgBound, 0f));
		p.movableBlks = new int[] { 0, 2 };

		yield return StartCoroutine(CoProcessPhase(p));

		yield return new WaitForSeconds(0.5f);


		SetButton(false, false, true, -dlgBound + 2.3f, 4.7f);
		msg.fontSize = 6.5f;
		p = MakePhase(new GameObject[] { missionTarget }, 0, false, "Now you can collect candies with various way!", new Vector3(0f, -dlgBound, 0f));


		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// One read-only cell.
	/// </summary>
	IEnumerator tutorial_9_A()
	{
		yield return StartCoroutine(TutorialEnter());
		SetButton(false, false, true, dlgBound - 2.7f, 4.7f);

		Phase p = null;
		msg.fontSize = 6.5f;
		// Text at dlgBound - 5, which is -3 with dlgBound 2, so the board enters from below.
		p = MakeExplicitBlockPhase(new int[] { 1, 0 }, 0, 0, "This time, let's collect \na special candy \nin a different way", new Vector3(0f, dlgBound - 5f, 0f));
		p.isTouchOnTarget = false;

		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}


	/// <summary>
	/// Unlocks hammers and queues a reward popup with Count 4 and type HAMMER; nothing is shown
	/// until the popup closes.
	/// </summary>
	IEnumerator tutorial_9_C()
	{
		yield return StartCoroutine(TutorialEnter());

		var rewardInfo = new RewardItem();
		rewardInfo.Count = 4;
		rewardInfo.Title = "Free Booster";
		rewardInfo.Description = "Honeybee gives you\nfour hammers!";
		rewardInfo.Type = REWARD_ITEM_TYPE.HAMMER;
		rewardInfo.From = "tutorial";

		DataContainer<Data.Root>.Data.gameData.record.HammerUnlocked = true;
		DataContainer<Data.Root>.Data.gameData.SaveContext();

		// The hammer walkthrough starts only after the reward popup closes. This coroutine itself
		// finishes without calling TutorialExit.
		Scene.QueuePopup("RewardPopup", rewardInfo, (object close) =>
		{
			// The callback's argument is not read. It rearranges the item buttons first, so the
			// hammer button exists when TutorialItemHammer looks it up.
			Scene.SendMessage<PlayOverlayHandler>("ArrangeItemButtons", null);

			StartCoroutine(TutorialItemHammer());
		});
	}


	/// <summary>
	/// Two swap phases with fixed text and a 0.5 s pause.
	/// </summary>
	IEnumerator tutorial_10()
	{
		yield return StartCoroutine(TutorialEnter());
		SetButton(true, false, false, -dlgBound + 1.3f, 4.7f);

		Phase p = null;
		msg.fontSize = 7f;
		// Pivot 2 is (4,4) and dir 3 slides down to (4,3), index 5; movableBlks {2, 5} are those
		// two.
		p = MakeExplicitBlockPhase(new int[] { 2, 4, 3, 4, 4, 4, 5, 4, 6, 4, 4, 3 }, 2, 3, "If you match five candies,\nRainbow Lollipop will be appear.", new Vector3(0f, -dlgBound - 1f, 0f));
		p.movableBlks = new int[] { 2, 5 };


		yield return StartCoroutine(CoProcessPhase(p));

		yield return new WaitForSeconds(0.5f);


		SetButton(true, false, false, -dlgBound + 1.3f, 4.7f);

		msg.fontSize = 5.7f;
		// Pivot 0 is (4,3) and dir 1 slides up to (4,4).
		p = MakeExplicitBlockPhase(new int[] { 4, 3, 4, 4 }, 0, 1, "Match with Blue cadies with Rainbow Lollipop", new Vector3(0f, -dlgBound - 1f, 0f));
		p.movableBlks = new int[] { 0, 1 };

		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}


	/// <summary>
	/// Grants two hammers, frames the item_hammer button, then has the player tap (4,4).
	/// </summary>
	IEnumerator tutorial_14()
	{
		string desc = Singleton<LocalizationManager>.Instance.GetString("tutorial_39");

		yield return StartCoroutine(TutorialEnter());
		SetButton(true, false, false, dlgBound + 2f, 4f);

		Phase p = null;
		msg.fontSize = 6f;

		Wallet.Gain("hammer", 2, "tutorial");
		Wallet.Save();
		DataContainer<Data.Root>.Data.gameData.record.HammerUnlocked = true;
		DataContainer<Data.Root>.Data.gameData.SaveContext();

		Scene.SendMessage<PlayOverlayHandler>("ArrangeItemButtons", null);

		yield return new WaitForSeconds(0.2f);
		p = MakePhase(new GameObject[] { GameObject.Find("item_hammer") }, 0, true, desc, new Vector3(0f, dlgBound, 0f));

		desc = Singleton<LocalizationManager>.Instance.GetString("tutorial_40");

		yield return StartCoroutine(CoProcessPhase(p));

		SetButton(true, false, false, -dlgBound + 2f, 4f);
		msg.fontSize = 7f;
		// One cell with dir 5: a tap ends it.
		p = MakeExplicitBlockPhase(new int[] { 4, 4 }, 0, 5, desc, new Vector3(0f, -dlgBound, 0f));

		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// Same as tutorial_14, except that the final tap is on (2,2) and appears at the top, at
	/// dlgBound.
	/// </summary>
	IEnumerator tutorial_4_C()
	{
		string desc = Singleton<LocalizationManager>.Instance.GetString("tutorial_39");

		yield return StartCoroutine(TutorialEnter());
		SetButton(true, false, false, dlgBound + 2f, 4f);

		Phase p = null;
		msg.fontSize = 6f;

		Wallet.Gain("hammer", 2, "tutorial");
		Wallet.Save();
		DataContainer<Data.Root>.Data.gameData.record.HammerUnlocked = true;
		DataContainer<Data.Root>.Data.gameData.SaveContext();

		Scene.SendMessage<PlayOverlayHandler>("ArrangeItemButtons", null);

		yield return new WaitForSeconds(0.2f);
		p = MakePhase(new GameObject[] { GameObject.Find("item_hammer") }, 0, true, desc, new Vector3(0f, dlgBound, 0f));

		desc = Singleton<LocalizationManager>.Instance.GetString("tutorial_40");

		yield return StartCoroutine(CoProcessPhase(p));

		SetButton(true, false, false, dlgBound + 2f, 4f);
		msg.fontSize = 7f;
		p = MakeExplicitBlockPhase(new int[] { 2, 2 }, 0, 5, desc, new Vector3(0f, dlgBound, 0f));

		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// Starts without TutorialEnter, so it neither hides leftover UI nor waits for a stable board
	/// before granting.
	/// </summary>
	IEnumerator TutorialSpreader_brush()
	{
		SetButton(true, false, false, dlgBound - 3.5f, 4f);

		Phase p = null;
		msg.fontSize = 6f;

		Wallet.Gain("honey_brush", 2, "tutorial");
		Wallet.Save();
		DataContainer<Data.Root>.Data.gameData.record.HoneyBrushUnlocked = true;
		DataContainer<Data.Root>.Data.gameData.SaveContext();

		Scene.SendMessage<PlayOverlayHandler>("ArrangeItemButtons", null);

		yield return new WaitForSeconds(0.2f);
		p = MakePhase(new GameObject[] { GameObject.Find("item_spreader_brush") }, 0, true, "sample2 fish breaks a single piece on the board. \nTap it to use!", new Vector3(0f, dlgBound, 0f));

		yield return StartCoroutine(CoProcessPhase(p));

		SetButton(true, false, false, -dlgBound + 2.7f, 4f);
		msg.fontSize = 7f;

		// One cell with dir 5; a tap on it ends the phase.
		p = MakeExplicitBlockPhase(new int[] { 4, 4 }, 0, 5, "Now tap this piece to crunch it!", new Vector3(0f, -dlgBound, 0f));

		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// Grants two change_lollipop, frames its button, then asks for a tap on (2,4).
	/// </summary>
	IEnumerator TutorialChange_lollipop()
	{
		yield return StartCoroutine(TutorialEnter());
		SetButton(true, false, false, dlgBound + 2f, 4f);

		Phase p = null;
		msg.fontSize = 6f;

		Wallet.Gain("change_lollipop", 2, "tutorial");
		Wallet.Save();
		DataContainer<Data.Root>.Data.gameData.record.ChangeLollipopUnlocked = true;
		DataContainer<Data.Root>.Data.gameData.SaveContext();

		Scene.SendMessage<PlayOverlayHandler>("ArrangeItemButtons", null);

		yield return new WaitForSeconds(0.2f);
		p = MakePhase(new GameObject[] { GameObject.Find("item_change_lollipop") }, 0, true, "Shrimp lets you swap any two pieces on the board. Tap here to use it!", new Vector3(0f, dlgBound, 0f));

		yield return StartCoroutine(CoProcessPhase(p));

		SetButton(false, false, false, -dlgBound + 2f, 4f);
		msg.fontSize = 7f;
		p = MakeExplicitBlockPhase(new int[] { 2, 4 }, 0, 5, "Well done, Click the Good", new Vector3(0f, -dlgBound, 0f));

		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	IEnumerator TutorialItemHammer()
	{
		// The entry step is not run here, because this is started from the reward popup callback
		// after the caller has already entered.
		SetButton(true, false, false, dlgBound - 2.7f, 4f);

		Phase p = null;
		msg.fontSize = 7f;
		// Targeted focus on the hammer button: a tap on the mask clicks the button and ends the
		// phase.
		p = MakePhase(new GameObject[] { GameObject.Find("item_hammer") }, 0, true, "Click a candy on the board\nafter you click the Candy Hammer.", new Vector3(0f, dlgBound, 0f));

		yield return StartCoroutine(CoProcessPhase(p));

		SetButton(true, false, false, -dlgBound + 2.3f, 4f);
		// One cell with dir 5 at (4,4); a tap ends it.
		p = MakeExplicitBlockPhase(new int[] { 4, 4 }, 0, 5, "You can use Candy Hammer to smash it", new Vector3(0f, -dlgBound, 0f));

		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// Same reward popup and hammer walkthrough as tutorial_9_C.
	/// </summary>
	IEnumerator tutorial_12_A()
	{
		yield return StartCoroutine(TutorialEnter());

		var rewardInfo = new RewardItem();
		rewardInfo.Count = 4;
		rewardInfo.Title = "Free Booster";
		rewardInfo.Description = "Honeybee gives you\nfour hammers!";
		rewardInfo.Type = REWARD_ITEM_TYPE.HAMMER;
		rewardInfo.From = "tutorial";

		DataContainer<Data.Root>.Data.gameData.record.HammerUnlocked = true;
		DataContainer<Data.Root>.Data.gameData.SaveContext();

		Scene.QueuePopup("RewardPopup", rewardInfo, (object close) =>
		{
			Scene.SendMessage<PlayOverlayHandler>("ArrangeItemButtons", null);

			StartCoroutine(TutorialItemHammer());
		});
	}

	/// <summary>
	/// Grants two honey_brush, frames the brush button, then asks for a tap on (0,2) shown at the
	/// top.
	/// </summary>
	IEnumerator tutorial_12_B()
	{
		yield return StartCoroutine(TutorialEnter());
		SetButton(true, false, false, dlgBound - 2.7f, 4f);

		Phase p = null;
		msg.fontSize = 6f;

		Wallet.Gain("honey_brush", 2, "tutorial");
		Wallet.Save();
		DataContainer<Data.Root>.Data.gameData.record.HoneyBrushUnlocked = true;
		DataContainer<Data.Root>.Data.gameData.SaveContext();

		Scene.SendMessage<PlayOverlayHandler>("ArrangeItemButtons", null);

		yield return new WaitForSeconds(0.2f);
		p = MakePhase(new GameObject[] { GameObject.Find("item_spreader_brush") }, 0, true, "You can clean a horizontal line\nwith the Honey Brush!", new Vector3(0f, dlgBound, 0f));

		yield return StartCoroutine(CoProcessPhase(p));

		SetButton(false, false, false, dlgBound - 2.7f, 4f);
		msg.fontSize = 7f;
		p = MakeExplicitBlockPhase(new int[] { 0, 2 }, 0, 5, "Touch the line that you want to remove.", new Vector3(0f, dlgBound, 0f));

		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// Runs TutorialEnter first, unlike TutorialSpreader_brush, and ends with a tap on (1,6).
	/// </summary>
	IEnumerator tutorialspreader_brush()
	{
		yield return StartCoroutine(TutorialEnter());
		SetButton(true, false, false, dlgBound - 2.7f, 4f);

		Phase p = null;
		msg.fontSize = 6f;

		Wallet.Gain("honey_brush", 2, "tutorial");
		Wallet.Save();
		DataContainer<Data.Root>.Data.gameData.record.HoneyBrushUnlocked = true;
		DataContainer<Data.Root>.Data.gameData.SaveContext();

		Scene.SendMessage<PlayOverlayHandler>("ArrangeItemButtons", null);

		yield return new WaitForSeconds(0.2f);
		p = MakePhase(new GameObject[] { GameObject.Find("item_spreader_brush") }, 0, true, "A Marlin clears a whole row and column of pieces! Tap it to use!", new Vector3(0f, dlgBound, 0f));

		yield return StartCoroutine(CoProcessPhase(p));

		SetButton(true, false, false, dlgBound - 2.7f, 4f);
		msg.fontSize = 7f;
		p = MakeExplicitBlockPhase(new int[] { 1, 6 }, 0, 5, "Now tap this row to clear it!", new Vector3(0f, dlgBound, 0f));

		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// Same flow as tutorial_12_B, ending with a tap on (3,4).
	/// </summary>
	IEnumerator tutorial_13_A()
	{
		yield return StartCoroutine(TutorialEnter());
		SetButton(true, false, false, dlgBound - 2.7f, 4f);

		Phase p = null;
		msg.fontSize = 6f;

		Wallet.Gain("honey_brush", 2, "tutorial");
		Wallet.Save();
		DataContainer<Data.Root>.Data.gameData.record.HoneyBrushUnlocked = true;
		DataContainer<Data.Root>.Data.gameData.SaveContext();

		Scene.SendMessage<PlayOverlayHandler>("ArrangeItemButtons", null);

		yield return new WaitForSeconds(0.2f);
		p = MakePhase(new GameObject[] { GameObject.Find("item_spreader_brush") }, 0, true, "You can clean a horizontal line\nwith the Honey Brush!", new Vector3(0f, dlgBound, 0f));

		yield return StartCoroutine(CoProcessPhase(p));

		SetButton(false, false, false, dlgBound - 2.7f, 4f);
		msg.fontSize = 7f;
		p = MakeExplicitBlockPhase(new int[] { 3, 4 }, 0, 5, "Touch the line that you want to remove.", new Vector3(0f, dlgBound, 0f));

		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// The button row sits at a fixed y -2.7 rather than relative to dlgBound.
	/// </summary>
	IEnumerator tutorial_13_B()
	{
		yield return StartCoroutine(TutorialEnter());
		SetButton(false, false, true, -2.7f, 4f);

		Phase p = null;
		msg.fontSize = 7f;

		// 13 cells, read-only. The text offset is zero, which is not above 0, so the board enters
		// from below.
		p = MakeExplicitBlockPhase(new int[] { 1, 8, 2, 8, 6, 8, 7, 8, 0, 1, 1, 1, 2, 1, 3, 1, 4, 1, 5, 1, 6, 1, 7, 1, 8, 1 }, 0, 5,
			"Let's Fondue Time!\nBring the Marshmallow \nto the Choco Fondue!", new Vector3(0f, 0f, 0f));
		p.isTouchOnTarget = false;

		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// Two phases: an untargeted boss frame with skip and next, then four cells with done.
	/// </summary>
	IEnumerator tutorial_16_C()
	{
		yield return StartCoroutine(TutorialEnter());
		SetButton(true, true, false, -dlgBound + 2.5f, 4.7f);

		Phase p = null;
		msg.fontSize = 7f;
		p = MakePhase(new GameObject[] { bossMissionTarget }, 0, false, "If his health gauge drops below a certain point, He will be angry!", new Vector3(0f, -dlgBound, 0f));

		yield return StartCoroutine(CoProcessPhase(p));

		SetButton(false, false, true, -dlgBound + 2.2f, 4.7f);
		// dir 0 on a targeted four-cell phase: taps do not end it; a move or OnClickAny does.
		p = MakeExplicitBlockPhase(new int[] { 2, 4, 3, 4, 4, 4, 5, 4 }, 0, 0, "Look out!\nHe is starting to disturb!", new Vector3(0f, -dlgBound, 0f));


		yield return StartCoroutine(CoProcessPhase(p));


		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// One swap phase with done visible.
	/// </summary>
	IEnumerator tutorial_22()
	{
		yield return StartCoroutine(TutorialEnter());
		SetButton(false, false, true, -dlgBound + 2f, 4f);

		Phase p = null;
		msg.fontSize = 6f;
		// Pivot 3 is (5,5) and dir 3 slides down to (5,4), index 0; movableBlks {0, 3} are those
		// two.
		p = MakeExplicitBlockPhase(new int[] { 5, 4, 3, 4, 4, 4, 5, 5 }, 3, 3, "You can clean Cocoa on the board!\nMatch candies on the Cocoa!", new Vector3(0f, -dlgBound, 0f));

		p.movableBlks = new int[] { 0, 3 };
		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// Two swap phases: skip on the first, done on the second.
	/// </summary>
	IEnumerator tutorial_23()
	{
		yield return StartCoroutine(TutorialEnter());
		SetButton(true, false, false, -dlgBound + 2.3f, 4.7f);

		Phase p = null;
		msg.fontSize = 7f;
		// Pivot 3 is (5,6) and dir 3 slides down to (5,5), index 0.
		p = MakeExplicitBlockPhase(new int[] { 5, 5, 3, 5, 4, 5, 5, 6 }, 3, 3, "Cocoa Marshmallow avoids Match!", new Vector3(0f, -dlgBound, 0f));
		p.movableBlks = new int[] { 0, 3 };

		yield return StartCoroutine(CoProcessPhase(p));

		SetButton(false, false, true, -dlgBound + 2.3f, 4.7f);
		// Pivot 3 is (4,3) and dir 1 slides up to (4,4), index 1; movableBlks {1, 3} are those
		// two.
		p = MakeExplicitBlockPhase(new int[] { 3, 4, 4, 4, 5, 4, 4, 3 }, 3, 1, "Attack with Special Lollipop!", new Vector3(0f, -dlgBound, 0f));
		p.movableBlks = new int[] { 1, 3 };

		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// One swap phase with every button hidden.
	/// </summary>
	IEnumerator tutorial_27_A()
	{
		yield return StartCoroutine(TutorialEnter());
		SetButton(false, false, false, -dlgBound + 0.8f, 4.7f);


		Phase p = null;
		msg.fontSize = 7f;
		// With movableBlks null all four cells are tracked. Pivot 2 is (6,6) and dir 1 slides up
		// to (6,7), index 1.
		p = MakeExplicitBlockPhase(new int[] { 5, 7, 6, 7, 6, 6, 7, 7 }, 2, 1, "Match the special candy first\nand see what happens!", new Vector3(0f, -dlgBound - 1.5f, 0f));

		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// Waits 1 s before entering.
	/// </summary>
	IEnumerator tutorial_32_1()
	{
		yield return new WaitForSeconds(1f);

		yield return StartCoroutine(TutorialEnter());
		SetButton(false, false, true, -dlgBound + 2.3f, 4.7f);

		Phase p = null;
		msg.fontSize = 7f;
		// Pivot 0 is (4,5) and dir 1 slides up to (4,6), index 2; movableBlks {0, 2} are those
		// two.
		p = MakeExplicitBlockPhase(new int[] { 4, 5, 3, 6, 4, 6, 5, 6 }, 0, 1, "Watch out! \n Lazy Marsh can bother you", new Vector3(0f, -dlgBound, 0f));

		p.movableBlks = new int[] { 0, 2 };

		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// A single untargeted frame around the boss target, with done visible.
	/// </summary>
	IEnumerator tutorial_32_2()
	{
		yield return StartCoroutine(TutorialEnter());
		SetButton(false, false, true, -dlgBound + 1.8f, 4.7f);

		Phase p = null;
		msg.fontSize = 7f;
		p = MakePhase(new GameObject[] { bossMissionTarget }, 0, false, "If he gets angry,\n He will attack more often", new Vector3(0f, -dlgBound, 0f));

		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}


	/// <summary>
	/// Read-only lesson over 13 cells in two rows.
	/// </summary>
	IEnumerator tutorial_33()
	{
		yield return StartCoroutine(TutorialEnter());
		SetButton(false, false, true, -dlgBound + 2.3f, 4.7f);

		Phase p = null;
		msg.fontSize = 6.5f;
		p = MakeExplicitBlockPhase(new int[] { 1, 5, 2, 5, 3, 5, 5, 5, 6, 5, 7, 5, 1, 4, 2, 4, 3, 4, 4, 4, 5, 4, 6, 4, 7, 4 }, 0, 5, "Make a match next to the Waffle to clear them.", new Vector3(0f, -dlgBound, 0f));
		p.isTouchOnTarget = false;

		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// One swap at font 6.5.
	/// </summary>
	IEnumerator tutorial_35()
	{
		yield return StartCoroutine(TutorialEnter());
		SetButton(false, false, true, -dlgBound + 2.3f, 4.7f);

		Phase p = null;
		msg.fontSize = 6.5f;
		// Pivot 0 is (4,8) and dir 3 slides down to (4,7).
		p = MakeExplicitBlockPhase(new int[] { 4, 8, 4, 7 }, 0, 3, "Combine special lollipops.", new Vector3(0f, -dlgBound, 0f));
		p.movableBlks = new int[] { 0, 1 };

		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// Waits 1.3 s before entering, then shows twelve cells read-only.
	/// </summary>
	IEnumerator tutorial_48()
	{
		yield return new WaitForSeconds(1.3f);

		yield return StartCoroutine(TutorialEnter());
		SetButton(false, false, true, -dlgBound + 2.3f, 4.7f);

		Phase p = null;
		msg.fontSize = 7f;
		p = MakeExplicitBlockPhase(new int[] { 1, 8, 1, 7, 1, 6, 2, 6, 2, 5, 3, 5, 4, 5, 5, 5, 5, 6, 6, 6, 6, 7, 6, 8 }, 0, 5, "Watch Out! Big Marsh throws Waffle!", new Vector3(0f, -dlgBound, 0f));
		p.isTouchOnTarget = false;

		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// A read-only phase over 20 cells, then one swap.
	/// </summary>
	IEnumerator tutorial_49_A()
	{
		yield return StartCoroutine(TutorialEnter());
		SetButton(false, false, true, -dlgBound + 2.3f, 4.7f);

		Phase p = null;
		msg.fontSize = 7f;
		p = MakeExplicitBlockPhase(new int[] { 1, 1, 2, 1, 1, 2, 2, 2, 1, 4, 2, 4, 1, 5, 2, 5, 4, 7, 5, 7, 4, 8, 5, 8, 7, 1, 8, 1, 7, 2, 8, 2, 7, 4, 8, 4, 7, 5, 8, 5 }, 0, 5, "In a few days, it is Jenny's mother's birthday.\nPlease help her gather the cake.", new Vector3(0f, -dlgBound, 0f));
		p.isTouchOnTarget = false;

		yield return StartCoroutine(CoProcessPhase(p));

		SetButton(false, false, true, -dlgBound + 2.3f, 4.7f);
		// Pivot 3 is (6,7) and dir 3 slides down to (6,6), index 2; movableBlks {2, 3} are those
		// two.
		p = MakeExplicitBlockPhase(new int[] { 4, 6, 5, 6, 6, 6, 6, 7 }, 3, 3, "Make 8 matches next to a cake to collect it.", new Vector3(0f, -dlgBound, 0f));
		p.movableBlks = new int[] { 2, 3 };

		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// One swap shown at the top, with the text at dlgBound.
	/// </summary>
	IEnumerator tutorial_49_B()
	{
		yield return StartCoroutine(TutorialEnter());
		SetButton(false, false, true, dlgBound - 2.7f, 4.7f);

		Phase p = null;
		msg.fontSize = 6.5f;
		// Pivot 0 is (4,0) and dir 2 slides right to (5,0).
		p = MakeExplicitBlockPhase(new int[] { 4, 0, 5, 0, 5, 1, 5, 2 }, 0, 2, "Match the small Marshmallow\nwith the same color of the candies!", new Vector3(0f, dlgBound, 0f));
		p.movableBlks = new int[] { 0, 1 };

		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// One swap phase with done visible.
	/// </summary>
	IEnumerator tutorial_65()
	{
		yield return StartCoroutine(TutorialEnter());
		SetButton(false, false, true, -dlgBound + 2.3f, 4.7f);

		Phase p = null;
		msg.fontSize = 6f;
		// Pivot 0 is (4,8) and dir 2 slides right to (5,8), index 3; movableBlks {0, 3} are those
		// two.
		p = MakeExplicitBlockPhase(new int[] { 4, 8, 5, 6, 5, 7, 5, 8 }, 0, 2, "Candy in the Cage can't be moved.\nMake a match with \nthe candies in the cage", new Vector3(0f, -dlgBound, 0f));
		p.movableBlks = new int[] { 0, 3 };

		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// Waits 1.3 s before entering, then shows a 2-by-2 block read-only.
	/// </summary>
	IEnumerator tutorial_80()
	{
		yield return new WaitForSeconds(1.3f);

		yield return StartCoroutine(TutorialEnter());
		SetButton(false, false, true, -dlgBound + 2.3f, 4.7f);

		Phase p = null;
		msg.fontSize = 7f;
		p = MakeExplicitBlockPhase(new int[] { 3, 8, 4, 8, 3, 7, 4, 7 }, 0, 5, "Micolas Cage eats everything \non the board \n and spits out Cage!", new Vector3(0f, -dlgBound, 0f));
		p.isTouchOnTarget = false;

		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// One swap phase with done visible.
	/// </summary>
	IEnumerator tutorial_97_A()
	{
		yield return StartCoroutine(TutorialEnter());
		SetButton(false, false, true, -dlgBound + 2.3f, 4.7f);

		Phase p = null;
		msg.fontSize = 7f;
		// Pivot 3 is (4,5) and dir 1 slides up to (4,6), index 1; movableBlks {1, 3} are those
		// two.
		p = MakeExplicitBlockPhase(new int[] { 3, 6, 4, 6, 5, 6, 4, 5 }, 3, 1, "Make 2 matches next to a Chocolate\nto crumble it and clear the way!", new Vector3(0f, -dlgBound, 0f));
		p.movableBlks = new int[] { 1, 3 };

		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// One swap phase with done visible.
	/// </summary>
	IEnumerator tutorial_97_B()
	{
		yield return StartCoroutine(TutorialEnter());
		SetButton(false, false, true, -dlgBound + 2.3f, 4.7f);

		Phase p = null;
		msg.fontSize = 7f;
		// Pivot 3 is (5,5) and dir 4 slides left to (4,5), index 2; movableBlks {2, 3} are those
		// two.
		p = MakeExplicitBlockPhase(new int[] { 4, 3, 4, 4, 4, 5, 5, 5 }, 3, 4, "Make a color match with the Move Bomb\nbefore Game Over!", new Vector3(0f, -dlgBound, 0f));
		p.movableBlks = new int[] { 2, 3 };


		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// Same as tutorial_49_B.
	/// </summary>
	IEnumerator tutorial_113_A()
	{
		yield return StartCoroutine(TutorialEnter());
		SetButton(false, false, true, dlgBound - 2.7f, 4.7f);

		Phase p = null;
		msg.fontSize = 6.5f;
		p = MakeExplicitBlockPhase(new int[] { 4, 0, 5, 0, 5, 1, 5, 2 }, 0, 2, "Match the small Marshmallow\nwith the same color of the candies!", new Vector3(0f, dlgBound, 0f));
		p.movableBlks = new int[] { 0, 1 };

		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// One read-only cell at the top.
	/// </summary>
	IEnumerator tutorial_113_B()
	{
		yield return StartCoroutine(TutorialEnter());
		SetButton(false, false, true, dlgBound - 2.7f, 4f);

		Phase p = null;
		msg.fontSize = 7f;
		p = MakeExplicitBlockPhase(new int[] { 4, 0 }, 0, 5, "Collect the Honey by matching next to\nit to stop it from growing!", new Vector3(0f, dlgBound, 0f));
		p.isTouchOnTarget = false;

		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// Read-only lesson with the board at the top.
	/// </summary>
	IEnumerator tutorial_129()
	{
		yield return StartCoroutine(TutorialEnter());
		SetButton(false, false, true, dlgBound - 2.2f, 4.7f);

		Phase p = null;
		msg.fontSize = 7f;
		// 17 cells: row 4 across x 0 to 8, and row 0 across x 0 to 7.
		p = MakeExplicitBlockPhase(new int[] { 0, 4, 1, 4, 2, 4, 3, 4, 4, 4, 5, 4, 6, 4, 7, 4, 8, 4, 0, 0, 1, 0, 2, 0, 3, 0, 4, 0, 5, 0, 6, 0, 7, 0 }, 0, 5, "Every turn you make,\nThe Conveyor Belt will move!", new Vector3(0f, dlgBound + 0.5f, 0f));
		p.isTouchOnTarget = false;

		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// Two swap phases: skip on the first, done on the second.
	/// </summary>
	IEnumerator tutorial_144()
	{
		yield return StartCoroutine(TutorialEnter());
		SetButton(true, false, false, -dlgBound + 2.3f, 4.7f);

		Phase p = null;
		msg.fontSize = 7f;
		// Pivot 3 is (6,4) and dir 4 slides left to (5,4), index 0; movableBlks {0, 3} are those
		// two.
		p = MakeExplicitBlockPhase(new int[] { 5, 4, 5, 5, 5, 6, 6, 4 }, 3, 4, "Dr.Mastrange must be attacked twice!", new Vector3(0f, -dlgBound, 0f));
		p.movableBlks = new int[] { 0, 3 };

		yield return StartCoroutine(CoProcessPhase(p));

		SetButton(false, false, true, -dlgBound + 2.3f, 4.7f);
		// Pivot 0 is (3,4) and dir 2 slides right to (4,4), index 1.
		p = MakeExplicitBlockPhase(new int[] { 3, 4, 4, 4, 4, 5, 4, 6 }, 0, 2, "Keep going! Match One More!", new Vector3(0f, -dlgBound, 0f));
		p.movableBlks = new int[] { 0, 1 };


		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// A 2-by-2 block shown read-only.
	/// </summary>
	IEnumerator tutorial_145()
	{
		yield return StartCoroutine(TutorialEnter());
		SetButton(false, false, true, -dlgBound + 2.3f, 4.7f);

		Phase p = null;
		msg.fontSize = 6f;
		p = MakeExplicitBlockPhase(new int[] { 1, 6, 1, 7, 2, 6, 2, 7 }, 0, 5, "The Color Changer will replace\nColor of the candies per each move.", new Vector3(0f, -dlgBound, 0f));
		p.isTouchOnTarget = false;

		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}


	/// <summary>
	/// Eight cells in two 2-by-2 blocks, shown read-only.
	/// </summary>
	IEnumerator tutorial_166()
	{
		yield return StartCoroutine(TutorialEnter());
		SetButton(false, false, true, -dlgBound + 2.3f, 4.7f);

		Phase p = null;
		msg.fontSize = 7f;
		p = MakeExplicitBlockPhase(new int[] { 2, 5, 2, 6, 3, 5, 3, 6, 5, 5, 5, 6, 6, 5, 6, 6 }, 0, 5, "The Jenny's Plate rotates ingredients\nat 90 degrees per each move.", new Vector3(0f, -dlgBound, 0f));
		p.isTouchOnTarget = false;

		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// msg.fontSize is not set here, so the text keeps the size left by the previous lesson.
	/// </summary>
	IEnumerator tutorial_187_A()
	{
		yield return StartCoroutine(TutorialEnter());
		SetButton(false, false, true, -dlgBound + 2.3f, 4.7f);

		Phase p = null;

		// Pivot 3 is (4,5) and dir 1 slides up to (4,6), index 1; movableBlks {1, 3} are those
		// two.
		p = MakeExplicitBlockPhase(new int[] { 3, 6, 4, 6, 5, 6, 4, 5 }, 3, 1, "Magic Candy changes color\nby itself on every turn!\nMatch the same color next to the Magic Candy!", new Vector3(0f, -dlgBound, 0f));
		p.movableBlks = new int[] { 1, 3 };

		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// Two swap phases with a 2 s pause between them.
	/// </summary>
	IEnumerator tutorial_187_B()
	{
		yield return StartCoroutine(TutorialEnter());
		SetButton(true, false, false, -dlgBound + 2.3f, 4.7f);

		Phase p = null;
		msg.fontSize = 6.5f;
		// Pivot 0 is (7,4) and dir 1 slides up to (7,5).
		p = MakeExplicitBlockPhase(new int[] { 7, 4, 7, 5, 7, 6, 7, 7 }, 0, 1, "Place the same colored candy\n on the candy cutter.", new Vector3(0f, -dlgBound, 0f));
		p.movableBlks = new int[] { 0, 1 };

		yield return StartCoroutine(CoProcessPhase(p));

		yield return new WaitForSeconds(2f);

		SetButton(false, false, true, -dlgBound + 2.3f, 4.7f);
		msg.fontSize = 7f;
		// Pivot 3 is (1,7) and dir 3 slides down to (1,6), index 2; movableBlks {2, 3} are those
		// two.
		p = MakeExplicitBlockPhase(new int[] { 1, 4, 1, 5, 1, 6, 1, 7 }, 3, 3, "Try one more!\n it will turn into a good thing", new Vector3(0f, -dlgBound, 0f));
		p.movableBlks = new int[] { 2, 3 };

		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}


	/// <summary>
	/// The button row sits at a fixed y 2; the text offset is zero, so the board enters from below.
	/// </summary>
	IEnumerator tutorial_208()
	{
		yield return StartCoroutine(TutorialEnter());
		SetButton(false, false, true, 2f, 4.7f);

		Phase p = null;

		// Two read-only cells, (1,1) and (7,1).
		p = MakeExplicitBlockPhase(new int[] { 1, 1, 7, 1 }, 0, 5, "Candies on the Switch Funnel\nwill teleport between other funnels!", new Vector3(0f, 0f, 0f));
		p.isTouchOnTarget = false;

		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// One swap; the font size is inherited, as in tutorial_187_A.
	/// </summary>
	IEnumerator tutorial_229_A()
	{
		yield return StartCoroutine(TutorialEnter());
		SetButton(false, false, true, -dlgBound + 2.3f, 4.8f);

		Phase p = null;

		// Pivot 0 is (2,5) and dir 1 slides up to (2,6).
		p = MakeExplicitBlockPhase(new int[] { 2, 5, 2, 6, 2, 7, 2, 8 }, 0, 1, "Make a match next to it,\nand the Meringue cookie will turn into\na candy of the same color.", new Vector3(0f, -dlgBound, 0f));
		p.movableBlks = new int[] { 0, 1 };

		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// Same as tutorial_97_A.
	/// </summary>
	IEnumerator tutorial_229_B()
	{
		yield return StartCoroutine(TutorialEnter());
		SetButton(false, false, true, -dlgBound + 2.3f, 4.7f);

		Phase p = null;
		msg.fontSize = 7f;
		p = MakeExplicitBlockPhase(new int[] { 3, 6, 4, 6, 5, 6, 4, 5 }, 3, 1, "Make 2 matches next to a Chocolate\nto crumble it and clear the way!", new Vector3(0f, -dlgBound, 0f));
		p.movableBlks = new int[] { 1, 3 };

		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// Skip and done are placed at x 1.5, and the board sits at the top.
	/// </summary>
	IEnumerator tutorial_250_A()
	{
		yield return StartCoroutine(TutorialEnter());
		SetButton(false, false, true, dlgBound - 2.5f, 1.5f);

		Phase p = null;

		// Pivot 3 is (3,2) and dir 3 slides down to (3,1), index 0; movableBlks {0, 3} are those
		// two.
		p = MakeExplicitBlockPhase(new int[] { 3, 1, 4, 1, 5, 1, 3, 2 }, 3, 3, "Match next to Muffin Cup!\nMuffin Cup will give you Special Lollipop\nto help you!", new Vector3(0f, dlgBound + 0.5f, 0f));
		p.movableBlks = new int[] { 0, 3 };

		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// Same as tutorial_49_A.
	/// </summary>
	IEnumerator tutorial_250_B()
	{
		yield return StartCoroutine(TutorialEnter());
		SetButton(false, false, true, -dlgBound + 2.3f, 4.7f);

		Phase p = null;
		msg.fontSize = 7f;
		p = MakeExplicitBlockPhase(new int[] { 1, 1, 2, 1, 1, 2, 2, 2, 1, 4, 2, 4, 1, 5, 2, 5, 4, 7, 5, 7, 4, 8, 5, 8, 7, 1, 8, 1, 7, 2, 8, 2, 7, 4, 8, 4, 7, 5, 8, 5 }, 0, 5, "In a few days, it is Jenny's mother's birthday.\nPlease help her gather the cake.", new Vector3(0f, -dlgBound, 0f));
		p.isTouchOnTarget = false;

		yield return StartCoroutine(CoProcessPhase(p));

		SetButton(false, false, true, -dlgBound + 2.3f, 4.7f);
		p = MakeExplicitBlockPhase(new int[] { 4, 6, 5, 6, 6, 6, 6, 7 }, 3, 3, "Make 8 matches next to a cake to collect it.", new Vector3(0f, -dlgBound, 0f));
		p.movableBlks = new int[] { 2, 3 };

		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// One swap phase with done visible.
	/// </summary>
	IEnumerator tutorial_271()
	{
		yield return StartCoroutine(TutorialEnter());
		SetButton(false, false, true, -dlgBound + 2.3f, 4.7f);

		Phase p = null;
		msg.fontSize = 7f;
		// Pivot 3 is (3,6) and dir 3 slides down to (3,5), index 0.
		p = MakeExplicitBlockPhase(new int[] { 3, 5, 4, 5, 5, 5, 3, 6 }, 3, 3, "Match all colors next to the Candy Jar\nto clear the board", new Vector3(0f, -dlgBound, 0f));
		p.movableBlks = new int[] { 0, 3 };

		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// A read-only phase over nine cells with skip and next, then a swap with done.
	/// </summary>
	IEnumerator tutorial_313_A()
	{
		yield return StartCoroutine(TutorialEnter());
		SetButton(true, true, false, -dlgBound + 2.5f, 4.8f);

		Phase p = null;

		p = MakeExplicitBlockPhase(new int[] { 1, 3, 1, 4, 1, 5, 3, 6, 4, 6, 5, 6, 7, 3, 7, 4, 7, 5 }, 0, 5, "Ribbons block game pieces\nfrom passing through\nand can be destroyed!", new Vector3(0f, -dlgBound, 0f));
		p.isTouchOnTarget = false;

		yield return StartCoroutine(CoProcessPhase(p));

		SetButton(false, false, true, -dlgBound + 2.5f, 4.8f);
		// Pivot 4 is (2,6) and dir 3 slides down to (2,5), index 2; movableBlks {2, 4} are those
		// two.
		p = MakeExplicitBlockPhase(new int[] { 0, 5, 1, 5, 2, 5, 3, 5, 2, 6 }, 4, 3, "Matches can still be made through ribbons.\ngive it a try to see what I mean.", new Vector3(0f, -dlgBound, 0f));

		p.movableBlks = new int[] { 2, 4 };
		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// Same as tutorial_187_A, including the inherited font size.
	/// </summary>
	IEnumerator tutorial_313_B()
	{
		yield return StartCoroutine(TutorialEnter());
		SetButton(false, false, true, -dlgBound + 2.3f, 4.7f);

		Phase p = null;

		p = MakeExplicitBlockPhase(new int[] { 3, 6, 4, 6, 5, 6, 4, 5 }, 3, 1, "Magic Candy changes color\nby itself on every turn!\nMatch the same color next to the Magic Candy!", new Vector3(0f, -dlgBound, 0f));
		p.movableBlks = new int[] { 1, 3 };

		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// A 2-by-2 block shown read-only.
	/// </summary>
	IEnumerator tutorial_355_A()
	{
		yield return StartCoroutine(TutorialEnter());
		SetButton(false, false, true, -dlgBound + 2f, 4.5f);

		Phase p = null;

		p = MakeExplicitBlockPhase(new int[] { 3, 2, 4, 2, 3, 3, 4, 3 }, 0, 5, "Make a match next to the\nCandy Tree enough times\nand it will pop!", new Vector3(0f, -dlgBound, 0f));
		p.isTouchOnTarget = false;

		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// One read-only cell, with the board at the top.
	/// </summary>
	IEnumerator tutorial_439_B()
	{
		yield return StartCoroutine(TutorialEnter());
		SetButton(false, false, true, dlgBound - 2f, 4f);

		Phase p = null;

		p = MakeExplicitBlockPhase(new int[] { 4, 4 }, 0, 5, "If theres no Honey on the board,\nthe Honey Jar will create more!", new Vector3(0f, dlgBound + 0.5f, 0f));
		p.isTouchOnTarget = false;

		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// Same as tutorial_187_B.
	/// </summary>
	IEnumerator tutorial_523_A()
	{
		yield return StartCoroutine(TutorialEnter());
		SetButton(true, false, false, -dlgBound + 2.3f, 4.7f);

		Phase p = null;
		msg.fontSize = 6.5f;
		p = MakeExplicitBlockPhase(new int[] { 7, 4, 7, 5, 7, 6, 7, 7 }, 0, 1, "Place the same colored candy\n on the candy cutter.", new Vector3(0f, -dlgBound, 0f));
		p.movableBlks = new int[] { 0, 1 };

		yield return StartCoroutine(CoProcessPhase(p));

		yield return new WaitForSeconds(2f);

		SetButton(false, false, true, -dlgBound + 2.3f, 4.7f);
		msg.fontSize = 7f;
		p = MakeExplicitBlockPhase(new int[] { 1, 4, 1, 5, 1, 6, 1, 7 }, 3, 3, "Try one more!\n it will turn into a good thing", new Vector3(0f, -dlgBound, 0f));
		p.movableBlks = new int[] { 2, 3 };

		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// Same as tutorial_208.
	/// </summary>
	IEnumerator tutorial_523_B()
	{
		yield return StartCoroutine(TutorialEnter());
		SetButton(false, false, true, 2f, 4.7f);

		Phase p = null;

		p = MakeExplicitBlockPhase(new int[] { 1, 1, 7, 1 }, 0, 5, "Candies on the Switch Funnel\nwill teleport between other funnels!", new Vector3(0f, 0f, 0f));
		p.isTouchOnTarget = false;

		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// Same as tutorial_97_B.
	/// </summary>
	IEnumerator tutorial_544_A()
	{
		yield return StartCoroutine(TutorialEnter());
		SetButton(false, false, true, -dlgBound + 2.3f, 4.7f);

		Phase p = null;
		msg.fontSize = 7f;
		p = MakeExplicitBlockPhase(new int[] { 4, 3, 4, 4, 4, 5, 5, 5 }, 3, 4, "Make a color match with the Move Bomb\nbefore Game Over!", new Vector3(0f, -dlgBound, 0f));
		p.movableBlks = new int[] { 2, 3 };

		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// Same as tutorial_229_A.
	/// </summary>
	IEnumerator tutorial_544_B()
	{
		yield return StartCoroutine(TutorialEnter());
		SetButton(false, false, true, -dlgBound + 2.3f, 4.8f);

		Phase p = null;

		p = MakeExplicitBlockPhase(new int[] { 2, 5, 2, 6, 2, 7, 2, 8 }, 0, 1, "Make a match next to it,\nand the Meringue cookie will turn into\na candy of the same color.", new Vector3(0f, -dlgBound, 0f));
		p.movableBlks = new int[] { 0, 1 };

		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// Same as tutorial_113_B.
	/// </summary>
	IEnumerator tutorial_565_A()
	{
		yield return StartCoroutine(TutorialEnter());
		SetButton(false, false, true, dlgBound - 2.7f, 4f);

		Phase p = null;
		msg.fontSize = 7f;
		p = MakeExplicitBlockPhase(new int[] { 4, 0 }, 0, 5, "Collect the Honey by matching next to\nit to stop it from growing!", new Vector3(0f, dlgBound, 0f));
		p.isTouchOnTarget = false;

		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// Same as tutorial_250_A.
	/// </summary>
	IEnumerator tutorial_565_B()
	{
		yield return StartCoroutine(TutorialEnter());
		SetButton(false, false, true, dlgBound - 2.5f, 1.5f);

		Phase p = null;

		p = MakeExplicitBlockPhase(new int[] { 3, 1, 4, 1, 5, 1, 3, 2 }, 3, 3, "Match next to Muffin Cup!\nMuffin Cup will give you Special Lollipop\nto help you!", new Vector3(0f, dlgBound + 0.5f, 0f));
		p.movableBlks = new int[] { 0, 3 };

		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// Same as tutorial_313_A.
	/// </summary>
	IEnumerator tutorial_586_B()
	{
		yield return StartCoroutine(TutorialEnter());
		SetButton(true, true, false, -dlgBound + 2.5f, 4.8f);

		Phase p = null;

		p = MakeExplicitBlockPhase(new int[] { 1, 3, 1, 4, 1, 5, 3, 6, 4, 6, 5, 6, 7, 3, 7, 4, 7, 5 }, 0, 5, "Ribbons block game pieces\nfrom passing through\nand can be destroyed!", new Vector3(0f, -dlgBound, 0f));
		p.isTouchOnTarget = false;

		yield return StartCoroutine(CoProcessPhase(p));

		SetButton(false, false, true, -dlgBound + 2.5f, 4.8f);
		p = MakeExplicitBlockPhase(new int[] { 0, 5, 1, 5, 2, 5, 3, 5, 2, 6 }, 4, 3, "Matches can still be made through ribbons.\ngive it a try to see what I mean.", new Vector3(0f, -dlgBound, 0f));

		p.movableBlks = new int[] { 2, 4 };
		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// Same as tutorial_439_B.
	/// </summary>
	IEnumerator tutorial_607_A()
	{
		yield return StartCoroutine(TutorialEnter());
		SetButton(false, false, true, dlgBound - 2f, 4f);

		Phase p = null;

		p = MakeExplicitBlockPhase(new int[] { 4, 4 }, 0, 5, "If theres no Honey on the board,\nthe Honey Jar will create more!", new Vector3(0f, dlgBound + 0.5f, 0f));
		p.isTouchOnTarget = false;

		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// Same as tutorial_355_A.
	/// </summary>
	IEnumerator tutorial_607_B()
	{
		yield return StartCoroutine(TutorialEnter());
		SetButton(false, false, true, -dlgBound + 2f, 4.5f);

		Phase p = null;

		p = MakeExplicitBlockPhase(new int[] { 3, 2, 4, 2, 3, 3, 4, 3 }, 0, 5, "Make a match next to the\nCandy Tree enough times\nand it will pop!", new Vector3(0f, -dlgBound, 0f));
		p.isTouchOnTarget = false;

		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// A swap with skip and next, then a read-only 3-by-3 block with done.
	/// </summary>
	IEnumerator tutorial_649_A()
	{
		yield return StartCoroutine(TutorialEnter());
		SetButton(true, true, false, -dlgBound + 2f, 4.5f);

		Phase p = null;

		// Pivot 3 is (4,4) and dir 1 slides up to (4,5), index 1; movableBlks {1, 3} are those
		// two.
		p = MakeExplicitBlockPhase(new int[] { 3, 5, 4, 5, 5, 5, 4, 4 }, 3, 1, "The Honey Bread can be moved!", new Vector3(0f, -dlgBound, 0f));
		p.movableBlks = new int[] { 1, 3 };

		yield return StartCoroutine(CoProcessPhase(p));

		SetButton(false, false, true, -dlgBound + 2.5f, 5f);
		// Nine cells covering x 3 to 5 and y 3 to 5, shown read-only.
		p = MakeExplicitBlockPhase(new int[] { 3, 5, 4, 5, 5, 5, 3, 4, 4, 4, 5, 4, 3, 3, 4, 3, 5, 3 }, 0, 5, "When the Honey Bread is\ncleared, it will leave behind\na spreader that will start\nspreading out.", new Vector3(0f, -dlgBound, 0f));

		p.isTouchOnTarget = false;
		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// Six cells along row 6, shown read-only.
	/// </summary>
	IEnumerator tutorial_691_A()
	{
		yield return StartCoroutine(TutorialEnter());
		SetButton(false, false, true, -dlgBound + 2.5f, 4f);

		Phase p = null;

		p = MakeExplicitBlockPhase(new int[] { 1, 6, 2, 6, 3, 6, 5, 6, 6, 6, 7, 6 }, 0, 5, "Lollipops that go through the\nglazer need an additional\nmatch to clear them!", new Vector3(0f, -dlgBound, 0f));
		p.isTouchOnTarget = false;

		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// Same as tutorial_649_A.
	/// </summary>
	IEnumerator tutorial_691_B()
	{
		yield return StartCoroutine(TutorialEnter());
		SetButton(true, true, false, -dlgBound + 2f, 4.5f);

		Phase p = null;

		p = MakeExplicitBlockPhase(new int[] { 3, 5, 4, 5, 5, 5, 4, 4 }, 3, 1, "The Honey Bread can be moved!", new Vector3(0f, -dlgBound, 0f));
		p.movableBlks = new int[] { 1, 3 };

		yield return StartCoroutine(CoProcessPhase(p));

		SetButton(false, false, true, -dlgBound + 2.5f, 5f);
		p = MakeExplicitBlockPhase(new int[] { 3, 5, 4, 5, 5, 5, 3, 4, 4, 4, 5, 4, 3, 3, 4, 3, 5, 3 }, 0, 5, "When the Honey Bread is\ncleared, it will leave behind\na spreader that will start\nspreading out.", new Vector3(0f, -dlgBound, 0f));

		p.isTouchOnTarget = false;
		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	/// <summary>
	/// Same as tutorial_691_A.
	/// </summary>
	IEnumerator tutorial_712_B()
	{
		yield return StartCoroutine(TutorialEnter());
		SetButton(false, false, true, -dlgBound + 2.5f, 4f);

		Phase p = null;

		p = MakeExplicitBlockPhase(new int[] { 1, 6, 2, 6, 3, 6, 5, 6, 6, 6, 7, 6 }, 0, 5, "Lollipops that go through the\nglazer need an additional\nmatch to clear them!", new Vector3(0f, -dlgBound, 0f));
		p.isTouchOnTarget = false;

		yield return StartCoroutine(CoProcessPhase(p));

		yield return StartCoroutine(TutorialExit());
	}

	#endregion
	/// <summary>
	/// When xto is one below xfrom, the product is 0 and an empty array is returned; a wider
	/// inversion gives a negative size, which C# rejects with an exception.
	/// </summary>
	Point[] MakePointRange(int xfrom, int xto, int yfrom, int yto)
	{
		// The array size is the count of columns times rows, both ends inclusive. For 0..2 by 0..1
		// that is 3*2 = 6 points, filled column by column: (0,0),(0,1),(1,0)...
		var ret = new Point[(xto - xfrom + 1) * (yto - yfrom + 1)];
		var j = 0;

		for (int i = xfrom; i <= xto; i++)
		{
			for (int k = yfrom; k <= yto; k++)
			{
				ret[j++] = new Point(i, k);
			}
		}

		return ret;
	}
	/// <summary>
	/// Make a mask coordinated by board
	/// </summary>
	tk2dUIMask MakeMaskFor(Board board, bool touch)
	{
		Debugger.Assert(board != null, "TutorialOverlayHandler.MakeMaskFor : board is null");

		var maskObj = Instantiate(maskPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		// Parented to the overlay, so the mask lives in the overlay's space and Unity destroys it
		// along with the overlay.
		maskObj.transform.parent = transform;

		tk2dUIMask backMask = maskObj.GetComponent<tk2dUIMask>();
		GameObject targetObj;
		// An empty cell, or one whose piece has no object, is positioned from its back panel,
		// falling back to the front panel.
		if (board.Piece == null || board.Piece.GO == null)
		{
			targetObj = board.Panel[BoardPanel.TYPE.BACK];

			if (targetObj == null)
				targetObj = board.Panel[BoardPanel.TYPE.FRONT];
		}
		else
		{
			targetObj = board.Piece.GO;
		}

		// A square exactly one cell wide.
		var maskSize = new Vector2(gameManager.Size, gameManager.Size);
		backMask.size = maskSize;
		// Build runs after size is set, so the mask takes the new size.
		backMask.Build();

		// Board masks always catch taps, whatever touch is set to; touch only decides whether a
		// swap is tracked.
		var backItem = maskObj.AddComponent<tk2dUIItem>();
		backItem.isHoverEnabled = false;
		backItem.sendMessageTarget = gameObject;
		backItem.OnClickUIItem += OnClickTarget;

		var collider = maskObj.GetComponent<BoxCollider>();
		// The collider covers the whole cell, 1 unit deep.
		collider.size = new Vector3(maskSize.x, maskSize.y, 1f);

		if (touch)
		{
			// The PieceTracker is what lets the highlighted piece take a swap through the mask;
			// cells without one only catch taps.
			var tracker = maskObj.AddComponent<PieceTracker>();
			tracker.PT = board.PT;
		}

		// The target's localPosition is copied as it is, with no world-to-local conversion.
		maskObj.transform.localPosition = targetObj.transform.localPosition;
		maskObj.transform.SetLocalPositionZ(1.2f);

		return backMask;
	}
	/// <summary>
	/// Make a mask coordinated by gameObject
	/// </summary>
	tk2dUIMask MakeMaskFor(GameObject target, bool touch)
	{
		Debugger.Assert(target != null, "TutorialOverlayHandler.MakeMaskFor : target is null");

		var maskObj = Instantiate(maskPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		maskObj.transform.parent = transform;

		tk2dUIMask backMask = maskObj.GetComponent<tk2dUIMask>();

		// Example: a 1.5 by 1 renderer gives a collider of 1.5 by 1 and a hole of 1.48 by 0.98.
		var bound = GetActivedRenderBound(target);
		var maskSize = new Vector2(bound.size.x, bound.size.y);
		// The visible hole is 0.02 smaller than the target bound on each axis, while the collider
		// keeps the full size.
		backMask.size = maskSize - new Vector2(0.02f, 0.02f);
		backMask.Build();

		// Without touch no tk2dUIItem is added, and the collider keeps the prefab's own size.
		if (touch)
		{
			var backItem = maskObj.AddComponent<tk2dUIItem>();
			backItem.isHoverEnabled = false;
			backItem.sendMessageTarget = gameObject;
			backItem.OnClickUIItem += OnClickTarget;

			var collider = maskObj.GetComponent<BoxCollider>();
			collider.size = new Vector3(maskSize.x, maskSize.y, 1f);
		}

		// As in the board overload, the target's localPosition is copied without conversion.
		maskObj.transform.localPosition = target.transform.localPosition;
		maskObj.transform.SetLocalPositionZ(1.2f);

		return backMask;
	}

	/// <summary>
	/// Make a mask coordinated by explicit render bound
	/// </summary>
	tk2dUIMask MakeMaskFor(Bounds bound, bool touch)
	{
		var maskObj = Instantiate(maskPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		maskObj.transform.parent = transform;

		tk2dUIMask backMask = maskObj.GetComponent<tk2dUIMask>();

		var maskSize = new Vector2(bound.size.x, bound.size.y);
		backMask.size = maskSize - new Vector2(0.02f, 0.02f);
		backMask.Build();

		var collider = maskObj.GetComponent<BoxCollider>();

		if (touch)
		{
			var backItem = maskObj.AddComponent<tk2dUIItem>();
			backItem.isHoverEnabled = false;
			backItem.sendMessageTarget = gameObject;
			backItem.OnClickUIItem += OnClickTarget;
			collider.enabled = true;
			collider.size = new Vector3(maskSize.x, maskSize.y, 1f);
		}
		else
		{
			// Without touch, the collider is turned off, so taps over this area fall through to
			// whatever lies beneath.
			collider.enabled = false;
		}

		// The centre is used directly as a local position, so callers first convert it into this
		// overlay's camera space, as tutorial_7 and PhaseEnter do with camPos.
		maskObj.transform.localPosition = bound.center;
		maskObj.transform.SetLocalPositionZ(1.2f);

		return backMask;
	}

	/// <summary>
	/// Make explicit block combination phase (with text)
	/// </summary>
	/// <param name="pts">flat list of x, y board coordinates</param>
	/// <param name="txt">message text</param>
	Phase MakeExplicitBlockPhase(int[] pts, int pivot, int dir, string txt, Vector3 txtOffset)
	{
		Debugger.Assert(pts != null, "TutorialOverlayHandler.MakeExplicitBlockPhase : pts is null");

		var newPhase = new Phase();

		newPhase.dir = dir;
		// Block phases start targeted; read-only phases are made by setting isTouchOnTarget to
		// false afterwards. movableBlks stays null unless the caller sets it.
		newPhase.isTouchOnTarget = true;

		newPhase.blks = new List<Point>();
		newPhase.pivot = pivot;
		// pts is a flat list of x, y pairs, so its length must be even; an odd length reads past
		// the end. For example {3,7,4,7} gives (3,7) and (4,7).
		for (int i = 0; i < pts.Length; i += 2)
		{
			newPhase.blks.Add(new Point(pts[i], pts[i + 1]));
		}

		newPhase.text = txt;
		newPhase.textOffset = txtOffset;

		return newPhase;
	}

	/// <summary>
	/// Make parameterized phase
	/// </summary>
	/// <param name="focus">objects to focus on</param>
	/// <param name="targeted">whether touching the target completes the phase</param>
	/// <param name="txt">message text</param>
	Phase MakePhase(GameObject[] focus, int pivot, bool targeted, string txt, Vector3 txtOffset)
	{
		Debugger.Assert(focus != null, "TutorialOverlayHandler.MakePhase : focus is null");

		var newPhase = new Phase();

		// Focus phases take the targeted flag directly, and blks stays null, so PhaseEnter uses
		// focus mode.
		newPhase.isTouchOnTarget = targeted;
		// The List constructor copies the array, so later changes to the array do not reach the
		// phase.
		if (focus != null)
			newPhase.focusObj = new List<GameObject>(focus);
		// dir keeps its default of 0, which focus mode does not read.
		newPhase.pivot = pivot;

		newPhase.text = txt;
		newPhase.textOffset = txtOffset;

		return newPhase;
	}


	/// <summary>
	/// Set pp on PhaseEnter
	/// </summary>
	void PhaseEnter(Phase p)
	{
		Debugger.Assert(p != null, "TutorialOverlayHandler.PhaseEnter : phase is null");

		contents.FadeInRecursively(FADESEC, 1f);
		// current must be set here, because CoProcessPhase polls current.done right after this
		// returns.
		current = p;

		curtain.FadeIn(FADESEC, 0.65f);
		msg.text = p.text;

		board.localPosition = p.textOffset;

		// Only y is taken from textOffset; x is forced to 0 and z to 1.9 regardless of what was
		// passed.
		board.SetLocalPositionX(0f);
		board.SetLocalPositionZ(1.9f);
		board.gameObject.SetActive(true);

		msg.gameObject.FadeIn(FADESEC, 1f);

		if (board.localPosition.y > 0f)
		{
			// The board arrives from the same side of the screen it ends up on: from above when
			// its y is positive, and from below otherwise.
			HOTween.From(board, FADESEC, new TweenParms().Prop("localPosition", new Vector3(0f, 20f, -1f)).Ease(EaseType.EaseOutElastic, 0.8f, FADESEC));

		}
		else
		{
			HOTween.From(board, FADESEC, new TweenParms().Prop("localPosition", new Vector3(0f, -20f, -1f)).Ease(EaseType.EaseOutElastic, 0.8f, FADESEC));

		}

		// Both modes add to this list, so PhaseExit finds every mask created for the phase.
		p.masks = new List<tk2dUIMask>();

		// Block mode wins whenever blks is set; focusObj is only used when blks is null.
		if (p.blks != null)
		{
			// The dashed frame is aligned with the game board's own frame so that cell coordinates
			// map to the same positions.
			bound.transform.localPosition = gameManager.bound.transform.localPosition;
			bound.transform.SetLocalPositionZ(0f);

			// Each point becomes gameManager[x, y], so index i of boards, masks and blks always
			// names the same cell.
			var boards = p.blks.ConvertAll(new Converter<Point, Board>(g =>
			{
				return gameManager[g.X, g.Y];
			})).ToArray();

			// Frame cells are drawn at the game's cell size, so the dashed outline matches the
			// real grid.
			bound.blockScale = gameManager.Size;
			bound.SetBlockPositions(p.blks.ToArray());
			bound.AnimateTex();

			bound.gameObject.FadeIn(FADESEC, 1f);
			bound.transform.localScale = Vector3.one;

			for (int i = 0; i < boards.Length; ++i)
			{
				// movableBlks holds indexes into blks, not board coordinates. With blks
				// (3,7),(4,7),(5,7),(6,7) and movableBlks {2,3}, only the masks over (5,7) and
				// (6,7) get a PieceTracker. When movableBlks is null, every highlighted cell gets
				// one.
				p.masks.Add(MakeMaskFor(boards[i], p.movableBlks == null ? true : Array.IndexOf(p.movableBlks, i) != -1));
			}


			// hand for mask
			if (p.isTouchOnTarget && p.dir != 0)
			{
				// pivot indexes the mask list, which follows blks order, so it must be below the
				// number of coordinate pairs. With four pairs, pivot 3 places the hand on the
				// fourth cell.
				hand.transform.position = p.masks[p.pivot].transform.position;
				hand.transform.SetLocalPositionZ(-1f); // (because of hand mask above!)
				hand.gameObject.FadeIn(FADESEC, 1f);

				// Loops(-1) repeats the sequence forever. Only PhaseExit stops it, by killing seq.
				seq = new Sequence(new SequenceParms().Loops(-1));
				// Each one-cell slide lasts 1 s; case 5 splits it into two 0.5 s halves.
				float handSlideTime = 1f;

				// dir values: 1 slides up by one cell, 2 right, 3 down, 4 left, and 5 is a short
				// diagonal tap. 0 never reaches this switch because the enclosing check skips the
				// hand.
				switch (p.dir)
				{
					case 1:
						seq.Append(hand.gameObject.SlideY(gameManager.Size, handSlideTime, EaseType.EaseOutQuad, 1.7f));
						break;
					case 2:
						seq.Append(hand.gameObject.SlideX(gameManager.Size, handSlideTime, EaseType.EaseOutQuad, 1.7f));
						break;
					case 3:
						seq.Append(hand.gameObject.SlideY(-gameManager.Size, handSlideTime, EaseType.EaseOutQuad, 1.7f));
						break;
					case 4:
						seq.Append(hand.gameObject.SlideX(-gameManager.Size, handSlideTime, EaseType.EaseOutQuad, 1.7f));
						break;
					case 5:
						float tiltDis = 0.2f;
						// The tap moves 0.2 along x and -0.2 along y, then back the same amount.
						seq.Append(hand.gameObject.SlideLocal(new Vector3(tiltDis, -tiltDis, 0f), handSlideTime * 0.5f, EaseType.EaseOutQuad, 1.7f));
						seq.Append(hand.gameObject.SlideLocal(new Vector3(-tiltDis, tiltDis, 0f), handSlideTime * 0.5f, EaseType.EaseOutQuad, 1.7f));
						break;
				}

				if (p.dir != 5)
				{
					// A zero-length slide snaps the hand back to its starting cell, then a 0.5 s
					// pause follows, so each swipe restarts from the pivot. dir 5 needs no snap
					// because its second tween already undoes the first.
					seq.Append(hand.gameObject.SlideLocalAbs(hand.transform.localPosition, 0f, EaseType.EaseOutQuad, 1.7f));
					seq.AppendInterval(0.5f);
				}
				// For dir 1 to 4 one cycle lasts 1 s of slide, an instant snap and a 0.5 s pause,
				// 1.5 s in all; for dir 5 it lasts 1 s.
				seq.Play();
			}
		}
		else if (p.focusObj != null)
		{
			// Focus mode resets the frame's position and scale that block mode may have changed.
			bound.transform.localPosition = Vector3.zero;
			bound.transform.localScale = Vector3.one;
			// In focus mode the frame is pulled forward (z -30) and the hand further still (-35),
			// so both draw over the item buttons.
			bound.transform.SetLocalPositionZ(-30f);

			// Starts from the first object's bound and grows to cover the rest. The camera below
			// is looked up only for the first object and is used for all of them.
			var renderBound = Scene.GetRenderBound(p.focusObj[0]);
			for (int i = 1; i < p.focusObj.Count; ++i)
			{
				renderBound.Encapsulate(Scene.GetRenderBound(p.focusObj[i]));
			}

			// Expand adds to the full size, so 0.5 means 0.25 on each side; a 2 by 1 button
			// becomes a 2.5 by 1.5 frame.
			renderBound.Expand(new Vector3(0.5f, 0.5f, 0.5f));
			var ownCam = Scene.FindCameraForObject(p.focusObj[0]);
			// The render bound is taken in world space under the target's own camera. It is
			// brought into that camera's local space and then shifted by camPos, so it lines up
			// with this overlay's camera.
			renderBound.center = ownCam.transform.InverseTransformPoint(renderBound.center);
			renderBound.center += camPos;
			// SetRect takes the bottom-left corner plus width and height of the converted bound.
			bound.SetRect(new Rect(renderBound.min.x, renderBound.min.y, renderBound.size.x, renderBound.size.y));
			bound.AnimateTex();

			// The mask gets 0.1 more than the dashed frame on each axis, so the frame sits just
			// inside the mask.
			renderBound.Expand(new Vector3(0.1f, 0.1f, 0.1f));
			// Continuing the example, the mask is 2.6 by 1.6, and MakeMaskFor trims its visible
			// hole to 2.58 by 1.58.
			p.masks.Add(MakeMaskFor(renderBound, p.isTouchOnTarget));

			if (p.isTouchOnTarget)
			{
				var handOnMask = renderBound.center;
				// The hand sits halfway between the centre and the bottom edge of the focus area.
				// With centre y 2 and min y 1, it is placed at y 1.5.
				handOnMask.y = (renderBound.center.y + renderBound.min.y) * 0.5f;

				hand.transform.position = handOnMask;
				hand.transform.SetLocalPositionZ(-35f);
				hand.gameObject.FadeIn(FADESEC, 1f);
				// Bobs the hand 0.2 up in local y and back, each leg FADESEC long, without end.
				HOTween.To(hand.transform, FADESEC, new TweenParms().Prop("localPosition", new Vector3(0f, 0.2f, 0f), true).Loops(-1, LoopType.Yoyo));
			}

			// In focus mode the frame fades in only after the mask and hand are placed.
			bound.gameObject.FadeIn(FADESEC, 1f);
		}

		if (p.onEnter != null)
			p.onEnter();
	}

	/// <summary>
	/// Unset pp on PhaseExit
	/// </summary>
	void PhaseExit(Phase p)
	{
		Debugger.Assert(p != null, "TutorialOverlayHandler.PhaseExit : phase is null");

		curtain.FadeOut(FADESEC, false);
		// Buttons are hidden at once rather than faded; the next SetButton call shows them again.
		buttons.SetActive(false);
		hand.gameObject.FadeOut(FADESEC, false);
		// Kills the yoyo tween used in focus mode. The swipe sequence is stopped separately
		// through seq.
		HOTween.Kill(hand.transform);
		hand.gameObject.SetActive(false);
		msg.gameObject.FadeOut(FADESEC, false);

		bound.gameObject.FadeOut(FADESEC, false);
		// Every mask built for this phase is destroyed, tracked or not.
		foreach (var m in p.masks)
		{
			Destroy(m.gameObject);
		}
		// Masks are destroyed and their references dropped, so a Phase object must not be entered
		// twice.
		p.masks = null;
		p.focusObj = null;
		if (seq != null)
		{
			seq.Kill();
			seq = null;
		}

		// Cleared before the board slides out, so a tap during the slide cannot set done on this
		// phase.
		current = null;

		// The board leaves toward the side it is on, mirroring its entry; EaseInElastic makes the
		// motion speed up as it leaves.
		if (board.localPosition.y > 0f)
		{
			HOTween.To(board, FADESEC, new TweenParms().Prop("localPosition", new Vector3(0f, 20f, -1f)).Ease(EaseType.EaseInElastic, 0.8f, FADESEC));
		}
		else
		{
			HOTween.To(board, FADESEC, new TweenParms().Prop("localPosition", new Vector3(0f, -20f, -1f)).Ease(EaseType.EaseInElastic, 0.8f, FADESEC));
		}

		// Plays the "popup" cue through IxneTix as the board leaves.
		IxneTix.Play("popup");
	}

	/// <summary>
	/// Runs one phase from entry to exit, and returns only once the board is stable again.
	/// </summary>
	IEnumerator CoProcessPhase(Phase p)
	{
		// PhaseEnter stores p in current, so the loop below reads p's own done flag.
		PhaseEnter(p);

		// The phase ends only when something sets done: OnPlayerMove, OnClickTarget or OnClickAny.
		// If none of them fires, the scenario waits here for as long as the overlay stays open.
		while (!current.done)
			yield return null;

		// Exit runs as soon as done is seen, before the fade wait.
		PhaseExit(p);

		// Waits for the fade-out before checking for stability, so the next phase does not overlap
		// the outgoing one.
		yield return new WaitForSeconds(FADESEC);

		// If the move that ended the phase is still cascading, this holds the next phase until
		// OnBoardStable fires.
		yield return StartCoroutine(WaitForStable());
	}

	//
	// Button Handlers
	//
	void OnClickTarget(tk2dUIItem _item)
	{
		// Taps between phases, or during a fade-out, are ignored.
		if (current == null)
			return;

		// For phases that do not need a specific touch, any tap on a mask dismisses the phase.
		if (!current.isTouchOnTarget)
		{
			current.done = true;
			return;
		}

		// A focused UI target receives a simulated click on its pivot object, so the tap the mask
		// caught still reaches the real button, and the phase completes.
		if (current.focusObj != null)
		{
			// Here pivot indexes focusObj; every focus phase built in this class passes one object
			// with pivot 0.
			var ui = current.focusObj[current.pivot].GetComponent<tk2dUIItem>();
			if (ui != null)
			{
				ui.SimulateClick();
			}

			current.done = true;
		}

		// A phase over a single cell finishes on a tap. For multi-cell phases, tapping is not
		// enough; a player move is needed.
		if (current.blks != null && current.blks.Count == 1)
		{
			// Example: tutorial_14's last phase highlights only (4,4), so one tap there ends it,
			// while a four-cell swap phase waits for the move.
			current.done = true;
		}
	}

	/// <summary>
	/// Any tap ends the current phase, whatever kind it is.
	/// </summary>
	void OnClickAny()
	{
		if (current == null)
			return;

		current.done = true;
	}

	/// <summary>
	/// Handler for the skip button; it adds the hammer grant for one lesson before closing.
	/// </summary>
	void OnClickSkip()
	{
		IxneTix.Play("button_click");

		// Skipping the stage-15 lesson still grants the hammers and unlocks them if they are not
		// unlocked yet, so skipping does not lose the booster.
		if (currentCond.id == "tutorial_9" && !DataContainer<Data.Root>.Data.gameData.record.HammerUnlocked) /* 5by5 */
		{
			Wallet.Gain("hammer", 2, "tutorial");
			Wallet.Save();
			DataContainer<Data.Root>.Data.gameData.record.HammerUnlocked = true;
			DataContainer<Data.Root>.Data.gameData.SaveContext();
			Scene.SendMessage<PlayOverlayHandler>("ArrangeItemButtons", null);
		}

		// Deactivate closes the overlay only while instance is set. currentCond is read above, so
		// a lesson must be active when skip runs.
		Deactivate();
	}

	#endregion

	void OnPlayerMove()
	{
		// Any move marks the board unstable until OnBoardStable fires. This happens even when no
		// phase is shown, so WaitForStable also covers moves made between phases.
		isStable = false;

		if (current == null)
			return;

		// The move that finishes a swap phase also ends read-only and focus phases that are on
		// screen.
		current.done = true;
	}


	void OnBoardStable()
	{
		// Lets any WaitForStable loop finish on its next poll.
		isStable = true;
	}

	/// <summary>
	/// Converts the top of the ad banner into a world y for the overlay's camera, with an optional
	/// extra margin given in millimetres.
	/// </summary>
	float GetBannerPositionYInWorld(GameObject go, float _offsetMilli)
	{
		Debugger.Assert(go != null, "TutorialOverlayHandler.GetBannerPositioinYInWorld : go is null");

		var c = Scene.FindCameraForObject(go);
		if (c == null)
		{
			// On this path the main camera is only asserted, and the result is 0 whatever it is.
			UnityEngine.Debug.Log("camera not found. use mainCamera");
			c = Camera.main;
			Debugger.Assert(c != null, "mainCamera is null");
			return 0f;
		}


		// Millimetres and pixels both become world lengths through this camera before being added.
		// Example: screen bottom at world y -8, a banner worth 1.5 units and offset 0 give -6.5.
		float offset = c.ConvertMillimeterToWorldLength(_offsetMilli);
		float bannerHeightInPixel = AdManager.GetBannerHeightInPixel();

		float bannerTotalWorldSize = c.ConvertPixelToWorldLength(bannerHeightInPixel) + offset;

		// Returns the world y of the screen's bottom edge plus the banner height and the
		// millimetre offset. If no camera is found, it returns 0.
		return c.ScreenToWorldPoint(new Vector3(0f, 0f, 0f)).y + bannerTotalWorldSize;
	}

	/// <summary>
	/// The bound starts as a zero-size box at the object's position and then grows to include the
	/// object's own renderer, or the first child renderer found.
	/// </summary>
	Bounds GetActivedRenderBound(GameObject go)
	{
		// The assert message reads currentCond.id, so this expects a lesson to be active.
		Debugger.Assert(go != null, "TutorialOverlayHandler.GetActivedRenderBound - go is null (id : " + currentCond.id + ")");


		// Example: an object at (0,0) whose renderer spans (1,1) to (2,2) gives a bound from (0,0)
		// to (2,2), since the starting point stays inside.
		var bound = new Bounds(go.transform.position, Vector3.zero);

		var renderer = go.GetComponent<Renderer>();


		if (renderer == null)
		{
			// GetComponentInChildren also checks the object itself and, by default, only active
			// children.
			renderer = go.GetComponentInChildren<Renderer>();
		}

		// The result combines the start point and the renderer's world-space bounds.
		bound.Encapsulate(renderer.bounds);
		return bound;
	}
}
