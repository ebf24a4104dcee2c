/*
 * Keeps every live item in fixed-size slot arrays: map items, two player inventories, an item
 * cache, dropped items held between map visits, and platforms. Adders take the first empty slot
 * and write its index back into the item. A full array silently drops the new entry, except
 * DroppedCache, which overwrites in a ring. Each frame the Update methods run live entries and
 * free dead ones, and the Draw methods render them. Monster drops and gas come from pools built by
 * PopulateMonsterDropsCache. Those pools must be filled first, because the generators reuse pooled
 * objects and skip empty pool slots.
 */
using PririRex.MapClasses;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using PririRex.Particles;

namespace PririRex.ItemClasses
{
    public class ItemManager
    {
        private SpriteBatch sprite;

        /// <summary>
        /// An item's MyItemRef equals its slot here while it is on the map.
        /// </summary>
        public Item[] Items = new Item[128];
        /// <summary>
        /// Player one's inventory; Inventory2 is player two's. The two share the same UI slot
        /// positions.
        /// </summary>
        public Item[] Inventory = new Item[8];
        public Item[] ItemCache = new Item[32];
        /// <summary>
        /// Holds items still lying on a map after the players leave it, so placeDroppedItems can
        /// restore them on a return visit.
        /// </summary>
        public Item[] DroppedCache = new Item[32];
        /// <summary>
        /// Pool of 128 Bone items reused by GenerateStandardDrop; GuffGas is the 16-entry gas pool
        /// for GenerateGasDrop.
        /// </summary>
        public Item[] StandardMonsterDrops = new Item[128];
        public Gas[] GuffGas = new Gas[16];

        /// <summary>
        /// Ring position for overwrites once DroppedCache has no empty slot; only ClearDroppedCache
        /// sets it back to 0.
        /// </summary>
        private int DroppedCount = 0;
        /// <summary>
        /// Next pool slot for GenerateGasDrop; StandardDropsCount does the same for the bone pool.
        /// </summary>
        private int GasCount = 0;
        public Platform[] Platforms = new Platform[8];
        public Item[] Inventory2 = new Item[8];
        /// <summary>
        /// Set true by AddCacheItem and AddRandomCacheItems, even when nothing fits, and false only
        /// by ClearItemCache.
        /// </summary>
        public bool ItemCatchInUse = false;
        private int StandardDropsCount = 0;
        public ItemManager(SpriteBatch sprite)
        {
            this.sprite = sprite;
        }

        /// <summary>
        /// If all 128 slots are taken the item is not placed, and its OnMap and MyItemRef stay
        /// unchanged.
        /// </summary>
        public void AddItem(Item newItem)
        {
            for(int i = 0; i < Items.Length; i++)
            {
                if (Items[i] == null)
                {
                    Items[i] = newItem;
                    Items[i].OnMap = true;
                    newItem.MyItemRef = i;
                    return;
                }
            }
        }

        public void AddInventoryItem(Item newItem)
        {
            for (int i = 0; i < Inventory.Length; i++)
            {
                if (Inventory[i] == null)
                {
                    Inventory[i] = newItem;
                    newItem.MyInventoryRef = i;
                    newItem.InInventory = true;
                    newItem.OnMap = false;
                    newItem.CloseEnough = 1;
                    newItem.Owner = 1;
                    // The inventory slot index also picks the on-screen position in the inventory
                    // UI.
                    newItem.InventoryLocation = Game1.inventoryUI.ItemPositions[i];
                    return;
                }
            }
        }

        public void AddInventory2Item(Item newItem)
        {
            for (int i = 0; i < Inventory2.Length; i++)
            {
                if (Inventory2[i] == null)
                {
                    Inventory2[i] = newItem;
                    newItem.MyInventoryRef = i;
                    newItem.InInventory = true;
                    newItem.OnMap = false;
                    // Same as AddInventoryItem except that CloseEnough and Owner are 2.
                    newItem.CloseEnough = 2;
                    newItem.Owner = 2;
                    newItem.InventoryLocation = Game1.inventoryUI.ItemPositions[i];
                    return;
                }
            }
        }

