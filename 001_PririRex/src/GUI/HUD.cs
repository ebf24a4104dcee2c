/*
 * Draws the in-game heads-up display: score, animated heart rows for each player's health, the
 * score multiplier, item icons with their counters, level time, the map name and a fade overlay.
 * Update should run before Draw each frame. It advances the heart wobble phase, eases the
 * displayed health in fHP toward each character's real HP, works out the multiplier sprite cell
 * and rebuilds the flowers-left text only when the count changes. Draw then reads those cached
 * values, together with Game1 and Map state, in one SpriteBatch pass.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Net;

using PririRex.CharClasses;
using PririRex.MapClasses;
using PririRex.Net;
using PririRex.Particles;
using PririRex.Shakes;

namespace PririRex.GUI
{
    public class HUD
    {
        SpriteBatch sprite;

        Texture2D spritesTex;
        Texture2D alphabetTex;
        Texture2D nullTex;

        Character[] character;
        Map map;

        ScoreDraw scoreDraw;
        AlphabetDraw alphabetDraw;

        /// <summary>
        /// There are two slots, so the loops over Game1.players assume at most two players.
        /// </summary>
        float[] fHP = new float[2];

        float heartFrame;

        int FlowersLeft = 0;
        string FlowersLeftString = "";


        int MultiplierDown;
        int MultiplierAcross;

        Color scoreColour;

        public HUD(SpriteBatch batch, Texture2D spTex, Texture2D nullTx, Texture2D alphabet, Character[] c, Map m)
        {
            sprite = batch;
            spritesTex = spTex;
            alphabetTex = alphabet;
            character = c;
            map = m;
            nullTex = nullTx;

            scoreDraw = new ScoreDraw(sprite, spritesTex);
            alphabetDraw = new AlphabetDraw(sprite, alphabetTex, spritesTex);
            scoreColour = new Color(new Vector4(1f, 0.38f, 0.49f, 1f));
        }

        public void Update()
        {
            heartFrame += Game1.FrameTime;
            // Wrapping keeps the phase between about 0 and 2π, which is enough for the cosine
            // wobble in Draw.
            if (heartFrame > 6.28f) heartFrame -= 6.28f;

            for (int i = 0; i < Game1.players; i++)
            {
                // The displayed health moves toward the real HP at 25 times FrameTime per update
                // and is clamped so it never overshoots. For example, a drop from 100 to 60 with a
                // FrameTime of 0.0167 moves about 0.42 per update and takes roughly 96 updates.
                if (character[i].HP > fHP[i])
                {
                    fHP[i] += Game1.FrameTime * 25;
                    if (fHP[i] > character[i].HP) fHP[i] = character[i].HP;
                }
                if (character[i].HP < fHP[i])
                {
                    fHP[i] -= Game1.FrameTime * 25;
                    if (fHP[i] < character[i].HP) fHP[i] = character[i].HP;
                }
            }

            // Multipliers above 5 use the lower sprite row and restart the column count. A
            // multiplier of 7 gives row 224 and x 112+2*48=208, while a multiplier of 3 gives row
            // 192 and x 256.
            if (map.ScoreMultiplier > 5)
            {
                MultiplierDown = 224;
                MultiplierAcross = 112 + ((map.ScoreMultiplier - 5) * 48);
            }
            else
            {
                MultiplierDown = 192;
                MultiplierAcross = 112 + (map.ScoreMultiplier * 48);
            }

            // Comparing with the cached count means ToString runs only when the count changes.
            // Negative remainders are shown as 0.
            if (map.ThingsToDestroy - map.ThingsDestroyed != FlowersLeft)
            {
                FlowersLeft = map.ThingsToDestroy - map.ThingsDestroyed;
                if (FlowersLeft < 0) FlowersLeft = 0;
                FlowersLeftString = FlowersLeft.ToString();
            }
        }

        public void Draw()
        {
            sprite.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);

            if (Game1.players == 1)
                scoreDraw.Draw(Game1.Score, new Vector2(80, 78), scoreColour, Justification.Left, 1);

            if (Game1.Victory)
            {
                alphabetDraw.Draw("VICTORY!!", new Vector2(250, 100), Color.White, Justification.Left, 2);
            }
            for (int i = 0; i < Game1.players; i++)
            {
                // One heart stands for 20 max HP, using integer division, so an MHP of 100 gives 5
                // hearts. Both health values are then scaled to heart units: 70 of 100 HP becomes
                // 3.5 hearts.
                int Row = character[i].MHP / 20;
                float dhp = fHP[i]/character[i].MHP;
                float hp = (float)character[i].HP/character[i].MHP;
                dhp *= Row;
                hp *= Row;

                for (int a = 0; a < Row; a++)
                {
                    int a2 = a;
                    // This makes a2 equal a mod 5. The sprite sheet has five heart columns, so the
                    // sixth heart reuses the first column.
                    int c2 = (a2 / 5) * 5;
                    if (c2 > 0)
                    {
                        a2 = a - c2;
                    }

                    float rotate = (float)Math.Cos(heartFrame * 2 + a) * 0.1f;
                    // Player 0's hearts run rightward from x 96, and player 1's run leftward from
                    // the right edge of the screen.
                    float x = (i==0 ? 96 + (a * 32):Game1.ScreenSize.X - 96 - (a*32));

                    // A faint dark heart is always drawn as the empty backing.
                    sprite.Draw(spritesTex, new Vector2(x, 66), new Rectangle(a2 * 32, 192, 32, 32), new Color(new Vector4(0.5f, 0, 0, 0.25f)), rotate, new Vector2(16, 16), 1.25f, SpriteEffects.None, 1);

                    // hpp is how much of this heart is full. With 3.5 hearts, heart 3 gets 0.5 and
                    // heart 4 gets -0.5, so heart 4 is skipped. The eased value is drawn dimmer,
                    // so a recent loss shows as a lighter part that shrinks toward the real
                    // health.
                    float hpp = dhp - a;
                    if (hpp > 1) hpp = 1;
                    if (hpp > 0)
                        sprite.Draw(spritesTex, new Vector2(x, 66), new Rectangle(i==0?(a2*32):(a2*32)+(int)(32*(1-hpp)), 192, (int)(32*hpp), 32), new Color(new Vector4(1, 0, 0, 0.75f)), rotate, new Vector2(16, 16), 1.25f, SpriteEffects.None, 1);

                    // The solid layer uses the real HP. For player 1 the source rectangle is
                    // shifted by 32*(1-hpp), so that side keeps the right part of the heart.
                    hpp = hp - a;
                    if (hpp > 1) hpp = 1;
                    if (hpp > 0)
                        sprite.Draw(spritesTex, new Vector2(x, 66), new Rectangle(i==0?(a2*32):(a2*32)+(int)(32*(1-hpp)), 192, (int)(32*hpp), 32), new Color(new Vector4(0.9f, 0, 0, 1)), rotate, new Vector2(16, 16), 1.25f, SpriteEffects.None, 1);
                }
            }
            
            //Draw the multipliers
            if (map.ScoreMultiplier > 1f)
                sprite.Draw(spritesTex, new Vector2(1168, 85), new Rectangle(384, 128, 64, 64), new Color(new Vector4(0.0f, 0.8f, 1.0f, 0.8f)), Game1.MultiplierTimer / 5f, new Vector2(32, 32), Game1.MultiplierTimer / 5f, SpriteEffects.None, 1);

            // The "X" label and multiplier text are drawn every frame, while the spinning badge
            // above appears only when the multiplier is above 1.
            alphabetDraw.Draw("X", new Vector2(1167, 66), Color.White, Justification.Left, 0.66f);
            alphabetDraw.Draw(map.ScoreMultiplierString, new Vector2(1197, 66), Color.White, Justification.Left, 0.66f);

            //draw per item icons.
            sprite.Draw(spritesTex, new Vector2(610, 82), new Rectangle(320, 192, 64, 64), Color.White, 0, new Vector2(32, 32), 1, SpriteEffects.None, 1);
            sprite.Draw(spritesTex, new Vector2(330, 82), new Rectangle(384, 192, 64, 64), Color.White, 0, new Vector2(32, 32), 1, SpriteEffects.None, 1);
            sprite.Draw(spritesTex, new Vector2(930, 82), new Rectangle(448, 192, 64, 64), Color.White, 0, new Vector2(32, 32), 1, SpriteEffects.None, 1);

            alphabetDraw.Draw(Game1.LevelTimeString, new Vector2(690, 66), Color.White, Justification.Left, 0.66f);
            // The map name shows only while level time is under 3. Its x start is pulled left by
            // 18.15 per character from 640 so the text sits near the centre.
            if (Game1.LevelTime < 3f)
            {
                //Map label
                alphabetDraw.Draw(map.Name, new Vector2(640 - map.Name.Length * 18.15f, 266), Color.White, Justification.Left, 0.66f,true);
           }

            // The power text always comes from the first character, even with two players.
            alphabetDraw.Draw(Game1.Characters[0].GuffPowerString, new Vector2(410, 66), Color.White, Justification.Left, 0.66f);

            //Draw item count
            alphabetDraw.Draw(FlowersLeftString, new Vector2(1010, 66), Color.White, Justification.Left, 0.66f);

            //screen fade
            float TransVal = map.GetTransVal();
            // The map's transition value is used as the alpha of a full-screen black rectangle.
            // Nothing is drawn when it is 0.
            if (TransVal > 0)
            {
                sprite.Draw(nullTex, new Rectangle(0, 0, (int)Game1.ScreenSize.X, (int)Game1.ScreenSize.Y), new Color(new Vector4(0, 0, 0, TransVal)));
            }
            sprite.End();
        }
    }
}
