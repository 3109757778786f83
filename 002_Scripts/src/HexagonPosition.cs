/*
 * Column and row pair used as the hex cell dictionary key. Struct equality compares both fields,
 * so equal coordinates find the same entry.
 */
using System;
using UnityEngine;

[Serializable]
public struct HexagonPosition
{
	[SerializeField]
	private int _column;

	[SerializeField]
	private int _row;

	public HexagonPosition(int column, int row)
	{
		_column = column;
		_row = row;
	}

	public int Column
	{
		get { return _column; }
	}

	public int Row
	{
		get { return _row; }
	}

	public override string ToString()
	{
		return string.Format("<{0}, {1}>", Column, Row);
	}
}