        public void AddCacheItem(Item newItem)
        {
            ItemCatchInUse = true;
            for (int i = 0; i < ItemCache.Length; i++)
            {
                if (ItemCache[i] == null)
                {
                    ItemCache[i] = newItem;
                    newItem.MyCatcheRef = i;
                    return;
                }
            }
        }

        /// <summary>
        /// An empty slot is preferred; the ring cursor is used only when every slot is full.
        /// </summary>
        public void AddDroppedItem(Item newItem)
        {
            bool Placed = false;
            for(int i = 0; i < DroppedCache.Length; i++)
            {
                if (DroppedCache[i] == null)
                {
                    DroppedCache[i] = newItem;
                    Placed = true;
                    break;
                }
            }

            //if no spare room then keep overwriting until all gone
            if (!Placed)
            {
                // With all 32 slots full, the first overwrite hits slot 0, the next slot 1, and
                // after slot 31 the cursor returns to 0.
                DroppedCache[DroppedCount] = newItem;
                DroppedCount++;
                //wrap around
                if (DroppedCount == DroppedCache.Length) DroppedCount = 0;
            }//if (!Placed)
        }

        public void AddPlatform(Platform newPlatform)
        {
            for (int i = 0; i < Platforms.Length; i++)
            {
                if (Platforms[i] == null)
                {
                    Platforms[i] = newPlatform;
                    newPlatform.MyItemRef = i;
                    return;
                }
            }
        }

        //Clear The Arrays
        public void Reset()
        {
            // Clears map items only; inventories, caches, platforms and pools are kept.
            for (int i = 0; i < Items.Length; i++)
                Items[i] = null;
        }

        public void ClearInventory()
        {
            for (int i = 0; i < Inventory.Length; i++)
                Inventory[i] = null;
        }

        public void ClearInventory2()
        {
            for (int i = 0; i < Inventory2.Length; i++)
                Inventory2[i] = null;
        }

        public void ClearItemCache()
        {
            ItemCatchInUse = false;
            for (int i = 0; i < ItemCache.Length; i++)
                ItemCache[i] = null;
        }

        public void ClearDroppedCache()
        {
            for (int i = 0; i < DroppedCache.Length; i++)
                DroppedCache[i] = null;
            // Resetting the cursor makes the next overwrite after the cache fills start at slot 0
            // again.
            DroppedCount = 0;
        }

        public void ClearPlatforms()
        {
            for (int i = 0; i < Platforms.Length; i++)
                Platforms[i] = null;
        }

        //Updates
        public void UpdateItems(GameTime frameTime, ParticleManager pManager)
        {
            for (int i = 0; i < Items.Length; i++)
            {
                if (Items[i] != null)
                {
                    if(Items[i].Exists)
                    {
                        Items[i].Update(frameTime, pManager);
                    }
                    else//< - once off draws
                    {
                        // Items flagged Recycle keep their slot after they stop existing, so
                        // pooled drops stay in Items until they are reissued.
                        if(!Items[i].Recycle)
                            Items[i] = null;
                    }

                }
            }//for (int i = 0; i < Items.Length; i++)
        }

        public void UpdateInventory(GameTime frameTime, ParticleManager pManager)
        {
            for (int i = 0; i < Inventory.Length; i++)
            {
                if (Inventory[i] != null)
                {
                    if (Inventory[i].Exists)
                    {
                        Inventory[i].Update(frameTime, pManager);
                    }
                    else//< - once off draws
                    {
                        // Unlike Items, dead inventory entries are always freed, with no Recycle
                        // check.
                        Inventory[i] = null;
                    }

                }
            }//for (int i = 0; i < Inventory.Length; i++)
        }

