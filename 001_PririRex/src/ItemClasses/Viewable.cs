/*
 * Holds the settings for one full-screen picture: a diary flag, a texture index and a size.
 * UseItem switches Game1 into Display mode and gives the shared display manager an InfoScreen
 * built from those settings with the Inventory effect, so leaving the view sets the mode back to
 * Inventory. ViewableInformation turns the same three settings into one space-separated string.
 */
using Microsoft.Xna.Framework;

using PririRex.MapClasses;
using PririRex.Particles;
using PririRex.DisplayClasses;

namespace PririRex.ItemClasses
{
    /// <summary>
    /// A map item that, when used from the inventory, opens a full-screen InfoScreen view of one
    /// texture.
    /// </summary>
    class Viewable : Item
    {
        bool Diary = false;
        int TextureIndex = 0;
        Vector2 Size = Vector2.Zero;

        public Viewable(Map map, Vector2 Loc, bool diary, int TexIndex, Vector2 size)
            : base(map, Loc)
        {
            Name = "Viewable";
            Diary = diary;
            Size = size;
            TextureIndex = TexIndex;

            AutoPickUp = false;
            ActivePickup = true;
            InventoryItem = true;
            MapItem = true;
            InstantUse = false;
            ReUseable = true;
            InfinateUse = true;
            Immovable = false;
            UnYeilding = false;
            Exists = true;
            Floating = false;
            StagedAnimation = false;
            Charges = 0;
            Breakable = true;
            BreakPoints = 100;

            Description = "It's a viewable thing! ";

            Animation.Path = @"items/map";
            Animation.Read();
            TheCurrentAnimation = Animation;

            Trajectory = Vector2.Zero;
            State = ItemState.Air;
            Etheral = false;
            OnMap = true;
        }

        public override void UseItem()
        {
            // The mode is switched before the display manager is filled. Both happen in this same
            // call, before any later Update or Draw runs.
            Game1.GameMode = GameModes.Display;
            Game1.dManager.displayAnItem(new InfoScreen(InventoryLocation, true, Diary, TextureIndex, Size), CurrentDisplayEffect.Inventory);
        }


        /// <summary>
        /// Diary, index, width and height are joined with single spaces. For example, true, 3 and
        /// 512x256 give "True 3 512 256". Float formatting follows the current culture.
        /// </summary>
        public string ViewableInformation()
        {
            string Info = "";

            Info += Diary.ToString() + " ";
            Info += TextureIndex.ToString() + " ";
            Info += Size.X.ToString() + " ";
            Info += Size.Y.ToString();

            return Info;
        }

    }
}
