/*
 * Shared declarations: a layer-update callback that receives a 2D collider, and enums naming
 * character and button kinds.
 */
using UnityEngine;

namespace Zalmera
{
    public interface IUpdateLayer
    {
        void OnUpdateLayers(Collider2D col);
    }

    /// <summary>
    /// Values count from zero in declaration order, so inserting a member shifts every later value.
    /// </summary>
    public enum CharacterType
    {
        Burglar1,
        Burglar2,
        Cop,
        CopWoman,
        Detective,
        Officer,
        Woman,
        Girl,
        Boy,
        GirlTeen,
        BoyTeen,
        Doctor,
        Salesman,
        Teacher,
    }

    public enum ButtonType
    {
        House,
        Family,
        GiftBox,
        BackTopMenu,
    }
}
