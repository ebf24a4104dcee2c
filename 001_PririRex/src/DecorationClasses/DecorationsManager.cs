/*
 * Keeps three fixed sets of 16 decoration slots: menu decorations, in-game info decorations and
 * map decorations. It updates and draws whichever sets belong to the current Game1.GameMode.
 * Adding a decoration puts it in the first empty slot and returns that slot's index. An update
 * pass drops any decoration that reports itself inactive, which frees its slot for reuse. Map
 * decorations are updated during play but Draw never draws them; they are drawn only through
 * DrawMapDecorations, optionally filtered by layer, and every decoration draws through the one
 * SpriteBatch given to the constructor.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PririRex.DecorationClasses
{
    public class DecorationsManager
    {
        SpriteBatch Sprite;

        /// <summary>
        /// Menu decorations, updated and drawn only in the MainMenu, HighScores and LevelSelect
        /// modes; in all three arrays a null entry marks a free slot.
        /// </summary>
        public Decoration[] Decorations = new Decoration[16];
        public InfoDecoration[] InfoDecorations = new InfoDecoration[16];
        /// <summary>
        /// Each map decoration carries a MapLayer, which DrawMapDecorations compares against its
        /// layer argument.
        /// </summary>
        public MapDecoration[] MapDecorations = new MapDecoration[16];

        public DecorationsManager(SpriteBatch sprite)
        {
            Sprite = sprite;
        }

        public int AddDecoration(Decoration TheDecoration)
        {
            // Linear scan for the first null slot, so a slot freed by an update pass is reused
            // before any later empty slot.
            for (int i = 0; i < Decorations.Length; i++)
            {
                if (Decorations[i] == null)
                {
                    Decorations[i] = TheDecoration;
                    return i;
                }
            }
            // When all 16 slots are taken the decoration is not stored and 100 comes back; that
            // value lies outside the valid indices 0 to 15, so a caller must check for it before
            // using the result as an index.
            return 100;
        }

        public int AddInfoDecoration(InfoDecoration TheDecoration)
        {
            for (int i = 0; i < InfoDecorations.Length; i++)
            {
                if (InfoDecorations[i] == null)
                {
                    InfoDecorations[i] = TheDecoration;
                    return i;
                }
            }
            // Same full-array result as AddDecoration: 100, with nothing stored.
            return 100;
        }

        public int AddMapDecoration(MapDecoration TheDecoration)
        {
            for (int i = 0; i < MapDecorations.Length; i++)
            {
                if (MapDecorations[i] == null)
                {
                    MapDecorations[i] = TheDecoration;
                    return i;
                }
            }
            return 100;
        }

        /// <summary>
        /// Play advances the map and info sets, the three menu modes advance the menu set, and any
        /// other mode updates nothing at all.
        /// </summary>
        public void UpdateDecorations()
        {
            if (Game1.GameMode == GameModes.Playing)
            {
                UpdateMapDecorations();
                UpdateInfoDecorations();
            }
            else if (Game1.GameMode == GameModes.MainMenu || Game1.GameMode == GameModes.HighScores || Game1.GameMode == GameModes.LevelSelect)
            {
                UpdateMenuDecorations();
            }
        }

        private void UpdateMenuDecorations()
        {
            for (int i = 0; i < Decorations.Length; i++)
            {
                if (Decorations[i] != null)
                {
                    if (Decorations[i].Active == true)
                    {
                        Decorations[i].Update();
                    }
                    else
                    {
                        // An inactive decoration is never updated again; clearing its slot here
                        // lets the next AddDecoration reuse it.
                        Decorations[i] = null;
                    }
                }
            }
        }

        private void UpdateMapDecorations()
        {
            for (int i = 0; i < MapDecorations.Length; i++)
            {
                if (MapDecorations[i] != null)
                {
                    if (MapDecorations[i].Active == true)
                    {
                        MapDecorations[i].Update();
                    }
                    else
                    {
                        MapDecorations[i] = null;
                    }
                }
            }
        }

        private void UpdateInfoDecorations()
        {
            for (int i = 0; i < InfoDecorations.Length; i++)
            {
                if (InfoDecorations[i] != null)
                {
                    if (InfoDecorations[i].Active == true)
                    {
                        InfoDecorations[i].Update();
                    }
                    else
                    {
                        InfoDecorations[i] = null;
                    }
                }
            }
        }

        /// <summary>
        /// Even in play this draws only the info set; map decorations must be drawn separately
        /// through DrawMapDecorations.
        /// </summary>
        public void Draw()
        {
            if (Game1.GameMode == GameModes.Playing)
            {
                DrawInfoDecorations();
            }
            else if (Game1.GameMode == GameModes.MainMenu || Game1.GameMode == GameModes.HighScores || Game1.GameMode == GameModes.LevelSelect)
            {
                DrawDecorations();
            }
        }

        public void DrawDecorations()
        {
            for (int i = 0; i < Decorations.Length; i++)
            {
                if (Decorations[i] != null)
                {
                    // Active is checked again because a decoration that turns inactive during an
                    // update keeps its slot until the next update pass clears it.
                    if (Decorations[i].Active == true)
                    {
                        Decorations[i].Draw(Sprite);
                    }
                }
            }
        }

        public void DrawMapDecorations()
        {
            // 100 is the value the layer filter treats as matching every decoration, so this
            // overload draws all map decorations whatever their MapLayer.
            DrawMapDecorations(100);
        }

        public void DrawMapDecorations(int Layer)
        {
            for (int i = 0; i < MapDecorations.Length; i++)
            {
                if (MapDecorations[i] != null)
                {
                    // For example, Layer 2 draws only decorations whose MapLayer is 2, while Layer
                    // 100 bypasses the comparison and draws every active one.
                    if (MapDecorations[i].MapLayer == Layer || Layer == 100)
                        if (MapDecorations[i].Active == true)
                        {
                            MapDecorations[i].Draw(Sprite);
                        }
                }
            }
        }

        public void DrawInfoDecorations()
        {
            for (int i = 0; i < InfoDecorations.Length; i++)
            {
                if (InfoDecorations[i] != null)
                {
                    if (InfoDecorations[i].Active == true)
                    {
                        InfoDecorations[i].Draw(Sprite);
                    }
                }
            }

        }

        /// <summary>
        /// Empties all three sets at once; each of the three methods below clears only one set.
        /// </summary>
        public void Reset()
        {
            for (int i = 0; i < Decorations.Length; i++) Decorations[i] = null;
            for (int i = 0; i < MapDecorations.Length; i++) MapDecorations[i] = null;
            for (int i = 0; i < InfoDecorations.Length; i++) InfoDecorations[i] = null;
        }

        public void ResetDecorations()
        {
            for (int i = 0; i < Decorations.Length; i++) Decorations[i] = null;
        }

        public void ResetMapDecorations()
        {
            for (int i = 0; i < MapDecorations.Length; i++) MapDecorations[i] = null;
        }

        public void ResetInfoDecorations()
        {
            for (int i = 0; i < InfoDecorations.Length; i++) InfoDecorations[i] = null;
        }
    }
}