        public void UpdateInventory2(GameTime frameTime, ParticleManager pManager)
        {
            for (int i = 0; i < Inventory2.Length; i++)
            {
                if (Inventory2[i] != null)
                {
                    if (Inventory2[i].Exists)
                    {
                        Inventory2[i].Update(frameTime, pManager);
                    }
                    else//< - once off draws
                    {
                        Inventory2[i] = null;
                    }

                }
            }//for (int i = 0; i < Inventory2.Length; i++)
        }

        public void UpdatePlatforms(GameTime frameTime, ParticleManager pManager)
        {
            for (int i = 0; i < Platforms.Length; i++)
            {
                if (Platforms[i] != null)
                {
                    // Update runs before occupancy is worked out, and DoMovement after, so
                    // movement sees this frame's occupant.
                    Platforms[i].Update(frameTime, pManager);

                    //work out if someone is on the platform
                    if (Game1.character[0].AttachedToLedge == Platforms[i].Ledge)
                        Platforms[i].Occupied = 1;
                    else if (Game1.players == 2 && Game1.character[1].AttachedToLedge == Platforms[i].Ledge)
                        Platforms[i].Occupied = 2;
                    else
                        Platforms[i].Occupied = 0;

                    // Occupied is 1 when player one is on the platform's ledge and 2 when only
                    // player two is. Player one wins if both are.
                    Platforms[i].DoMovement();
                    // The slot is read again after DoMovement. A platform that no longer exists
                    // has its ledge removed before its slot is freed.
                    if (Platforms[i] != null)
                    {
                        if (!Platforms[i].Exists)
                        {
                            Platforms[i].KillLedge();
                            Platforms[i] = null;
                        }
                    }
                }
            }//for (int i = 0; i < Platforms.Length; i++)
        }

        //Draws
        public void DrawItems()
        {
            // Draws every existing item, including those flagged LateDraw.
            for (int i = 0; i < Items.Length; i++)
            {
                if (Items[i] != null)
                {
                    if (Items[i].Exists)
                    {
                        Items[i].Draw(sprite);
                    }//if (Items[i].Exists)
                }//if (Items[i] != null)
            }//for (int i = 0; i < Items.Length; i++)
        }

        /// <summary>
        /// Draws LateDraw items a second time, so they appear above whatever was drawn after
        /// DrawItems.
        /// </summary>
        public void DrawLateItems()
        {
            for (int i = 0; i < Items.Length; i++)
            {
                if (Items[i] != null && Items[i].LateDraw)
                {
                    if (Items[i].Exists)
                    {
                        Items[i].Draw(sprite);
                    }//if (Items[i].Exists)
                }//if (Items[i] != null)
            }//for (int i = 0; i < Items.Length; i++)
        }

        public void DrawPlatforms()
        {
            for (int i = 0; i < Platforms.Length; i++)
            {
                if (Platforms[i] != null)
                {
                    Platforms[i].Draw(sprite);
                }//if (Platforms[i] != null)
            }//for (int i = 0; i < Platforms.Length; i++)
        }

        public void DrawInventoryItems()
        {
            for (int i = 0; i < Inventory.Length; i++)
            {
                if (Inventory[i] != null)
                {
                    if (Inventory[i].Exists)
                    {
                        Inventory[i].Draw(sprite);
                    }//if (Inventory[i].Exists)
                }//if (Inventory[i] != null)
            }//for (int i = 0; i < Inventory.Length; i++)
        }

        public void DrawInventory2Items()
        {
            for (int i = 0; i < Inventory2.Length; i++)
            {
                if (Inventory2[i] != null)
                {
                    if (Inventory2[i].Exists)
                    {
                        Inventory2[i].Draw(sprite);
                    }//if (Inventory2[i].Exists)
                }//if (Inventory2[i] != null)
            }//for (int i = 0; i < Inventory2.Length; i++)
        }

