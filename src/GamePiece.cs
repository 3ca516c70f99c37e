using System;
using UnityEngine;

/// <summary>
/// One piece on the board: its kind (PD), colour and the GameObject from the pool (named after the
/// kind, carrying a tk2dSprite showing GetImageName()). A destroyed piece keeps its place until its
/// destroy delay has passed, so the cell stays busy meanwhile.
/// </summary>
public class GamePiece
{
	public Board Owner { get; internal set; }
	public PieceDefinition PD { get; private set; }
	public GameObject GO { get; private set; }
	public int ColorIndex { get; private set; }
	public PIECETYPE _myType;

	/// <summary>Set once the piece is hit: it no longer matches, falls or swaps.</summary>
	internal bool IsDestroying { get; set; }

	/// <summary>Set while a tween moves it (falling, swapping).</summary>
	internal int Moving { get; set; }

	public Vector3 Position { get { return GO.transform.position; } }

	internal GamePiece(Board owner, PieceDefinition pd, int colorIndex)
	{
		Owner = owner;
		PD = pd;
		ColorIndex = colorIndex;
		Enum.TryParse(pd.GetType().Name.Replace("Piece", "").ToUpperInvariant(), out _myType);

		GO = BMPool.GetItem(pd.GetType().Name, owner.GM.transform);
		tk2dSprite sprite = GO.GetComponent<tk2dSprite>() ?? GO.AddComponent<tk2dSprite>();
		sprite.spriteName = GetImageName();
		GO.transform.position = owner.Position;
		GO.transform.localScale = Vector3.one;
		pd.PieceCreated(this);
	}

	public bool IsDestroyable()
	{
		return PD.isDestroyable && !IsDestroying;
	}

	public bool IsMatchable()
	{
		return PD.isMatchable && !IsDestroying;
	}

	public string GetImageName()
	{
		return PD.GetImageName(ColorIndex);
	}

	public string GetImageName(int colorIndex)
	{
		return PD.GetImageName(colorIndex);
	}

	/// <summary>Hands the GameObject back to the pool.</summary>
	internal void Release()
	{
		if (GO != null) BMPool.Abandon(GO);
	}
}
