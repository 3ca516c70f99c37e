using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using DG.Tweening;

public class EffectManager : MonoBehaviour {

	/// <summary>
	/// Single live instance; Awake overwrites it, so the most recently awakened EffectManager is
	/// the one static callers reach.
	/// </summary>
	private static EffectManager			_this = null;
	public static EffectManager ins {
		get { return _this; }
		set { _this = value; }
	}

	public Material[] colorPieceMaterialList;
	public Material[] colorBlockerMaterialList;
	public Material[] colorAbsorberMaterialList;
	public GameObject specialBlocksNotiEffect;

	void Awake() {
		_this = this;

		// Hooks are assigned, not added, so this replaces any handler already set on JMFUtils.GM
		// and on Board; these events only reach this instance after Awake has run.
		JMFUtils.GM.OnSwipeEffect = this.ShowSwipeEffect;
		JMFUtils.GM.OnChangeNormalToSpecial = ChangeNormalBlock2SpecialBlock;

		Board.OnCrushChocoShade = CrushChocoShade;
		Board.OnCrushGlassOrIce = CrushGlassOrIce;
	}

	//{ 연속으로 스핀스타르 터질때 누적되는 문제 수정
	public List<GameObject> spinstarList{get;set;}
	//} 연속으로 스핀스타르 터질때 누적되는 문제 수정

	void Reset(GameObject effect, Vector3 _position, float zPos = -53.0f)
	{
		// Only z is overridden; x and y keep the caller's world position. The default -53 sets the
		// draw depth for most effects.
		Vector3 p = _position;
		p.z = zPos;
		effect.transform.position = p;
		// Pooled objects may come back scaled, so scale is forced to 1 on every reuse.
		effect.transform.localScale = Vector3.one;
	}

	void Reset_Rescale(GameObject effect, Vector3 _position, float zPos = -53.0f)
	{
		Vector3 p = _position;
		p.z = zPos;
		effect.transform.position = p;
		// Same as Reset but at half scale, for example 0.5 on every axis.
		effect.transform.localScale = Vector3.one *0.5f;
	}

	/// <summary>
	/// 실제 효과는 _waitTime 지연 이후 끝나지만 해당 이펙트를 BMPool에서 빼 오는 시점은 효과 처리 코루틴 종료시점이므로 해당 Obj를 BMPool로 돌리는 시점은 이 메소드를 호출한 시점부터 _waitTime 후 시점임.
	/// </summary>
	/// <returns>The recycle.</returns>
	/// <param name="obj">Object.</param>
	/// <param name="waitTime">Wait time.</param>
	public IEnumerator Recycle(GameObject obj, float waitTime = 1.5f) {
		// Returning to the pool before waitTime elapses would let BMPool hand the same object to
		// another caller while this effect is still playing; the delay is counted from the moment
		// the coroutine starts, not from when the effect itself finishes.
		yield return new WaitForSeconds(waitTime);
		BMPool.Abandon(obj);
	}
	public void Recycle()
	{
		// Hands this manager's own GameObject to the pool, not an effect.
		BMPool.Abandon(this.gameObject);
	}
	public void SelectRecycle(GameObject obj)
	{
		// Returns the object to the pool at once and then deactivates it, with no delay.
		BMPool.Abandon(obj);
		obj.SetActive (false);
	}