        //Other Methods
        public void checkPickUpOrActivate(Vector2 c1Location)
        {
            // Single-player form: the second location is Vector2.Zero.
            checkPickUpOrActivate(c1Location, Vector2.Zero);
        }

        public void checkPickUpOrActivate(Vector2 c1Location, Vector2 c2Location)
        {
            for (int i = 0; i < Items.Length; i++)
            {
                // Items a monster has activated are skipped, so players don't take their
                // CloseEnough. Items that no longer exist keep their last value.
                if (Items[i] != null && !Items[i].MonsterActivated)
                {
                    if (Items[i].Exists)
                    {
                        // Player one is tested first and takes precedence. Player two counts only
                        // in the Arena game type, otherwise the value falls to 0.
                        if (Items[i].InPickupBounds(c1Location))
                        {
                            Items[i].CloseEnough = 1;
                        }
                        else if (Items[i].InPickupBounds(c2Location) && Game1.gameType == GameType.Arena)
                        {
                            Items[i].CloseEnough = 2;
                        }
                        else
                            Items[i].CloseEnough = 0;
                    }//if (Items[i].Exists)
                }//if (Items[i] != null)
            }//for (int i = 0; i < Items.Length; i++)
        }

        /// <summary>
        /// ItemIndexRef must point at a filled Items slot; the item then records the monster's
        /// index in CloseEnough, or 0 when out of range.
        /// </summary>
        public void checkMonsterActivation(Vector2 MLocation, int ItemIndexRef, int MonsterIndex)
        {
            if (Items[ItemIndexRef].InPickupBounds(MLocation))
            {
                Items[ItemIndexRef].CloseEnough = MonsterIndex;
            }
            else
                Items[ItemIndexRef].CloseEnough = 0;
        }

        /// <summary>
        /// These Remove methods only empty the slot; the item's own flags and references are not
        /// touched.
        /// </summary>
        public void RemoveFromItems(int ItemRef)
        {
            Items[ItemRef] = null;
        }

        public void RemoveFromInventory(int ItemRef)
        {
            Inventory[ItemRef] = null;
        }

        public void RemoveFromInventory2(int ItemRef)
        {
            Inventory2[ItemRef] = null;
        }

        public void RemoveFromItemCache(int ItemRef)
        {
            ItemCache[ItemRef] = null;
        }

        /// <summary>
        /// Copies every existing item that has a map name into DroppedCache. The items also stay in
        /// Items.
        /// </summary>
        public void CheckForLeftDrops()
        {
            for (int i = 0; i < Items.Length; i++)
            {
                if (Items[i] != null)
                {
                    if (Items[i].Exists)
                    {
                        if (Items[i].MapName != "")
                        {
                            AddDroppedItem(Items[i]);
                        }
                    }
                }
            }//for (int i = 0; i < Items.Length; i++)
        }

        /// <summary>
        /// Each match is moved into Items through AddItem and its cache slot is emptied.
        /// </summary>
        public void placeDroppedItems(string mapName)
        {
            for (int i = 0; i < DroppedCache.Length; i++)
            {
                if (DroppedCache[i] != null)
                {
                    if (DroppedCache[i].MapName == mapName)
                    {
                        AddItem(DroppedCache[i]);
                        DroppedCache[i] = null;
                    }
                }
            }//for (int i = 0; i < DroppedCache.Length; i++)
        }

        /// <summary>
        /// Player one's inventory entries are matched against DroppedCache so a picked-up item is
        /// not restored on a later visit.
        /// </summary>
        public void RemoveDuplicateDrops()
        {
            foreach (Item cItem in Inventory)
            {
                if (cItem != null)
                {
                    //if a dropped item is in the inventory
                    //make sure its removed from the cache
                    //so that it won't show up again when we revisit
                    //the map
                    for (int i = 0; i < DroppedCache.Length; i++)
                    {
                        if (DroppedCache[i] != null)
                        {
                            // A match needs both the same MapLocation and the same Name.
                            if (cItem.MapLocation == DroppedCache[i].MapLocation &&
                                cItem.Name == DroppedCache[i].Name)
                            {
                                DroppedCache[i] = null;
                            }
                        }
                    }//for (int i = 0; i < DroppedCache.Length; i++)
                }//if (cItem != null)
            }//foreach (Item cItem in Inventory)
        }

