/*
 * Holds a scene-wide high-end flag that is set in the Inspector and checked against device memory
 * in Awake.
 */
using UnityEngine;

public class HighAndLowEndMaterialSwapperBehaviour 
    : SingletonBehaviour<HighAndLowEndMaterialSwapperBehaviour>
{
    [SerializeField]
    private bool _highEnd;

    public bool HighEnd { get { return _highEnd; } }
  
    private int _memory;

    private void Awake()
    {
        _memory = SytavanPlatformUtils.GetDeviceMemoryInMB();
        // At 512 MB or less the flag is forced off. Above that the Inspector value stays, so this
        // code only ever lowers it.
        if(_memory <= 512)
        {
            _highEnd = false;
        }

    }
}