	public void ShowLocalEffect(Vector3 _position, string _prefabName, float _deleteWaitTime = 1.5f)
	{
		DefaultEffect effect = BMPool.GetItem<DefaultEffect> (_prefabName, this.transform);
		Vector3 p = _position;
		// Here z is written into localPosition, relative to this manager's transform, unlike
		// Reset, which writes world position.
		p.z = -0.5f;
		effect.transform.localPosition = p;
		effect.transform.localScale = Vector3.one;
		effect.ShowEffect();
		StartCoroutine (Recycle(effect.gameObject, _deleteWaitTime));
	}
	public void ShowEffect(Vector3 _position, string _prefabName, float _deleteWaitTime = 1.5f)
	{
		DefaultEffect effect = BMPool.GetItem<DefaultEffect> (_prefabName, this.transform);
		Reset(effect.gameObject, _position);
		effect.ShowEffect();
		StartCoroutine (Recycle(effect.gameObject, _deleteWaitTime));
	}
	public void ShowLinkEffect(GameObject LinkObjParent, Vector3 _position, string _prefabName, float _deleteWaitTime = 1.5f)
	{
		DefaultEffect effect = BMPool.GetItem<DefaultEffect> (_prefabName, this.transform);
		Reset(effect.gameObject, _position);
		//LinkParent의 부모 관계를 설정 해줌으로써 블럭의 이동 중에도 이펙트가 같이 이동하도록 함.
		effect.gameObject.transform.parent = LinkObjParent.transform;
		//current Effect좌표를 부모 로컬로 보정해줌에 따라, 표현되는 UI가 우리가 의도하는 앞차림 순서대로 나오지 않는 문제 때문에, 보정 추가해줌. 예: Crush_blocker UI가 뜨는중에 Explosion_blocker에 이미 UI가 어두워지는 문제 발생함
		Vector3 p = effect.gameObject.transform.localPosition;
		// The local z is set after parenting because world z -53 turns into a different local
		// value under the new parent; -28 keeps the intended front-to-back order.
		p.z = -28f;
		effect.gameObject.transform.localPosition = p;

		effect.ShowEffect();
		StartCoroutine (Recycle(effect.gameObject, _deleteWaitTime));
	}
	public void ShowLocalPosLinkEffect(GameObject LinkObjParent, Vector3 _position, string _prefabName, float _deleteWaitTime = 1.5f)
	{
		DefaultEffect effect = BMPool.GetItem<DefaultEffect> (_prefabName, this.transform);
		//LinkParent의 부모 관계를 설정 해줌으로써 블럭의 이동 중에도 이펙트가 같이 이동하도록 함.
		effect.gameObject.transform.parent = LinkObjParent.transform;
		//current Effect좌표를 부모 로컬로 보정해줌에 따라, 표현되는 UI가 우리가 의도하는 앞차림 순서대로 나오지 않는 문제 때문에, 보정 추가해줌. 예: Crush_blocker UI가 뜨는중에 Explosion_blocker에 이미 UI가 어두워지는 문제 발생함
		// Ignores _position entirely; the effect sits at the parent's origin with local z -18.5.
		effect.gameObject.transform.localPosition = new Vector3(0f,0f,-18.5f);

		effect.ShowEffect();
		StartCoroutine (Recycle(effect.gameObject, _deleteWaitTime));
	}

	//LinkParent의 부모 관계를 설정 해줌으로써 블럭의 이동 중에도 이펙트가 같이 이동하도록 함: 단 터진후 사라지지 않고 조각이 그대로 있어야 하는 효과 예: 버니노트 로켓 레터
	public GameObject CreateShowLinkEffect(GameObject LinkObjParent, Vector3 _position, string _prefabName, float _deleteWaitTime = 1.5f)
	{
		// No Recycle is started here, so the caller owns the returned object and must give it back
		// to the pool.
		DefaultEffect effect = BMPool.GetItem<DefaultEffect> (_prefabName, this.transform);
		Reset(effect.gameObject, _position);
		//LinkParent의 부모 관계를 설정 해줌으로써 블럭의 이동 중에도 이펙트가 같이 이동하도록 함.
		effect.gameObject.transform.parent = LinkObjParent.transform;
		//current Effect좌표를 부모 로컬로 보정해줌에 따라, 표현되는 UI가 우리가 의도하는 앞차림 순서대로 나오지 않는 문제 때문에, 보정 추가해줌. 예: Crush_blocker UI가 뜨는중에 Explosion_blocker에 이미 UI가 어두워지는 문제 발생함
		Vector3 p = effect.gameObject.transform.localPosition;
		p.z = -18.3f;
		effect.gameObject.transform.localPosition = p;

		effect.ShowEffect();
		return effect.gameObject;
	}

	public void ShowTouchEffect(Vector3 _position)
	{
		DefaultEffect effect = BMPool.GetItem<DefaultEffect> ("TouchBlock", this.transform);
		// Puts the effect 5 units behind the touch point on z rather than at the fixed -53.
		Reset(effect.gameObject, _position, _position.z + 5.0f);
		effect.ShowEffect();
		StartCoroutine (Recycle(effect.gameObject, 1.5f));
	}

