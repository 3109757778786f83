/*
 * Assigns one Sprite to every listed SpriteRenderer.
 */
using UnityEngine;

public class SpriteRendererSpriteSetterBehaviour : MonoBehaviour
{
   [SerializeField]
   private SpriteRenderer[] _renderers;  

   public void SetSprite(Sprite sprite)
   {
      foreach(var renderer in _renderers)
      {
         renderer.sprite = sprite;
      }
   }
}
