/*
 * Holds one animation frame for an item: eight parts allocated up front, plus a name, a duration,
 * an animation event number and an active flag.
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
  public class ItemFrame
  {
    ItemPart[] parts = null;
    public string name;
    public bool Active;
    public int Duration;
    public int AnimEvent;
    public ItemFrame()
    {
      // There are always eight slots. Parts returns this same array, so callers edit the parts in
      // place.
      parts = new ItemPart[8];
      for (int i = 0; i < parts.Length; i++)
        parts[i] = new ItemPart();
      name = string.Empty;
      Duration = 0;
      AnimEvent = 0;
      Active = false;
    }

    public ItemPart[] Parts
    {
      get { return parts; }
    }
  }
}