	public void ShowSwipeEffect(Vector3 _position, JMF_DIRECTION dir)
	{
		DefaultEffect effect = BMPool.GetItem<DefaultEffect> ("SwipeEffect", this.transform);
		Reset(effect.gameObject, _position, _position.z + 5.0f);
		// A pooled effect may still carry an earlier tint, so the color is reset to white on each
		// use.
		effect._effect.startColor = Color.white;
		// Any direction not listed keeps whatever rotation the pooled object last had.
		switch ( dir )
		{
		case JMF_DIRECTION.RIGHT:
			effect.transform.localRotation = Quaternion.Euler(0f,90f,0f);
			break;
		case JMF_DIRECTION.LEFT:
			effect.transform.localRotation = Quaternion.Euler(0f,-90f,0f); 
			break;
		case JMF_DIRECTION.DOWN:
			effect.transform.localRotation = Quaternion.Euler(90f,0f,0f);
			break;
		case JMF_DIRECTION.UP:
			effect.transform.localRotation = Quaternion.Euler(-90f,0f,0f); 
			break;
		}
		effect.ShowEffect();
		StartCoroutine (Recycle(effect.gameObject, 1.5f));
	}

	/// <summary>
	/// 일반 블럭들이 터지는 효과
	/// </summary>
	/// <param name="_position">Position.</param>
	/// <param name="_colorIndex">Color index.</param>
	public void CrushNormalBlock(Vector3 _position, int _colorIndex = 0)
	{
		// The prefab name comes from the lowercased enum name. An index outside COLOR_TYPE turns
		// into a number string, so "Crash_" plus that number must name an existing prefab.
		string colorName = ((BlockColor.COLOR_TYPE)_colorIndex).ToString().ToLower();
		DefaultEffect effect = BMPool.GetItem<DefaultEffect> ("Crash_"+colorName, this.transform);
		Reset(effect.gameObject, _position);
		effect.ShowEffect();
		StartCoroutine (Recycle(effect.gameObject, 3.0f));

	}

	/// <summary>
	/// 일반블럭->스페셜블럭으로 바뀌는 효과
	/// </summary>
	/// <param name="_position">Position.</param>
	public void ChangeNormalBlock2SpecialBlock(Vector3 _position)
	{
		DefaultEffect effect = BMPool.GetItem<DefaultEffect> ("Change_block", this.transform);
		Reset(effect.gameObject, _position);
		effect.ShowEffect();
		StartCoroutine (Recycle(effect.gameObject, 3.0f));
	}

	public void CrushBigBlocker(Vector3 _position)
	{
		DefaultEffect effect = BMPool.GetItem<DefaultEffect> ("Crash_cake", this.transform); 
		Reset(effect.gameObject, _position); 
		effect.ShowEffect();
		StartCoroutine (Recycle(effect.gameObject, 1.5f));
	}


	public void ShowHammerCrushEffect(Vector3 _fromPos, Vector3 _toPos)
	{
		DefaultEffect effect = BMPool.GetItem<DefaultEffect> ("Hammer_Effect", this.transform); 
		Reset(effect.gameObject, _fromPos); 
		effect.ShowHammerEffect(_toPos);
		StartCoroutine (Recycle(effect.gameObject, 2.0f));
	}

	/// <summary>
	/// 유리조각이 부서지는 이펙트
	/// </summary>
	/// <param name="_position">Position.</param>
	public void CrushGlassOrIce(Vector3 _position)
	{
		DefaultEffect effect = BMPool.GetItem<DefaultEffect> ("Crash_ice", this.transform);
		Reset(effect.gameObject, _position); 
		effect.ShowEffect();
		BMSoundHelper.Play ("sugar_destroy", false, 1.0f); 
		StartCoroutine (Recycle(effect.gameObject, 2.0f));
	}

