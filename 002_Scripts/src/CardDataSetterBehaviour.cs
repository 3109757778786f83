/*
 * Fills one card's mesh texture, front and back from data a caller passes in. Two entry points
 * choose the back: SetNormalCard shows the text back and hides the weapon back, and SetWeaponCard
 * does the opposite. Both share SetFront for the name, icon and rarity color. Only one back is
 * active after either call, and for a normal card the rarity color tints both the front chevrons
 * and the back.
 */
using UnityEngine;
using StaticData;

public class CardDataSetterBehaviour : MonoBehaviour
{
    [SerializeField]
    private CardFrontDataSetterBehaviour _front;

    [SerializeField]
    private CardBackDataSetterBehaviour _normalBack;

    [SerializeField]
    private MeshMaterialMainTextureSetterBehaviour _mesh;

    [SerializeField]
    private CardWeaponBackDataSetterBehaviour _weaponBack;

    private string _name;

    private string _firstAppeance;

    private string _affiliations;

    private string _connections;

    private string _funFact;

    private Sprite _icon;

    private Color _color;

    private Texture _texture;

    #region public

    public void SetNormalCard(string name, string firstAppearnce, string affiliations, string connections, string funFacts, Sprite icon, Color rarity, Texture texture, bool availableInCombatTraining)
	{
        _mesh.SetTexture(texture);

        _normalBack.gameObject.SetActive(true);
        _weaponBack.gameObject.SetActive(false);
        SetFront(name, icon, rarity);

        _normalBack.SetAppearanceText(firstAppearnce);
        _normalBack.SetAffiliationsText(affiliations);
        _normalBack.SetConnectionsText(connections);
        _normalBack.SetFunFactText(funFacts);
        _normalBack.SetNameText(name);
        // Runs after all five text setters, so the scalers fit the final strings.
        _normalBack.SetScalers();
		_normalBack.SetIcon(icon);
		_normalBack.SetRarityColor(rarity);
        _normalBack.SetAvailableInCombatTrainingShowing(availableInCombatTraining);
    }

    public void SetWeaponCard(CombatTrainingCardDefinition cardDef, string name, Sprite icon, Color rarity, Texture texture)
    {
        _mesh.SetTexture(texture);

        _weaponBack.gameObject.SetActive(true);
        _normalBack.gameObject.SetActive(false);
        SetFront(name, icon, rarity);

        _weaponBack.SetName(name);

        // The weapon back has layouts for exactly one or two gestures. With any other count, such
        // as zero or three, only an error is logged and no gesture slot is set.
        var gestures = StaticDataProvider.Instance.GetGestureDefinitionsForCombatTrainingCardID(cardDef.Id);
        if(gestures.Count == 1)
        {
            _weaponBack.SetSingleGesture(gestures[0]);
        }
        else if(gestures.Count == 2)
        {
            _weaponBack.SetDoubleGestureSpot1(gestures[0]);
            _weaponBack.SetDoubleGestureSpot2(gestures[1]);
        }
        else
        {
            Debug.LogError("Incorrect number of combat training gesture definitions associated with combat training card ID: " + cardDef.Id);
        }

    }
    #endregion

    /// <summary>
    /// Writes the three values the front shows for both kinds of card.
    /// </summary>
    void SetFront(string name, Sprite icon, Color rarity)
    {
        _front.SetName(name);
        _front.SetIcon(icon);
        _front.SetChevronsColor(rarity);
    }
}