        /// <summary>
        /// Each pass adds one item only while an empty cache slot exists, so asking for 5 with 2
        /// free slots adds 2.
        /// </summary>
        public void AddRandomCacheItems(int HowMany)
        {
            ItemCatchInUse = true;
           for (int i = 0; i < HowMany; i++)
           {
               for (int a = 0; a < ItemCache.Length; a++)
               {
                   if (ItemCache[a] == null)
                   {
                       AddCacheItem(SelectRandomItem());
                       break;
                   }
               }
           }
        }//public void AddRandomCacheItems(int HowMany)

        private Item SelectRandomItem()
        {
            Item toReturn;
            int rand = Rand.GetRandomInt(1, 20);
            int randSkull = Rand.GetRandomInt(1, 2);
            int randBone = Rand.GetRandomInt(1, 3);

            // The branch is chosen by thresholds at 7, 12, 15, 17 and 19 on the first roll, with a
            // second roll inside each branch. Each branch as written builds a SkullPile at the
            // origin on the current map.
            if (rand <= 7)
            {
                if (randSkull == 1)
                    toReturn = new SkullPile(Game1.map, Vector2.Zero);
                else
                    toReturn = new SkullPile(Game1.map, Vector2.Zero);
            }
            else if (rand <= 12)
            {
                if (randSkull == 1)
                    toReturn = new SkullPile(Game1.map, Vector2.Zero);
                else
                    toReturn = new SkullPile(Game1.map, Vector2.Zero);
            }
            else if (rand <= 15)
            {
                if (randSkull == 1)
                    toReturn = new SkullPile(Game1.map, Vector2.Zero);
                else
                    toReturn = new SkullPile(Game1.map, Vector2.Zero);
            }
            else if (rand <= 17)
            {
                if (randSkull == 1)
                    toReturn = new SkullPile(Game1.map, Vector2.Zero);
                else
                    toReturn = new SkullPile(Game1.map, Vector2.Zero);
            }
            else if (rand <= 19)
            {
                if (randBone == 1)
                    toReturn = new SkullPile(Game1.map, Vector2.Zero);
                else if(randBone == 2)
                    toReturn = new SkullPile(Game1.map, Vector2.Zero);
                else
                    toReturn = new SkullPile(Game1.map, Vector2.Zero);
            }
            else
            {
                toReturn = new SkullPile(Game1.map, Vector2.Zero);
            }

            return toReturn;
        }

        /// <summary>
        /// Returns the MyInventoryRef of the last matching item, or -1. If slots 1 and 4 both hold
        /// a "Key", the result is 4.
        /// </summary>
        public int InventoryContains(string Thing)
        {
            int Contains = -1;
            foreach (Item cInv in Inventory)
            {
                if (cInv != null)
                {
                    if(cInv.Name == Thing)
                    Contains = cInv.MyInventoryRef;
                }
            }
            return Contains;
        }

        /// <summary>
        /// True only when no slot is null.
        /// </summary>
        public bool InventoryFull()
        {
            bool Full = true;
            foreach (Item item in Inventory)
                if (item == null)
                    Full = false;

            return Full;
        }

        public int Inventory2Contains(string Thing)
        {
            int Contains = -1;
            foreach (Item cInv in Inventory2)
            {
                if (cInv != null)
                {
                    if (cInv.Name == Thing)
                        Contains = cInv.MyInventoryRef;
                }
            }
            return Contains;
        }

