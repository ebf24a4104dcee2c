/*
 * Makes a movable platform that carries one map ledge with it. On each update it works out how far
 * it moved since the last update and shifts that ledge's nodes by the same amount, so the ledge
 * keeps its place relative to the item.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using PririRex.Particles;
using PririRex.MapClasses;
using PririRex.CharClasses;

namespace PririRex.ItemClasses
{
	class Trolley : Item
	{
        int LedgeNo;
        Vector2 Movement = Vector2.Zero;

        Vector2 PreviousLocation;

        public int Ledge { get { return LedgeNo; } }

        public Trolley(Map map, Vector2 Loc, int ledge)
            : base(map, Loc)
        {
            Name = "Trolley";

            #region Properties

            AutoPickUp = false;
            ActivePickup = false;
            InventoryItem = false;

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

            // Index into map.Ledges, used on every update, so it has to name an existing ledge.
            LedgeNo = ledge;
            MoveFactor = 3;

            Breakable = false;

            #endregion

            // Starting from the spawn location means the first displacement counts only movement
            // since construction.
            PreviousLocation = MapLocation;

            #region Informative Items

            Description = "Moveable ground based platform.";

            #endregion

            #region Animation

            Animation.Path = "items/crate";
            Animation.Read();

            #endregion

            #region Custom Pickup Area

            PickupModifier = new Vector2(64, 64);

            #endregion


            #region Reset - Put at End

            TheCurrentAnimation = Animation;
            Trajectory = Vector2.Zero;
            State = ItemState.Air;

            Etheral = false;
            OnMap = true;

            #endregion
        }

        protected override void UpdateExtras(ParticleManager pMan)
        {

            base.UpdateExtras(pMan);

            // base.UpdateExtras runs first so this update's move is included; going from (100,
            // 200) to (103, 200) gives a Movement of (3, 0).
            Movement = MapLocation - PreviousLocation;

            for (int i = 0; i < map.Ledges[LedgeNo].totalNodes; i++)
            {
                // Nodes left at Vector2.Zero are treated as unset and stay put; every other node
                // shifts by Movement.
                if (map.Ledges[LedgeNo].Nodes[i] != Vector2.Zero)
                    map.Ledges[LedgeNo].Nodes[i] += Movement;
            }

            PreviousLocation = MapLocation;
        }

	}
}
