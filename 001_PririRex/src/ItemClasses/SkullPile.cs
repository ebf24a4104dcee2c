/*
 * Defines a breakable pile that goes into the inventory on an active pickup rather than
 * automatically. Using it adds 100 HP to one character and then destroys the pile.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using PririRex.MapClasses;

namespace PririRex.ItemClasses
{
    public class SkullPile : Item
    {
        public SkullPile(Map map, Vector2 Loc)
            : base(map, Loc)
        {
            Name = "SkullPile";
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
            Description = "A pile of skulls, buzzing with energy";

            // Each animation's Path must be set before its Read call. The active animation is made
            // current before it is read.
            Animation.Path = "items/skullpile1";
            ActiveAnimation = new ItemAnimation();
            BreakAnimation = new ItemAnimation();
            ActiveAnimation.Path = "items/skullpile2";
            BreakAnimation.Path = "items/skullpile3";
            Animation.Read();
            TheCurrentAnimation = ActiveAnimation;
            ActiveAnimation.Read();
            BreakAnimation.Read();

            Trajectory = Vector2.Zero; //Start where it was placed
            State = ItemState.Air; //Start in the air
            Etheral = false;

            OnMap = true;
        }

        public override void UseItem()
        {
            // CloseEnough is used as a one-based index into Game1.character, so it must be at
            // least 1 when this runs.
            Game1.character[CloseEnough - 1].HP += 100; //Heal a player 100
            // The pile is single-use, so it is removed right after healing.
            KillMe(); //Destroy this object

        }
    }
}
