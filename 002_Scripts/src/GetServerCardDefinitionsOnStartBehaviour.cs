/*
 * Requests the server card definitions once, in Start, through the inventory web singleton. The
 * singleton is looked up lazily and cached after the first non-null lookup.
 */
using UnityEngine;

public class GetServerCardDefinitionsOnStartBehaviour : MonoBehaviour
{
    private WebServices.InventoryWebInterfaceSingletonBehaviour _web;
    private WebServices.InventoryWebInterfaceSingletonBehaviour Web
    {
        get
        {
            if (_web == null)
            {
                _web = WebServices.InventoryWebInterfaceSingletonBehaviour.Instance;
            }

            return _web;
        }
    }

    private void Start()
    {
        Web.GetCardDefinitionsAsync();
    } 
}
