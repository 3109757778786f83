/*
 * Converts hexagon grid column and row coordinates into world positions, for either pointy-top or
 * flat-top hexagons. Odd rows (pointy) or odd columns (flat) shift by half a cell. OffsetOdd picks
 * whether that shift is positive or negative. Each result is multiplied by CanvasScale and added
 * to the base offset the caller passes.
 */
using System;
using UnityEngine;

[Serializable]
public class HexagonCoordConverter
{
	[SerializeField]
	private bool _offsetOdd;

	[SerializeField]
	private float _hexagonSize = 165;

	[SerializeField]
	private bool _isPointUp = true;

	/// <summary>
	/// This field is not serialized, so it stays 1 until set. HexagonGridBehaviour sets it from its
	/// canvas scale factor before placing cells.
	/// </summary>
	private float _canvasScale = 1.0f;

	public HexagonCoordConverter()
	{ }

	public HexagonCoordConverter(float hexagonSize, bool offsetOddRow)
	{
		HexagonSize = hexagonSize;
		OffsetOdd = offsetOddRow;
	}

	#region Properties

	public float HexagonSize
	{
		get { return _hexagonSize; }
		set
		{
			_hexagonSize = value;
		}
	}

	public bool OffsetOdd
	{
		get { return _offsetOdd; }
		set
		{
			_offsetOdd = value;
		}
	}

	public float CanvasScale
	{
		get { return _canvasScale; }
		set
		{
			_canvasScale = value;
		}
	}

	public bool IsPointUp
	{
		get { return _isPointUp; }
		set { _isPointUp = value; }
	}

	#endregion Properties

	public Vector3 GetWorldCoords(HexagonPosition position, Vector3 unityPositionOffset)
	{
		return GetWorldCoords(position.Column, position.Row, unityPositionOffset);
	}

	public Vector3 GetWorldCoords(int column, int row, Vector3 unityPositionOffset)
	{
		Vector3 position = unityPositionOffset;

		if (IsPointUp)
		{
			position += GetPointUpWorldCoords(column, row);
		}
		else
		{
			position += GetFlatUpWorldCoords(column, row);
		}

		return position;

	}

	private Vector3 GetPointUpWorldCoords(int column, int row)
	{
		Vector3 position = Vector3.zero;

		// Even negative rows have to be handled differently, since they are shifted by one to the right, unlike their positive counterparts
		// Therefore, the modulus calculation sign needs to be flipped when the row is negative.

		int shiftDirection = (row < 0) ? (-1 * row) % 2 : row % 2;

		if (!OffsetOdd)
		{
			shiftDirection = -1 * shiftDirection;
		}

		// Example: size 165, column 2, row 1, OffsetOdd true and scale 1. Then x = 165 * 1.732 *
		// 2.5 ≈ 714.5 and y = 165 * 1.5 * 1 = 247.5.
		position.x = CanvasScale * (HexagonSize * Mathf.Sqrt(3) * (column + (.5f * shiftDirection)));
		position.y = CanvasScale * (HexagonSize * (3f / 2) * row );

		return position;
	}

	private Vector3 GetFlatUpWorldCoords(int column, int row)
	{
		Vector3 position = Vector3.zero;

		// Flat-top grids shift alternate columns vertically instead. Column -1 gives 1 here, just
		// as column 1 does.
		int shiftDirection = (column < 0) ? (-1 * column) % 2 : column % 2;

		if (!OffsetOdd)
		{
			shiftDirection = -1 * shiftDirection;
		}

		position.x = CanvasScale * ((HexagonSize * (3f / 2) * column));
		position.y = CanvasScale * (HexagonSize * Mathf.Sqrt(3) * (row + (.5f * shiftDirection)));

		return position;
	}
}
