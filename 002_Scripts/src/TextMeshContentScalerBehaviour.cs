/*
 * Wraps, shrinks and grows a TextMesh so its rendered text fits a target box. FitContent first
 * wraps the text if it is too wide, then steps the character size until the height is within
 * tolerance of the maximum, clamps the size to its limits and records the final bounds. The
 * unwrapped text, the checked size and the recorded bounds are shared between these steps. Every
 * measurement is made by assigning text or size and reading the mesh renderer's bounds.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(TextMesh))]
public class TextMeshContentScalerBehaviour : MonoBehaviour
{
    public event EventHandler<EventArgs> ContentFittingBegan;
    public event EventHandler<EventArgs> ContentFittingFinished;

    private TextMesh _textMesh;
    private MeshRenderer _renderer;

    private string _unwrappedText;
    private float _checkedCharacterSize;
    private float _checkWidth;
    private float _checkHeigth;

    [SerializeField] private float _maxWidth = 40;
    [SerializeField] private float _maxHeight = 40;
    [SerializeField] private float _maxCharacterSize = 1.25f;
    [SerializeField] private float _minCharacterSize = 0.1f;

    /// <summary>
    /// With a maximum height of 40 and a tolerance of 0.5, shrinking happens above 40.5 and growing
    /// below 39.5; heights in between are left alone.
    /// </summary>
    [Header("Threshold Settings")][SerializeField] private float _widthTolerance = 0.5f;
    [SerializeField] private float _heightTolerance = 0.5f;
    [SerializeField] private float _characterSizeItteration = 0.01f;


    [ContextMenu("FixText")]
    public void FitContent()
    {
        ContentFittingBegan.Raise();
        _textMesh = GetComponent<TextMesh>();
        _renderer = GetComponent<MeshRenderer>();
        _unwrappedText = _textMesh.text;

        CheckWidth();
        CheckHeight();
        CheckCharacterSize();
        GetBounds();

        ContentFittingFinished.Raise();
    }

    void CheckHeight()
    {
        _checkedCharacterSize = _textMesh.characterSize;

        if (_renderer.bounds.size.y > _maxHeight + _heightTolerance)
        {
            DecreaseCharacterSize();
        }

        if (_renderer.bounds.size.y < _maxHeight - _heightTolerance)
        {
            IncreaseCharacterSize();
        }
    }

    void DecreaseCharacterSize()
    {
        while (_renderer.bounds.size.y > _maxHeight + _heightTolerance)
        {
            // Stops a step early rather than go below the minimum, so with a minimum of 0.1 and a
            // step of 0.01 the size never drops under 0.1 here.
            if (_textMesh.characterSize - _characterSizeItteration < _minCharacterSize)
            {
                break;
            }

            _textMesh.characterSize -= _characterSizeItteration;
        }
    }

    void CheckCharacterSize()
    {
        if (_textMesh.characterSize > _maxCharacterSize)
        {
            _textMesh.characterSize = _maxCharacterSize;
        }

        if (_textMesh.characterSize < _minCharacterSize)
        {
            _textMesh.characterSize = _minCharacterSize;
        }
    }

    void IncreaseCharacterSize()
    {
        while (_renderer.bounds.size.y < _maxHeight - _heightTolerance)
        {
            if (_textMesh.characterSize + _characterSizeItteration > _maxCharacterSize)
            {
                break;
            }

            _textMesh.characterSize += _characterSizeItteration;
        }
    }

    void CheckWidth()
    {
        if (_renderer.bounds.size.x > _maxWidth + _widthTolerance)
        {
            AddNewLine();
        }
    }

    void AddNewLine()
    {
        string previousText = string.Empty;
        // Wraps from the text saved at the start, not the current one, so line breaks inserted
        // earlier are discarded.
        string[] words = _unwrappedText.Split(' ');

        _textMesh.text = string.Empty;

        for (int i = 0; i < words.Length; i++)
        {
            string part = BreakWordsApart(words[i]);

            _textMesh.text += part + " ";

            // When appending the word overflows _maxWidth, which here has no tolerance, the line
            // is closed before the word and the word starts the next line.
            if (_renderer.bounds.size.x > _maxWidth)
            {
                _textMesh.text = previousText.TrimEnd() + Environment.NewLine + part + " ";
            }

            previousText = _textMesh.text;
        }

        CheckContent();
    }

    void GetBounds()
    {
        if (_checkWidth != _renderer.bounds.size.x)
        {
            _checkWidth = _renderer.bounds.size.x;
        }

        if (_checkHeigth != _renderer.bounds.size.y)
        {
            _checkHeigth = _renderer.bounds.size.y;
        }
    }

    /// <summary>
    /// Returns the word unchanged if it fits alone; otherwise it splits the word into lines made of
    /// the longest prefixes that fit. For a seven-letter word where four letters fit, the inner
    /// loop overflows at five, steps back to four and emits those four plus a newline; the last
    /// three then fit, the loop runs past their length and they are appended. If even two letters
    /// overflow, each line gets one letter. The text being built is saved first and restored at the
    /// end.
    /// </summary>
    string BreakWordsApart(string part)
    {
        string store = _textMesh.text;

        _textMesh.text = part;

        if (_renderer.bounds.size.x > _maxWidth)
        {
            string internalWord = part;
            part = string.Empty;

            while (true)
            {
                int i = 2;

                for (; i <= internalWord.Length; i++)
                {
                    _textMesh.text = internalWord.Substring(0, i);

                    if (_renderer.bounds.size.x > _maxWidth)
                    {
                        i--;
                        break;
                    }
                }

                if (i >= internalWord.Length)
                {
                    part += internalWord;
                    break;
                }

                part += internalWord.Substring(0, i) + Environment.NewLine;
                internalWord = internalWord.Substring(i);
            }

            part = part.TrimEnd();
        }

        _textMesh.text = store;

        return part;
    }

    void CheckContent()
    {
        // Until FitContent has recorded anything, the stored size and bounds are still zero, so
        // any rendered text differs and a pass runs. A pass restores the unwrapped text and reruns
        // height, width and clamping, which can re-enter here through AddNewLine.
        if (_textMesh.characterSize != _checkedCharacterSize
            || _renderer.bounds.size.x != _checkWidth
            || _renderer.bounds.size.y != _checkHeigth)
        {
            GetBounds();
            _textMesh.text = _unwrappedText;
            CheckHeight();
            CheckWidth();
            CheckCharacterSize();
        }
    }

    //ContextMenus for getting setups
    [ContextMenu("Height")]
    void GetHeight()
    {
        _textMesh = GetComponent<TextMesh>();
        _renderer = GetComponent<MeshRenderer>();
        _maxHeight = _renderer.bounds.size.y;
        Debug.Log("TextMeshContentScalerBehaviour: HEIGHT " + _renderer.bounds.size.y);
    }

    [ContextMenu("Width")]
    void GetWidth()
    {
        _textMesh = GetComponent<TextMesh>();
        _renderer = GetComponent<MeshRenderer>();
        _maxWidth = _renderer.bounds.size.x;
        Debug.Log("TextMeshContentScalerBehaviour: WIDTH " + _renderer.bounds.size.x);
    }

    [ContextMenu("Character Size")]
    void GetCharacterSize()
    {
        _textMesh = GetComponent<TextMesh>();
        _renderer = GetComponent<MeshRenderer>();
        _maxCharacterSize = _textMesh.characterSize;
        Debug.Log("TextMeshContentScalerBehaviour: CharacterSize: " + _textMesh.characterSize);
    }

    [ContextMenu("Set All")]
    void SetAllPropertys()
    {
        GetCharacterSize();
        GetHeight();
        GetWidth();
    }
}