        /// <summary>
        /// Like InventoryContains, this returns the last existing match's MyItemRef, or -1.
        /// </summary>
        public int ItemsArrayContains(string Thing)
        {
            int Contains = -1;
            for (int item = 0; item < Items.Length; item++)
            {
                if (Items[item] != null)
                {
                    if (Items[item].Exists)
                    {
                        if (Items[item].Name == Thing)
                            Contains = Items[item].MyItemRef;
                    }
                }
            }
            return Contains;
        }

        /// <summary>
        /// No null check: ItemRef must point at a filled slot.
        /// </summary>
        public void ActivateItem(int ItemRef, int Param)
        {
            Items[ItemRef].ScriptActivate(Param);
        }

        public void DropBomb(Vector2 Location)
        {
            AddItem(new FlyerBomb(Game1.map, Location));
        }

        /// <summary>
        /// Save-state entries are read in order. "Viewable" and "InfoScroll" share one counter into
        /// ViewableInformation, and names not listed below are ignored.
        /// </summary>
        public void loadInventory()
        {
           int ViewableId = 0;
           foreach (string item in Game1.CurrentSaveState.InventoryItems)
           {
              switch (item)
              {
                 case "Key":
                    AddInventoryItem(new Key(Game1.map, Vector2.Zero));
                    break;
                    
                 // For entries Key, Viewable, InfoScroll, the Viewable reads information entry 0
                 // and the InfoScroll entry 1.
                 case "Viewable":
                    AddLoadedViewable(ViewableId, 0);
                    ViewableId++;
                    break;

                 case "InfoScroll":
                    AddLoadedViewable(ViewableId, 1);
                    ViewableId++;
                    break;

              }
           }
        }//public void loadInventory()

        private void AddLoadedViewable(int ViewableNum, int ViewableType)
        {
            bool Opened = false;
            int Page = 0;
            Vector2 Position = Vector2.Zero;

            // The entry is four space-separated fields: opened flag, page, X, Y. "True 2 100 50"
            // gives an opened item on page 2 at (100, 50).
            string[] Parsed = Game1.CurrentSaveState.ViewableInformation[ViewableNum].Split(' ');
            // Only the exact text "True" counts as opened; anything else leaves it closed.
            if (Parsed[0] == "True")
                Opened = true;

            // Convert throws FormatException on text it can't parse, and ToSingle reads the number
            // using the current culture.
            Page = System.Convert.ToInt32(Parsed[1]);
            Position.X = System.Convert.ToSingle(Parsed[2]);
            Position.Y = System.Convert.ToSingle(Parsed[3]);
            if(ViewableType == 0)
               AddInventoryItem(new Viewable(Game1.map, Vector2.Zero, Opened, Page, Position));
            else
               AddInventoryItem(new InfoScroll(Game1.map, Vector2.Zero, Opened, Page, Position));
        }

        /// <summary>
        /// Frees player one's slots whose item has a DyingFrame above 0.
        /// </summary>
        public void DisposeDeadInventoryItems()
        {
            for (int i = 0; i < Inventory.Length; i++)
            {
                if (Inventory[i] != null && Inventory[i].DyingFrame > 0)
                    Inventory[i] = null;
            }
        }

        /// <summary>
        /// Hands out drops*multiplier bones from the pool, starting at StandardDropsCount. The pool
        /// wraps to 0 when the run would end past slot 127. From count 120, 3 drops with multiplier
        /// 4 gives 12 bones, ending at 132, so slots 0 to 11 are used and the count becomes 12.
        /// </summary>
        public void GenerateStandardDrop(Vector2 DropLocation, int multiplier, int drops)
        {
            Item newItem;
            int HowMany = drops * multiplier;
            int Ending = HowMany + StandardDropsCount;

            // Drops appear 40 units above the given point.
            DropLocation.Y -= 40;
            if (Ending > 127)
            {
                StandardDropsCount = 0;
                Ending = HowMany;
            }

            for (int i = StandardDropsCount; i < Ending; i++)
            {
                // Empty pool slots are skipped, so nothing drops before PopulateMonsterDropsCache
                // has run.
                if(StandardMonsterDrops[i] != null)
                {
                    newItem = StandardMonsterDrops[i];
                    // Reset clears the bone's previous use before it is given a new position,
                    // trajectory and timer.
                    newItem.Reset();
                    newItem.MapLocation = DropLocation;
                    newItem.Trajectory = Rand.GetRandomVector2(-300, 300, -50, -450);
                    newItem.TimerOn = true;
                    // A bone the cursor comes round to may still be on the map; it leaves its old
                    // slot first, so it is never in two.
                    if (Items[newItem.MyItemRef] == newItem) Items[newItem.MyItemRef] = null;
                    AddItem(newItem);
                }
            }

            StandardDropsCount += HowMany;
        }

