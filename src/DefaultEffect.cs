using Holoville.HOTween;
using UnityEngine;

/// <summary>
/// A pooled effect: EffectManager places it, shows it and hands it back to the pool. Showing plays
/// its particle systems from the start; the variants move, turn or repaint it first.
/// </summary>
public class DefaultEffect : BMRecycler
{
	/// <summary>The main particle system, tinted by the swipe effect.</summary>
	public ParticleSystem _effect;

	public override void Reset()
	{
		base.Reset();
		HOTween.Kill(transform);
		foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>(true))
		{
			ps.Stop();
		}
	}

	public void ShowEffect()
	{
		foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>())
		{
			ps.Stop();
			ps.Play();
		}
	}

	/// <summary>
	/// A line along the effect's up axis; BIG makes it three times as thick.
	/// </summary>
	public void ShowLineEffect(LINE_EFFECT_TYPE size)
	{
		if (size == LINE_EFFECT_TYPE.BIG)
		{
			Vector3 scale = transform.localScale;
			scale.x *= 3f;
			transform.localScale = scale;
		}
		ShowEffect();
	}

	/// <summary>
	/// The hammer swings from where it was put to toPos and shows its crush there.
	/// </summary>
	public void ShowHammerEffect(Vector3 toPos)
	{
		HOTween.To(transform, 0.4f, new TweenParms()
			.Prop("position", toPos)
			.Ease(EaseType.EaseInQuad)
			.OnComplete(ShowEffect));
	}

	/// <summary>
	/// Repaints the effect's sprites with the named picture, e.g. "bomb_red".
	/// </summary>
	public void ChageTextureEffect(string textureName)
	{
		foreach (tk2dBaseSprite sprite in GetComponentsInChildren<tk2dBaseSprite>(true))
		{
			sprite.SetSprite(textureName);
		}
	}

	public void ChageSpriteRenderEffect(Sprite sprite)
	{
		foreach (SpriteRenderer sr in GetComponentsInChildren<SpriteRenderer>(true))
		{
			sr.sprite = sprite;
		}
	}

	/// <summary>
	/// A line that pops out of bd, faces dir and flies to desPos in duration seconds, then goes back to
	/// the pool.
	/// </summary>
	public void NewShowIngameLinePopEffect(Board bd, Vector3 desPos, int dim, JMF_DIRECTION dir, float duration)
	{
		transform.localRotation = Quaternion.Euler(0f, 0f, GetAngle(dir));
		ShowEffect();
		desPos.z = transform.position.z;
		HOTween.To(transform, duration, new TweenParms()
			.Prop("position", desPos)
			.OnComplete(() => BMPool.Abandon(gameObject)));
	}

	/// <summary>
	/// The twotwo that flies off the board: the sprite child "Fish" shows it in its colour, the sprite
	/// child "Combo" the booster it carries (comboImgName "none" carries none).
	/// </summary>
	public void PlayTwoTwoEffect(Vector3 position, int colorIndex, string comboImgName)
	{
		string colorName = ((COLOR_TYPE)colorIndex).ToString().ToLower();
		transform.Find("Fish").GetComponent<tk2dSprite>().SetSprite("twotwo_" + colorName);
		GameObject combo = transform.Find("Combo").gameObject;
		bool hasCombo = comboImgName != string.Empty && comboImgName != "none";
		combo.SetActive(hasCombo);
		if (hasCombo)
		{
			combo.GetComponent<tk2dSprite>().SetSprite(comboImgName + colorName);
		}
		ShowEffect();
	}

	/// <summary>
	/// Turn about z in 45-degree steps, counter-clockwise from UP, as EffectManager turns its lines.
	/// </summary>
	private static float GetAngle(JMF_DIRECTION dir)
	{
		switch (dir)
		{
		case JMF_DIRECTION.UPLEFT:
			return 45f;
		case JMF_DIRECTION.LEFT:
			return 90f;
		case JMF_DIRECTION.DOWNLEFT:
			return 135f;
		case JMF_DIRECTION.DOWN:
			return 180f;
		case JMF_DIRECTION.DOWNRIGHT:
			return 225f;
		case JMF_DIRECTION.RIGHT:
			return 270f;
		case JMF_DIRECTION.UPRIGHT:
			return 315f;
		default:
			return 0f;
		}
	}
}
