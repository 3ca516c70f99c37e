using System;
using UnityEngine;

/// <summary>
/// The panel of one cell: its kind (PND), durability (hits it takes beyond the last one; -1 for a
/// panel that nothing damages), colour and the GameObject from the pool (named after the kind,
/// carrying a tk2dSprite; none for a kind with no skin).
/// </summary>
public class BoardPanel
{
	public enum TYPE
	{
		BACK,
		FRONT,
	}

	public Board Owner { get; private set; }
	public PanelDefinition PND { get; private set; }
	public GameObject GO { get; private set; }
	public int ColorIndex { get; private set; }
	public int Durability { get; set; }
	public PANELTYPE _myType;

	internal BoardPanel(Board owner, PanelDefinition pnd, int durability, int colorIndex)
	{
		Owner = owner;
		PND = pnd;
		Durability = durability;
		ColorIndex = colorIndex;
		_myType = TypeOf(pnd);

		if (!pnd.hasNoSkin)
		{
			GO = BMPool.GetItem(pnd.GetType().Name, owner.GM.transform);
			if (GO.GetComponent<tk2dSprite>() == null) GO.AddComponent<tk2dSprite>();
			Vector3 position = owner.Position;
			position.z = pnd.isFront ? -1f : 1f;
			GO.transform.position = position;
			SetSprite();
		}
		pnd.PanelCreated(this);
	}

	/// <summary>The panel's GameObject if it lies on that side of the piece, else null.</summary>
	public GameObject this[TYPE type]
	{
		get { return (type == TYPE.FRONT) == PND.isFront ? GO : null; }
	}

	public bool IsDestroyable()
	{
		return PND.IsDestroyable(this);
	}

	/// <summary>
	/// Takes one hit: a panel with durability left loses one (onComplete(false)); at 0 or below it is
	/// removed and the cell gets a basic panel (onComplete(true)).
	/// </summary>
	public void Destroy(bool isByMatch, bool isShowEffect, int colorIndex, Action<bool> onComplete)
	{
		if (Durability > 0)
		{
			Durability--;
			SetSprite();
			if (onComplete != null) onComplete(false);
			return;
		}

		Owner.ResetPanel(Owner.GM.GetPanelType<BasicPanel>(), -1, -1);
		PND.PanelDestroyed(this, isByMatch);
		if (onComplete != null) onComplete(true);
	}

	internal void SetSprite()
	{
		if (GO != null) GO.GetComponent<tk2dSprite>().spriteName = PND.GetImageName(this);
	}

	internal void Release()
	{
		if (GO != null) BMPool.Abandon(GO);
	}

	static PANELTYPE TypeOf(PanelDefinition pnd)
	{
		string name = pnd.GetType().Name;
		if (name.StartsWith("BurstCakePanel") && name.Length == "BurstCakePanel".Length + 1)
			name = "BIG_BURST_BLOCKER_" + name[name.Length - 1];
		PANELTYPE type;
		Enum.TryParse(name.Replace("Panel", "").ToUpperInvariant(), out type);
		return type;
	}
}