	//{ 샤우팅 방식 : 그림자 붙어 있는 모양 코코아
	public void CrushChocoShade(Vector3 _position,  int _life)
	{
		// Prefab suffixes run one above _life: _life 0 loads "Crash_shade_1", _life 1 loads
		// "Crash_shade_2".
		int eLife = _life+1;
		DefaultEffect effect = BMPool.GetItem<DefaultEffect> ("Crash_shade_"+eLife, this.transform);
		Reset(effect.gameObject, _position); 
		effect.ShowEffect();
		BMSoundHelper.Play ("cocoa_destroy", false, 1.0f); 
		StartCoroutine (Recycle(effect.gameObject, 3.0f));
	}
	//} 샤우팅 방식 : 그림자 붙어 있는 모양 코코아

	/// <summary>
	/// 타입의 색깔만 좋은 블럭이 부서지는 이펙트
	/// </summary>
	/// <param name="_position">Position.</param>
	/// <param name="_colorIndex">Color index.</param>
	public void CrushColorBlocker(Vector3 _position, int _colorIndex = 0)
	{ 
		string colorName = ((BlockColor.COLOR_TYPE)_colorIndex).ToString().ToLower();
		DefaultEffect effect = BMPool.GetItem<DefaultEffect> ("Crash_"+colorName, this.transform);
		Reset(effect.gameObject, _position); 
		effect.ShowEffect();
		StartCoroutine (Recycle(effect.gameObject, 3.0f));
	}

	/// <summary>
	/// 기본 파란색 블럭이 부셔지는 이펙트
	/// </summary>
	/// <param name="_position">Position.</param>
	public void CrushDefalutBlocker(Vector3 _position)
	{ 
		DefaultEffect effect = BMPool.GetItem<DefaultEffect> ("Crash_blocker", this.transform);
		Reset(effect.gameObject, _position); 
		effect.ShowEffect();

		StartCoroutine (Recycle(effect.gameObject, 3.0f));
	}

	public void ShowMovebomeExplosion(Vector3 _position, bool isLarge)
	{
		string size = isLarge ? "L" : "S";
		DefaultEffect effect = BMPool.GetItem<DefaultEffect> ("BombExplosion_"+size, this.transform); 
		// One unit in front of the given z, e.g. z 0 gives -1, rather than the fixed -53.
		Reset(effect.gameObject, _position, _position.z-1.0f); 
		effect.ShowEffect();
		StartCoroutine (Recycle(effect.gameObject, 3.0f));
	}

	public void CrushLock(Vector3 _position)
	{
	}

	/// <summary>
	/// 멀티블럭이 부셔지는 이펙트
	/// </summary>
	/// <param name="_position">Position.</param>
	/// <param name="_life">Life.</param>
	public void CrushMultiBlocker(Vector3 _position, int _life)
	{
		DefaultEffect effect;
		// Life 1 maps to prefab _2 and every other life to _1, so the suffix does not equal the
		// life.
		if (_life == 1) {
			effect = BMPool.GetItem<DefaultEffect> ("Crash_multiBlocker_2", this.transform); 
		} else {
			effect = BMPool.GetItem<DefaultEffect> ("Crash_multiBlocker_1", this.transform); 
		}
		Reset(effect.gameObject, _position); 
		effect.ShowEffect();
		StartCoroutine (Recycle(effect.gameObject, 3.0f));
	}

	public void ShowSpinstar(Vector3 _position)
	{
		DefaultEffect effect = BMPool.GetItem<DefaultEffect> ("Spinstar", this.transform);
		Reset(effect.gameObject, _position); 
		effect.ShowEffect();
		StartCoroutine (Recycle(effect.gameObject, 1.0f));
	}

	public void CrushCage(Vector3 _position)
	{
		DefaultEffect effect = BMPool.GetItem<DefaultEffect> ("Crash_cage", this.transform);
		Reset(effect.gameObject, _position); 
		effect.ShowEffect();
		StartCoroutine (Recycle(effect.gameObject, 3.0f));
	}

	public void ShowSmokeEffect(Vector3 _position)
	{
		DefaultEffect effect = BMPool.GetItem<DefaultEffect> ("SmokeEffect", this.transform);
		Reset(effect.gameObject, _position); 
		effect.ShowEffect();
		StartCoroutine (Recycle(effect.gameObject, 1.5f));
	}

