/*
 * An inventory scroll that, when used, switches the game into display mode and shows an
 * InfoScreen. The screen is built from the scroll's diary flag, texture index and size, which the
 * constructor stores. ViewableInformation writes those same three values out as a space-separated
 * string. After the first use, auto pickup and auto use are turned off and the item is marked
 * activated. UpdateExtras then sets ActivePickup once the activated scroll is in the inventory and
 * off the map.
 */
using Microsoft.Xna.Framework;

using PririRex.MapClasses;
using PririRex.DisplayClasses;
using PririRex.Particles;

/// <summary>
/// Info Scroll Item
/// </summary>
namespace PririRex.ItemClasses
{
    /// <summary>
    /// InfoScroll Item that opens a scroll for the player to view
    /// </summary>
    class InfoScroll : Item
    {

        /// <summary>
        /// Diary and TextureIndex are stored unchanged and passed to InfoScreen and
        /// ViewableInformation.
        /// </summary>
        bool Diary = false;
        int TextureIndex = 0;

        /// <summary>
        /// Size passed on to the info screen when the item is used
        /// </summary>
        Vector2 Size = Vector2.Zero;

        /// <summary>
        /// The Constructor
        /// </summary>
        /// <param name="map"></param>
        /// <param name="Loc"></param>
        /// <param name="diary"></param>
        /// <param name="TexIndex"></param>
        /// <param name="size"></param>
        public InfoScroll(Map map, Vector2 Loc, bool diary, int TexIndex, Vector2 size) : base(map, Loc)
        {
            Name = "InfoScroll";

            Diary = diary;
            Size = size;
            TextureIndex = TexIndex;
            
            AutoPickUp = true;
            ActivePickup = false;

            InventoryItem = true;
            MapItem = true;
            
            AutoUse = true;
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

            Description = "An old pamphlet, must be worth a look!";

            //hard coded paths
            Animation.Path = "items/infomap";
            Animation.Read();            
            TheCurrentAnimation = Animation;
            Trajectory = Vector2.Zero;
            State = ItemState.Air;

            Etheral = false;
            OnMap = true;
        }

        public override void UseItem()
        {
            Game1.GameMode = GameModes.Display;
            // The screen receives the same diary flag, texture index and size that
            // ViewableInformation reports.
            Game1.dManager.displayAnItem(new InfoScreen(InventoryLocation, true, Diary, TextureIndex, Size), CurrentDisplayEffect.InfoScreen);
            // Turning off AutoPickUp and AutoUse after the first use stops further automatic
            // pickup and use. ReUseable and InfinateUse stay set.
            AutoPickUp = false;
            AutoUse = false;
            Activated = true;
        }

        public string ViewableInformation()
        {
            // Example: diary true, index 2 and size 300 by 200 give "True 2 300 200".
            string strData = "";
            strData += Diary.ToString() + " ";
            strData += TextureIndex.ToString() + " ";
            strData += Size.X.ToString() + " ";
            strData += Size.Y.ToString();
            return strData;
        }

        /// <summary>
        /// Unlike Bone, this override does not call base.UpdateExtras.
        /// </summary>
        protected override void UpdateExtras(ParticleManager pMan)
        {
            if (Activated)
            {
                // ActivePickup is set only after use, and only while the scroll is in the
                // inventory and no longer on the map.
                if ((InInventory) && (!OnMap)) ActivePickup = true;
            }
        }

    }
}
