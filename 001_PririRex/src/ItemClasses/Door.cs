/*
 * A locked door item on the map that opens when a nearby player uses it with a key, or when a
 * script sends a matching parameter. UseItem looks only in the inventory of the player that
 * CloseEnough names, removes one key and adds score. After Activated is set, animation events play
 * the stone sound and then set the map's block-state flag at index Flag. Animation events do
 * nothing before activation.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using PririRex.MapClasses;
using PririRex.Audio;

namespace PririRex.ItemClasses
{
  class Door : Item
  {

    public Door(Map map, Vector2 Loc, int flag) : base (map, Loc)
    {
      this.Name = "Door";
      // Flag is both the index into Game1.map.BlockStateFlags and the value that ScriptActivate
      // matches.
      Flag = flag;
      AutoPickUp = false;
      ActivePickup = false;
      InventoryItem = false;
      AutoUse = true;
      MapItem = true;
      InstantUse = true;
      ReUseable = true;
      InfinateUse = false;
      Immovable = true;
      UnYeilding = true;
      Exists = true;
      Floating = true;
      PhasedAnimation = true;
      InactiveFrame = 1;
      ActiveFrame = 11;
      Charges = 0;
      Breakable = false;
      BreakPoints = 100;
      Description = "Door!";
      PickupModifier = new Vector2(150, 100);
      Animation.Path = "items/door";
      Animation.Read();
      TheCurrentAnimation = Animation;
      Trajectory = Vector2.Zero;
      State = ItemState.Air;
      Etheral = false;
      OnMap = true;
    }

    public override void UseItem()
    {
      // -1 means no key was found. Each index stays -1 unless CloseEnough selects that player's
      // inventory.
      int hasKey = -1;
      int secondHasKey = -1;
      
      // CloseEnough 1 checks the first inventory and 2 the second. Any other value, such as 0,
      // leaves both at -1, so using the door does nothing.
      if(CloseEnough == 1)
      {
        hasKey = Game1.iManager.InventoryContains("Key");
      }
      if(CloseEnough == 2)
      {
        secondHasKey = Game1.iManager.Inventory2Contains("Key");
      }
      if(hasKey > -1)
      {
        Activated = true;
        Game1.iManager.RemoveFromInventory(hasKey);
      
        Sound.PlayCue("UnlockDoor");
        // The reward scales with the map, so a ScoreMultiplier of 3 adds 30000.
        Game1.Score += 10000 * map.ScoreMultiplier;
      }

      if(secondHasKey > -1)
      {
        Activated = true;
        Game1.iManager.RemoveFromInventory2(secondHasKey);
        
        Sound.PlayCue("UnlockDoor");
        Game1.Score += 10000 * map.ScoreMultiplier;
      }
      
      
    }

    public override void AnimationEvent(int EventNum)
    {
      if(EventNum == 1 && Activated)
      {
        Sound.PlayCue("StoneDoor");
      }
      if(EventNum == 2 && Activated)
      {
        // Flag is used directly as an index here, so it must lie within BlockStateFlags.
        Game1.map.BlockStateFlags[Flag] = true;
      }      
    }
    
    public override void ScriptActivate(int Parameter)
    {
      // A parameter of 100 or more opens any door, whatever its flag. A door with Flag 4 opens on
      // 4 or on 150. No key is taken and no score is added.
      if(Parameter == Flag || Parameter >= 100)
      {
        Activated = true;
        Sound.PlayCue("UnlockDoor");
      }
    }
  }
}