        public void GenerateGasDrop(Vector2 DropLocation, int GasNumber)
        {
            Gas newGas;
            int Ending = GasNumber + GasCount;

            // Same wrap rule as the bone pool, with 16 slots: a run ending past 15 restarts at
            // slot 0.
            if (Ending > 15)
            {
                GasCount = 0;
                Ending = GasNumber;
            }

            for (int i = GasCount; i < Ending; i++)
            {
                if (GuffGas[i] != null)
                {
                    newGas = GuffGas[i];
                    newGas.MapLocation = DropLocation;
                    // Gas is revived field by field instead of through Reset: wait time, dying
                    // frame, solidity, existence and activation are all set back.
                    newGas.WaitTime = 0.5f;
                    newGas.DyingFrame = -1;
                    newGas.Etheral = false;
                    newGas.Exists = true;
                    newGas.Activated = false;
                    newGas.Trajectory = Rand.GetRandomVector2(-500, 500, 0, -500);
                    if (Items[newGas.MyItemRef] == newGas) Items[newGas.MyItemRef] = null;
                    AddItem(newGas);
                }
            }

            GasCount += GasNumber;
        }

        /// <summary>
        /// Rebuilds both pools against the current Game1.map and sets both cursors back to the
        /// start.
        /// </summary>
        public void PopulateMonsterDropsCache()
        {
            StandardDropsCount = 0;
            for (int i = 0; i < 128; i++)
            {
                // Each bone gets a random value from Rand.GetRandomInt(0, 9) as its third
                // constructor argument.
                StandardMonsterDrops[i] = new Bone(Game1.map, Vector2.Zero, Rand.GetRandomInt(0, 9));
            }

            GasCount = 0;
            for (int i = 0; i < 16; i++)
            {
                GuffGas[i] = new Gas(Game1.map, Vector2.Zero);
            }
        }// public void PopulateMonsterDropsCache()

        /// <summary>
        /// Returns the location of the first existing item with this name, or Vector2.Zero when
        /// none matches.
        /// </summary>
        public Vector2 FindAThing(string Name)
        {
            for (int i = 0; i < Items.Length; i++)
            {
                if (Items[i] != null && Items[i].Name == Name && Items[i].Exists)
                {
                    return Items[i].MapLocation;
                }
            }//for (int i = 0; i < Items.Length; i++)
            return Vector2.Zero;
        }

        /// <summary>
        /// Returns the first existing item with one of the four flower names; the order in Items
        /// decides which.
        /// </summary>
        public Vector2 FindAFlower()
        {
            for (int i = 0; i < Items.Length; i++)
            {
                if (Items[i] != null && Items[i].Exists)
                {
                    if (Items[i].Name == "Flower" ||
                        Items[i].Name == "ShootFlower" ||
                        Items[i].Name == "FanFlower" ||
                        Items[i].Name == "UpDownFanFlower")
                    {
                        return Items[i].MapLocation;
                    }
                }
            }//for (int i = 0; i < Items.Length; i++)
            return Vector2.Zero;
        }



    }//public class ItemManager
}//namespace PririRex.ItemClasses