	/// <summary>
	/// 라인 터져나오는 이펙트
	/// </summary>
	/// <param name="bd">Bd.</param>
	/// <param name="DesPos">Des position.</param>
	/// <param name="dim">Dim.</param>
	/// <param name="_dir">Dir.</param>
	/// <param name="_duration">Duration.</param>
	public void NewShowLinePopEffect(Board bd, Vector3 DesPos, int dim, JMF_DIRECTION _dir, float _duration = 2.5f)
	{
		// Uses the board's position rather than DesPos because this effect runs first, before the
		// block has moved onto the tile.
		Vector3 _pos =bd.Position; //붐 날아가는거 라인 이펙트 터지는걸 제일 먼저 하다 보니 이동하면 벽바로 밖에 생성되서 tile로 이동하니 강제로 잡아줌
		DefaultEffect effect = BMPool.GetItem<DefaultEffect> ("PuzzlePopLine", this.transform);
		Reset(effect.gameObject, _pos);
		// No Recycle is started here; returning the object to the pool rests with
		// NewShowIngameLinePopEffect or its caller.
		effect.NewShowIngameLinePopEffect (bd, DesPos, dim, _dir, _duration);
	}

	public void ShowLineCakeEffect(Vector3 _position, int _colorIndex, ConstContainer.PIECE_DIRECTION dir)
	{
		// Always NORMAL; the colorName below does not affect the prefab or size chosen.
		LINE_EFFECT_TYPE size = LINE_EFFECT_TYPE.NORMAL;
		string colorName = ((BlockColor.COLOR_TYPE)_colorIndex).ToString().ToLower();
		DefaultEffect effect = BMPool.GetItem<DefaultEffect> ("OneLine", this.transform);
		Reset(effect.gameObject, _position); 

		// Rotation about z in 45-degree steps going clockwise from UP, so UPRIGHT is 315 and LEFT
		// is 90.
		switch(dir)
		{
		case ConstContainer.PIECE_DIRECTION.UP:
			effect.transform.localRotation = Quaternion.Euler(0f,0f,0f);
			break;

		case ConstContainer.PIECE_DIRECTION.UPRIGHT:
			effect.transform.localRotation = Quaternion.Euler(0f,0f,315f);
			break;

		case ConstContainer.PIECE_DIRECTION.RIGHT:
			effect.transform.localRotation = Quaternion.Euler(0f,0f,270f);
			break;

		case ConstContainer.PIECE_DIRECTION.DOWNRIGHT:
			effect.transform.localRotation = Quaternion.Euler(0f,0f,225f);
			break;

		case ConstContainer.PIECE_DIRECTION.DOWN:
			effect.transform.localRotation = Quaternion.Euler(0f,0f,180f);
			break;

		case ConstContainer.PIECE_DIRECTION.DOWNLEFT:
			effect.transform.localRotation = Quaternion.Euler(0f,0f,135f);
			break;

		case ConstContainer.PIECE_DIRECTION.LEFT:
			effect.transform.localRotation = Quaternion.Euler(0f,0f,90f);
			break;

		case ConstContainer.PIECE_DIRECTION.UPLEFT:
			effect.transform.localRotation = Quaternion.Euler(0f,0f,45f);
			break;

		default:
			effect.transform.localRotation = Quaternion.Euler(0f,0f,0f);
			break;
		}

		effect.ShowLineEffect(size);
		StartCoroutine (Recycle(effect.gameObject, 3.0f));
	}

	public void ShowHorizontalLineEffect(Vector3 _position, int _colorIndex, bool _isBig = false)
	{
		LINE_EFFECT_TYPE size = LINE_EFFECT_TYPE.NORMAL;
		if (_isBig) {
			size = LINE_EFFECT_TYPE.BIG;
		}

		string colorName = ((BlockColor.COLOR_TYPE)_colorIndex).ToString().ToLower();
		// Always "Line_orange", whatever _colorIndex is; 90 degrees on z lays the line horizontal.
		DefaultEffect effect = BMPool.GetItem<DefaultEffect> ("Line_orange", this.transform);
		Reset(effect.gameObject, _position); 
		effect.transform.localRotation = Quaternion.Euler (0, 0, 90f);
		effect.ShowLineEffect(size);
		StartCoroutine (Recycle(effect.gameObject, 3.0f));
	}

