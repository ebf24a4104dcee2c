/*
 * Moves a platform item and its map ledge by the same amount each step, so anything standing on
 * the ledge is carried along. An automatic platform shuttles back and forth along one map path,
 * turning round at either end. A user-controlled platform moves only while occupied, snapping to
 * the occupying player's X position at the path's height there. DoMovement drives both modes, and
 * CurrentNode is the path node index shared by the path following and the height lookup. In
 * automatic mode each step's movement is also written to Game1's platform adjust value for player
 * 1 or 2, whichever is aboard.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using PririRex.MapClasses;
using PririRex.Particles;

namespace PririRex.ItemClasses
{
    public class Platform : Item
    {
        public int Ledge { get { return LedgeNo; } }
        private int LedgeNo;
        private int PathNo;

        /// <summary>
        /// 0 means nobody is aboard. DoMovement treats 1 as player 1 and 2 as player 2; the
        /// user-controlled code treats any nonzero value other than 1 as player 2.
        /// </summary>
        public int Occupied = 0;

        private int CurrentNode = 0;
        /// <summary>
        /// In automatic mode this is true while heading back towards node 0; in user-controlled
        /// mode it records that the path runs from right to left.
        /// </summary>
        private bool ReverseRoute = false;

        private float Speed;

        private bool UserControlled;
        private Vector2 Movement = Vector2.Zero;

        public Platform(Map map, Vector2 Loc, int path, int ledge, float speed, bool user)
            : base(map, Loc)
        {
            Name = "Platform";
            AutoPickUp = false;
            ActivePickup = false;
            InventoryItem = false;
            MapItem = true;
            InstantUse = false;
            ReUseable = false;
            InfinateUse = false;
            Immovable = false;
            UnYeilding = true;
            Exists = true;
            Floating = true;

            StagedAnimation = false;
            Charges = 0;
            Breakable = true;
            BreakPoints = 300;

            Animation.Path = "items/cloud1";
            Animation.Read();
            TheCurrentAnimation = Animation;

            Trajectory = Vector2.Zero;
            State = ItemState.Air;
            Etheral = false;

            OnMap = true;

            // The location passed to the base constructor is overwritten with the path's first
            // node, so a caller can create a platform at Vector2.Zero.
            MapLocation.X = map.MapPaths[path].pathNodes[0].X;
            MapLocation.Y = map.MapPaths[path].pathNodes[0].Y;

            UserControlled = user;
            Speed = speed;

            PathNo = path;
            LedgeNo = ledge;
        }

        public void DoMovement()
        {
            // A user-controlled platform stays still while nobody is aboard.
            if (Occupied > 0 && UserControlled)
            {
                DoUserMovement();
            }

            if (UserControlled == false)
            {
                //Find next point
                Vector2 oldPoint = map.Ledges[PathNo].Nodes[CurrentNode];
                bool NodesAhead;
                if (CurrentNode < map.MapPaths[PathNo].totalNodes - 1)
                {
                    NodesAhead = true;
                }
                else
                    NodesAhead = false;

                // Reaching the last node turns the route back and reaching node 0 turns it forward
                // again, so the platform ping-pongs between the two ends of the path.
                if (NodesAhead == false)
                    ReverseRoute = true;

                if (CurrentNode == 0)
                    ReverseRoute = false;

                Vector2 Destination;
                if (ReverseRoute == true)
                    Destination = map.MapPaths[PathNo].pathNodes[CurrentNode - 1];
                else
                    Destination = map.MapPaths[PathNo].pathNodes[CurrentNode + 1];

                Vector2 relPoint = Destination - MapLocation;
                Vector2 Ratio;

                // Each axis's distance divided by the other's decides which axis gets full speed.
                // When relPoint.Y is 0, Ratio.X is infinite and Ratio.Y is 0, which gives pure
                // horizontal motion.
                Ratio.X = Math.Abs(relPoint.X) / Math.Abs(relPoint.Y);
                Ratio.Y = Math.Abs(relPoint.Y) / Math.Abs(relPoint.X);

                //Add in speed based no ratio
                if (Ratio.X >= Ratio.Y)
                {
                    Movement.X = Speed;
                    Movement.Y = Speed * Ratio.Y;
                }

                if (Ratio.Y > Ratio.X)
                {
                    Movement.Y = Speed;
                    Movement.X = Speed * Ratio.X;
                }

                // A node counts as reached once the platform is within Speed of it on both axes.
                // The index changes now, but this step still moves using the Movement computed
                // towards the old destination.
                if (Math.Abs(relPoint.X) < Speed && Math.Abs(relPoint.Y) < Speed)
                {
                    if (ReverseRoute == true)
                        CurrentNode--;
                    else
                        CurrentNode++;
                }

                // The magnitudes above are always positive, so the signs of relPoint are applied
                // here.
                if (relPoint.X < 0.0f)
                    Movement.X = -Movement.X;
                if (relPoint.Y < 0.0f)
                    Movement.Y = -Movement.Y;

                // Passes this step's movement to the player aboard through Game1 so that the
                // player moves with the platform.
                if (Occupied == 1)
                    Game1.Player1PlatformAdjust = Movement;
                else if (Occupied == 2)
                    Game1.Player2PlatformAdjust = Movement;

                UpdateMovement();
            }
        }

        protected virtual void DoUserMovement()
        {
            Vector2 StartNode = map.MapPaths[PathNo].pathNodes[0];
            Vector2 FinalNode = map.MapPaths[PathNo].pathNodes[map.MapPaths[PathNo].totalNodes - 1];

            // This only ever sets the flag to true, so for a right-to-left path CalculateHeight
            // keeps using its reversed node search.
            if (StartNode.X > FinalNode.X)
                ReverseRoute = true;

            float Height;
            if (Occupied == 1)
            {
                // Beyond either end of the path's horizontal span the platform stays where it is
                // instead of following the player off the path.
                if (Game1.Player1Location.X >= Math.Min(StartNode.X, FinalNode.X) && Game1.Player1Location.X <= Math.Max(StartNode.X, FinalNode.X))
                {
                    Height = CalculateHeight(Game1.Player1Location);

                    // Movement is the whole gap to the target, so the platform lands on the
                    // player's X and the path height in a single step.
                    Movement.X = Game1.Player1Location.X - MapLocation.X;
                    Movement.Y = Height - MapLocation.Y;
                }
                else
                    Movement = Vector2.Zero;
            }
            else
            {
                if (Game1.Player2Location.X >= Math.Min(StartNode.X, FinalNode.X) && Game1.Player2Location.X <= Math.Max(StartNode.X, FinalNode.X))
                {
                    Height = CalculateHeight(Game1.Player2Location);

                    Movement.X = Game1.Player2Location.X - MapLocation.X;
                    Movement.Y = Height - MapLocation.Y;
                }
                else
                    Movement = Vector2.Zero;
            }

            UpdateMovement();
        }

        private float CalculateHeight(Vector2 PlayerLocation)
        {
            // CurrentNode moves at most one node per call towards the segment under the player, so
            // a jump across several nodes takes several calls to catch up.
            if (ReverseRoute == false)
            {
                if(CurrentNode < map.MapPaths[PathNo].totalNodes - 1 && PlayerLocation.X > map.MapPaths[PathNo].pathNodes[CurrentNode + 1].X)
                {
                    CurrentNode++;
                }
                else if (CurrentNode > 0 && PlayerLocation.X <= map.MapPaths[PathNo].pathNodes[CurrentNode].X)
                {
                    CurrentNode--;
                }
            }
            else
            {
                if(CurrentNode < map.MapPaths[PathNo].totalNodes - 1 && PlayerLocation.X < map.MapPaths[PathNo].pathNodes[CurrentNode+1].X)
                {
                    CurrentNode++;
                }
                else if(CurrentNode > 0 && PlayerLocation.X >= map.MapPaths[PathNo].pathNodes[CurrentNode].X)
                {
                    CurrentNode--;
                }
            }

            float xRange, yRange, Ratio;
            xRange = map.MapPaths[PathNo].PathNodes[CurrentNode + 1].X - map.MapPaths[PathNo].PathNodes[CurrentNode].X;
            yRange = map.MapPaths[PathNo].PathNodes[CurrentNode + 1].Y - map.MapPaths[PathNo].PathNodes[CurrentNode].Y;

            // Linear interpolation along the segment. For nodes (100, 200) and (200, 150) and a
            // player at X 150, Ratio is -50 / 100 = -0.5 and the result is -0.5 * 50 + 200 = 175.
            Ratio = yRange / xRange;

            xRange = PlayerLocation.X - map.MapPaths[PathNo].PathNodes[CurrentNode].X;
            return Ratio * xRange + map.MapPaths[PathNo].PathNodes[CurrentNode].Y;
        }

        private void UpdateMovement()
        {
            //Update position with that
            MapLocation += Movement;

            //Update Ledge Nodes with the same movement as above
            for (int i = 0; i < map.Ledges[LedgeNo].totalNodes; i++)
            {
                // Ledge nodes at exactly (0, 0) are left unmoved.
                if (map.Ledges[LedgeNo].Nodes[i] != Vector2.Zero)
                    map.Ledges[LedgeNo].Nodes[i] += Movement;
            }
        }

        public void KillLedge()
        {
            // With no nodes the ledge offers nothing to stand on, and UpdateMovement's loop over
            // it does nothing.
            map.Ledges[LedgeNo].totalNodes = 0;
        }
    }
}
