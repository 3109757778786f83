using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs in edit mode, but deserializing, generating and positioning happen only during play.
/// </summary>
[ExecuteInEditMode]
public class HexagonGridBehaviour : MonoBehaviour
{
	[SerializeField]
	private GameObject _emptyHexagonPrefab;

	[SerializeField]
	private int _emptyHexagonRadius;

	[SerializeField]
	private Canvas _canvas;

	[SerializeField]
	private HexagonCoordConverter _coordConverter;

	[SerializeField]
	private List<HexagonPositionGameObjectPair> _serializedHexagons;

	private Transform _emptyHexagonParent;

	/// <summary>
	/// Filled from the serialized list in Awake, then widened with empty cells in Start.
	/// </summary>
	private Dictionary<HexagonPosition, GameObject> _hexagons = new Dictionary<HexagonPosition, GameObject>();

	public List<HexagonPositionGameObjectPair> SerializedHexagons
	{
		get { return _serializedHexagons; }
	}

	public Dictionary<HexagonPosition, GameObject> Hexagons
	{
		get { return _hexagons; }
	}

	public HexagonCoordConverter CoordConverter
	{
		get { return _coordConverter; }
		set { _coordConverter = value; }
	}

	private void Awake()
	{
		if(Application.isPlaying)
			DeserializeHexagons();
	}

	void Start()
	{
		if(Application.isPlaying)
		{
			GenerateEmptyHexagons();
			UpdateHexagonPositions();
		}
	}

	private void DeserializeHexagons()
	{
		if(_serializedHexagons != null)
		{
			for(int i = 0; i < _serializedHexagons.Count; i++)
			{
				HexagonPositionGameObjectPair serializedPair = _serializedHexagons[i];
				
				GameObject initialValue;
				if(!_hexagons.TryGetValue(serializedPair.HexagonPosition, out initialValue))
				{
					// The first entry for a position wins; later duplicates are logged and hidden.
					_hexagons[serializedPair.HexagonPosition] = serializedPair.HexagonObject;
				}
				else if(Application.isPlaying)		//don't throw this error during edit mode
				{
					Debug.LogError("Deserialized multiple hexagons with the same HexagonPosition: " + (serializedPair.HexagonObject != null ? serializedPair.HexagonObject.name : "NULL") + " " + (initialValue != null ? initialValue.name : "NULL"));
					
					if(serializedPair.HexagonObject != null)
						serializedPair.HexagonObject.SetActive(false);
				}
			}
		}
	}

	private void GenerateEmptyHexagons()
	{
		//generate empty hexagons based on the tiles that were hard-set in this level
		Dictionary<HexagonPosition, GameObject> emptyHexagons = new Dictionary<HexagonPosition, GameObject>();

		foreach (HexagonPosition hexagonPosition in _hexagons.Keys)
		{
			// Radius 2 covers offsets -2 to 2 on both axes. Radius 0 adds nothing.
			for (int x = -_emptyHexagonRadius; x <= _emptyHexagonRadius; x++)
			{
				for (int y = -_emptyHexagonRadius; y <= _emptyHexagonRadius; y++)
				{
					HexagonPosition newHexPos = new HexagonPosition(hexagonPosition.Column + x, hexagonPosition.Row + y);

					// New cells go into a separate dictionary because _hexagons is being
					// enumerated and cannot change until the loop ends.
					if (!_hexagons.ContainsKey(newHexPos) && !emptyHexagons.ContainsKey(newHexPos))
					{
						emptyHexagons[newHexPos] = CreateEmptyHexagon(newHexPos);
					}
				}
			}
		}

		//now add these empty hexagons to the final dictionary
		foreach (KeyValuePair<HexagonPosition, GameObject> emptyHex in emptyHexagons)
		{
			_hexagons[emptyHex.Key] = emptyHex.Value;
		}
	}

	private GameObject CreateEmptyHexagon(HexagonPosition hexagonPosition)
	{
		// The parent is created lazily, on the first empty cell.
		if (_emptyHexagonParent == null)
		{
			GameObject emptyHexagonsParent = new GameObject("Empty Hexagons");
			_emptyHexagonParent = emptyHexagonsParent.transform;
			_emptyHexagonParent.SetParent(transform, false);
		}

		// Empty cells are not placed here; UpdateHexagonPositions positions them afterwards.
		GameObject newEmptyHexagon = (GameObject) Instantiate(_emptyHexagonPrefab);
		newEmptyHexagon.name = "Empty Hexagon " + hexagonPosition;
		newEmptyHexagon.transform.SetParent(_emptyHexagonParent, false);
		return newEmptyHexagon;
	}

	public void UpdateHexagonPositions()
	{
		//We do not want to use localPosition here because that would not take rotated parent
		//objects into account, and the world coordinate calculation assumes no rotations.

		//Please make sure the hexagon parent will not be rotated.
		Vector3 basePosition = gameObject.transform.position;

		if (_canvas != null)
		{
			// UI canvases scale world size with the scale factor, so spacing follows it.
			_coordConverter.CanvasScale = _canvas.scaleFactor;
		}
		
		foreach (KeyValuePair<HexagonPosition, GameObject> hexPair in _hexagons)
		{
			// Throws if a serialized pair had no object, since its null value stays in the
			// dictionary.
			hexPair.Value.transform.position = _coordConverter.GetWorldCoords(hexPair.Key, basePosition);
		}
	}
}