	public void ShowVerticalLineEffect(Vector3 _position, int _colorIndex, bool _isBig = false)
	{
		LINE_EFFECT_TYPE size = LINE_EFFECT_TYPE.NORMAL;
		if (_isBig) {
			size = LINE_EFFECT_TYPE.BIG;
		}
		string colorName = ((BlockColor.COLOR_TYPE)_colorIndex).ToString().ToLower();
		DefaultEffect effect = BMPool.GetItem<DefaultEffect> ("Line_orange", this.transform);
		Reset(effect.gameObject, _position); 
		effect.transform.localRotation = Quaternion.Euler (0, 0, 0);
		effect.ShowLineEffect(size);
		StartCoroutine (Recycle(effect.gameObject, 3.0f));
	}

	public void ShowXLineEffect(Vector3 _position, int _colorIndex, LINE_EFFECT_TYPE _size = LINE_EFFECT_TYPE.NORMAL)
	{
		string colorName = ((BlockColor.COLOR_TYPE)_colorIndex).ToString().ToLower();
		DefaultEffect effect = BMPool.GetItem<DefaultEffect> ("Line_orange", this.transform);
		// Two separate pooled instances, crossed at +45 and -45 degrees to form an X, each
		// recycled on its own.
		DefaultEffect effect2 = BMPool.GetItem<DefaultEffect> ("Line_orange", this.transform);
		Reset(effect.gameObject, _position); 
		Reset(effect2.gameObject, _position); 
		effect.transform.localRotation = Quaternion.Euler (0, 0, 45f);
		effect2.transform.localRotation = Quaternion.Euler (0, 0, -45f);
		effect.ShowLineEffect(_size);
		effect2.ShowLineEffect(_size);
		StartCoroutine (Recycle(effect.gameObject, 3.0f));
		StartCoroutine (Recycle(effect2.gameObject, 3.0f));
	}

	/// <summary>
	/// 붐브레이커
	/// </summary>
	/// <param name="_position">Position.</param>
	public void CrushBomb(Vector3 _position)
	{
		DefaultEffect effect = BMPool.GetItem<DefaultEffect> ("Crash_bomb", this.transform);
		// The texture is changed before Reset and showing, so the effect never appears with the
		// previous bomb color.
		effect.ChageTextureEffect ("bomb_red");
		Reset_Rescale(effect.gameObject, _position); 
		Debug.Log ("Bomb :붐 브레이커");
		effect.ShowLineEffect(LINE_EFFECT_TYPE.NORMAL);
		StartCoroutine (Recycle(effect.gameObject, 3.0f));

	}

	/// <summary>
	/// pop상어 bomb 
	/// </summary>
	/// <param name="_position">Position.</param>
	public void PopsharkBomb(Vector3 _position)
	{
		DefaultEffect effect = BMPool.GetItem<DefaultEffect> ("PopSharkBomb", this.transform);
		Reset(effect.gameObject, _position); 
		effect.ShowLineEffect(LINE_EFFECT_TYPE.NORMAL);
		StartCoroutine (Recycle(effect.gameObject, 3.0f));

	}

	string[] imageBombColorNames = {"bomb_red", "bomb_yellow", "bomb_green", "bomb_blue", "bomb_purple", "bomb_orange"};
	/// <summary>
	/// 붐브레이커
	/// </summary>
	/// <param name="_position">Position.</param>
	/// <param name="coloridx">Color index.</param>
	public void ColorCrushBomb(Vector3 _position, int coloridx)
	{
		DefaultEffect effect = BMPool.GetItem<DefaultEffect> ("Crash_bomb", this.transform);
		// coloridx must be between 0 and 5; any other value throws IndexOutOfRangeException before
		// the effect is positioned or recycled.
		effect.ChageTextureEffect (imageBombColorNames[coloridx]);
		Reset(effect.gameObject, _position);
		Debug.Log ("Bomb :색깔 설정 붐 브레이커");
		effect.ShowLineEffect(LINE_EFFECT_TYPE.NORMAL);
		StartCoroutine (Recycle(effect.gameObject, 3.0f));

	}
	bool isHorizontal = true;
	/// <summary>
	/// Both lines use BIG size at the same position, giving a cross.
	/// </summary>
	public void ShowBombLineCombinationEffect(Vector3 _position, int _colorIndex)
	{
		ShowHorizontalLineEffect(_position, _colorIndex, true);
		ShowVerticalLineEffect(_position, _colorIndex, true);
	}

