/*
 * Limits UI raycasts on an Image to the sprite pixels whose alpha is above zero, so clicks on
 * transparent areas pass through. It caches the sprite's texture rect, the RectTransform rect and
 * one UI-to-texture scale. IsRaycastLocationValid maps a screen point into texture pixels, rejects
 * points outside the scaled sprite and samples that pixel's alpha. The cache is rebuilt only when
 * the Image's sprite reference changes, not when the rect alone is resized.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class AlphaRaycastFilterBehaviour : MonoBehaviour, ICanvasRaycastFilter
{
    RectTransform _rectTransform;
    Image _image;
    Rect _uiRect;
    Rect _textureRect;

    bool _filterIsValid = false;
    float _textureRectHalfWidth;
    float _textureRectHalfHeight;
    float _uiCoordToTextureCoordConversion = 1;

    Sprite _initializedSprite;

    void Start ()
    {
        _rectTransform = transform as RectTransform;
        _image = GetComponent<Image> ();

        InitializeSampleParameters ();
    }

    private void InitializeSampleParameters ()
    {
        if(_image != null && _image.sprite != null && _image.sprite.texture != null)
        {
            _textureRect = _image.sprite.textureRect;
            _uiRect = _rectTransform.rect;

            _textureRectHalfWidth = _textureRect.width * 0.5f;
            _textureRectHalfHeight = _textureRect.height * 0.5f;

            // One scale serves both axes: the width ratio when the UI rect's aspect is below the
            // texture's, otherwise the height ratio. Example: a 100x200 UI rect and a 64x64
            // texture give 0.5 < 1, so the scale is 64/100 = 0.64.
            bool uiRectIsWider = (_uiRect.width / _uiRect.height) < (_textureRect.width / _textureRect.height);

            if(uiRectIsWider)
            {
                _uiCoordToTextureCoordConversion = _textureRect.width / _uiRect.width;
            }
            else
            {
                _uiCoordToTextureCoordConversion = _textureRect.height / _uiRect.height;
            }

            _initializedSprite = _image.sprite;
            _filterIsValid = true;
        }
    }

    public bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera)
    {
        // Raycasts pass by default, so an Image without a sprite texture stays clickable
        // everywhere.
        bool result = true;

        if(_image.sprite != _initializedSprite)
        {
            InitializeSampleParameters();
        }

        if(_filterIsValid)
        {
            Vector2 localPoint;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(_rectTransform, screenPoint, eventCamera, out localPoint);

            // Subtracting rect.min makes the point run from 0 to 1 across the rect; subtracting
            // 0.5 below centres it on the sprite.
            Vector2 normalizedUIPoint = localPoint - _uiRect.min;

            normalizedUIPoint.x /= _uiRect.width;
            normalizedUIPoint.y /= _uiRect.height;

            Vector2 focusedUIPoint = normalizedUIPoint;
            focusedUIPoint.x -= 0.5f;
            focusedUIPoint.y -= 0.5f;

            bool outsideHorizontal = Math.Abs(focusedUIPoint.x * _uiRect.width * _uiCoordToTextureCoordConversion) > _textureRectHalfWidth;
            bool outsideVertical = Math.Abs(focusedUIPoint.y * _uiRect.height * _uiCoordToTextureCoordConversion) > _textureRectHalfHeight;

            if (outsideHorizontal || outsideVertical)
            {
                result = false;
            }
            else
            {
                // With the scale above, a point at 0.6 of the height gives 0.1 * 200 * 0.64 =
                // 12.8, so pixelY is (int)(32 + 12.8) = 44.
                int pixelX = (int) (_textureRectHalfWidth + focusedUIPoint.x * _uiRect.width * _uiCoordToTextureCoordConversion);
                int pixelY = (int) (_textureRectHalfHeight + focusedUIPoint.y * _uiRect.height * _uiCoordToTextureCoordConversion);

                int textureSpaceX = (int) (_textureRect.x + pixelX);
                int textureSpaceY = (int) (_textureRect.y + pixelY);

                // GetPixel needs a texture that is readable from script; any alpha above zero
                // counts as a hit.
                result = _image.sprite.texture.GetPixel (textureSpaceX, textureSpaceY).a > 0;
            }
        }

        return result;
    }
}
