/*
 * Sets up a key item that has to be picked up on purpose and then stays in the inventory instead
 * of being used on contact. It overrides nothing from Item, so its use and update come entirely
 * from the base class; only its properties, description and the items/key animation are set here.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using PririRex.MapClasses;
using PririRex.CharClasses;


namespace PririRex.ItemClasses
{
    class Key : Item
    {

        public Key(Map map, Vector2 Loc)
            : base(map, Loc)
        {
            Name = "Key";

            #region Properties

            AutoPickUp = false;
            ActivePickup = true;
            InventoryItem = true;

            MapItem = true;

            InstantUse = false;
            ReUseable = false;
            InfinateUse = false;

            Immovable = false;
            UnYeilding = false;

            Exists = true;
            Floating = false;

            StagedAnimation = false;

            Charges = 0;

            Breakable = true;
            BreakPoints = 100;

            #endregion

            #region Informative Items

            Description = "It's a key, it must open something";

            #endregion

            #region Animation

            Animation.Path = "items/key";
            Animation.Read();

            #endregion

            #region Reset - Put at End

            TheCurrentAnimation = Animation;
            Trajectory = Vector2.Zero;
            State = ItemState.Air;

            Etheral = false;
            OnMap = true;

            #endregion

        }
    }
}