	public void CrushIncreaser(Vector3 _position)
	{ 
		DefaultEffect effect = BMPool.GetItem<DefaultEffect> ("Crash_increaser", this.transform);
		Reset(effect.gameObject, _position); 
		effect.ShowEffect();

		StartCoroutine (Recycle(effect.gameObject, 1.5f));
	}

	/// <summary>
	/// 공용화를 위해서 함수명을 Holder로 변경됨
	/// </summary>
	/// <param name="_position">Position.</param>
	public void CrushIncreaserHolder(Vector3 _position)
	{ 
		DefaultEffect effect = BMPool.GetItem<DefaultEffect> ("Crash_increaserHolder", this.transform);
		Reset(effect.gameObject, _position); 
		effect.ShowEffect();

		StartCoroutine (Recycle(effect.gameObject, 1.5f));
	}

	//{ 발도장 이펙트
	/// <summary>
	/// 발도장 이펙트
	/// </summary>
	/// <param name="_position">Position.</param>
	public void SplashPawsEffect(Vector3 _position)
	{ 
		DefaultEffect effect = BMPool.GetItem<DefaultEffect> ("PawPang", this.transform);
		Reset(effect.gameObject, _position, -83f); 
		effect.ShowEffect();

		StartCoroutine (Recycle(effect.gameObject, 1.5f));
	}
	//} 발도장 이펙트

	//{ 폽듀 다수개 나갈 때
	/// <summary>
	/// 퐁듀 방울 이펙트
	/// </summary>
	/// <param name="_position">Position.</param>
	public void SplashChocoEffect(Vector3 _position)
	{ 
		DefaultEffect effect = BMPool.GetItem<DefaultEffect> ("Crash_bomb", this.transform);
		Reset_Rescale(effect.gameObject, _position); 
		Debug.Log ("Bomb :싱커 수집할때 초코퐁듀방울");
		effect.ShowEffect();
		StartCoroutine (Recycle(effect.gameObject, 3.0f));
	}
	//} 폽듀 다수개 나갈 때

	//{ 스핀스타 이펙트

	public void ShowContinueSpinstar(Vector3 _position)
	{
		// The list is also replaced when it is empty, so it is never null once an effect has been
		// added.
		if(null == spinstarList || spinstarList.Count == 0)
		{
			spinstarList = new List<GameObject>();
		}
		// No delayed Recycle here; these stay out of the pool until CleanSpinstarList returns
		// them, so effects that fire back to back do not pile up on the pooled timer.
		DefaultEffect effect = BMPool.GetItem<DefaultEffect> ("Spinstar", this.transform);
		Reset(effect.gameObject, _position); 

		//{ 연속으로 스핀스타르 터질때 누적되는 문제 수정
		spinstarList.Add (effect.gameObject);
		effect.ShowEffect();
		//} 연속으로 스핀스타르 터질때 누적되는 문제 수정
	}

	//{ 연속으로 스핀스타르 터질때 누적되는 문제 수정
	public void CleanSpinstarList()
	{
		// Without this guard the foreach would throw before ShowContinueSpinstar has ever run.
		if(null == spinstarList) return;
		foreach(GameObject go in spinstarList)
		{
			// A wait of 0 still yields one frame before the object goes back to the pool.
			StartCoroutine (Recycle(go, 0.0f));
		}
		// The list is cleared right away, while the coroutines above still hold their own
		// references, so each object is abandoned exactly once.
		spinstarList.Clear();

	}
	//} 연속으로 스핀스타르 터질때 누적되는 문제 수정
	//} 스핀스타 이펙트

