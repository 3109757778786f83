/*
 * Position-to-object entry that lets the grid keep its cell map in a serializable list. The
 * dictionary is rebuilt from this list at play start.
 */
using System;
using UnityEngine;

[Serializable]
public class HexagonPositionGameObjectPair
{
	[SerializeField]
	private HexagonPosition _hexagonPosition;

	[SerializeField]
	private GameObject _hexagonObject;

	public HexagonPosition HexagonPosition
	{
		get { return _hexagonPosition; }
		set { _hexagonPosition = value; }
	}

	public GameObject HexagonObject
	{
		get { return _hexagonObject; }
		set { _hexagonObject = value; }
	}
}