	/// <summary>
	/// 8개 크러시 시켜야 하는 싱커
	/// </summary>
	/// <param name="_position">Position.</param>
	public void CrushFixedMultiBlocker(Vector3 _position)
	{
		DefaultEffect effect = BMPool.GetItem<DefaultEffect> ("Crash_fixedBlocker", this.transform);
		Reset(effect.gameObject, _position); 
		effect.ShowEffect();
		StartCoroutine (Recycle(effect.gameObject, 3.0f));
	}

	public void CrushBlocksUsingIngameLineBreaker(Vector3 _position, int _blockCount, bool _isHorizontal, float _duration = 0.5f)
	{
	}

	public void NewCrushBlocksUsingIngameBlueLineBreaker(Vector3 _position, int _blockCount, bool _isHorizontal, float _duration = 0.5f)
	{
		// No ShowEffect call; the object is only placed, then recycled after 3 seconds.
		DefaultEffect effect =  BMPool.GetItem<DefaultEffect> ("Line_BlueFish", this.transform);
		Reset(effect.gameObject, _position); 
		StartCoroutine (Recycle(effect.gameObject, 3.0f));
	}

	/// <summary>
	/// 레인보우레인보우 수락 스킬 이펙트
	/// </summary>
	/// <param name="_position">Position.</param>
	public void ShowRainbowRainbowEffect(Vector3 _position)
	{
		DefaultEffect effect = BMPool.GetItem<DefaultEffect> ("RainbowRainbowEffect", this.transform);
		Reset(effect.gameObject, _position); 
		effect.ShowEffect();
		StartCoroutine (Recycle(effect.gameObject, 3.0f));
	}

	public void CrushHiddenBlockCover(Vector3 _position, int _life)
	{
		// Negative life is clamped so the prefab name never becomes "Crash_land_-1".
		if (_life < 0) {
			_life = 0;
		}
		DefaultEffect effect = BMPool.GetItem<DefaultEffect> ("Crash_land_"+_life, this.transform);
		Reset(effect.gameObject, _position); 
		effect.ShowEffect();
		StartCoroutine (Recycle(effect.gameObject, 3.0f));
	}

	public GameObject GetTwoTwoEffect(Vector3 _position, int _colorIndex, string _comboImgName = "")
	{
		// Not recycled here; the caller must return the object to the pool.
		DefaultEffect effect = BMPool.GetItem<DefaultEffect> ("Twotwo", this.transform);
		Reset(effect.gameObject, _position); 
		effect.PlayTwoTwoEffect(_position, _colorIndex, _comboImgName);
		return effect.gameObject;
	}

	/// <summary>
	/// Simples the pop star effect.
	/// </summary>
	/// <param name="_position">Position.</param>
	public void ShowSimplePopStarEffect(Vector3 _position)
	{
		DefaultEffect effect = BMPool.GetItem<DefaultEffect> ("StarEffect", this.transform);
		Reset(effect.gameObject, _position); 
		effect.ShowEffect();
		StartCoroutine (Recycle(effect.gameObject, 1.0f));
	}

	/// <summary>
	/// 사탕 나무
	/// </summary>
	/// <param name="_position">Position.</param>
	public void ShowCandyTreeHitEffect(Vector3 _position)
	{
		DefaultEffect effect = BMPool.GetItem<DefaultEffect> ("CandyTreeEffect", this.transform);
		Reset(effect.gameObject, _position); 
		effect.ShowEffect();
		StartCoroutine (Recycle(effect.gameObject, 1.0f));
	}

	public void ShowColorAbsorberEffect(Vector3 _position, int _colorIndex)
	{
	}

	public void ShowGravityEffect(Vector3 _position, int _colorIndex)
	{
		string colorName = ((BlockColor.COLOR_TYPE)_colorIndex).ToString().ToLower();
		// No parent transform is passed, unlike the other calls. Setting position first is
		// overwritten by Reset, which also sets z to -53.
		DefaultEffect effect = BMPool.GetItem<DefaultEffect> ("Crash_"+colorName);
		effect.transform.position = _position;
		Reset(effect.gameObject, _position); 
		effect.ShowEffect();
		StartCoroutine (Recycle(effect.gameObject, 1.0f));
	}
}
