/*
 * Runs a map's command script, one DoScript call per frame; its commands change map settings,
 * spawn characters and items, set exits and place the arriving player. Each call either counts
 * down a pending wait or executes lines in order until a Wait or Stop command, or the end of the
 * 128 line slots, ends the pass. Jumps target Tag lines: GotoTag moves the cursor onto a matching
 * tag and execution carries on from the line after it. Flags local to this script, along with the
 * map's global flags, hold the conditions the If commands test. In each line sParam[0] holds the
 * command word and sParam[1] onward hold its arguments.
 */
using System;
using PririRex.CharClasses;
using TextLib;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace PririRex.MapClasses
{
    public class MapScript
    {
        Map map;
        public MapScriptLine[] Lines;
        /// <summary>
        /// Index of the line most recently executed. DoScript advances it before reading, so slot 0
        /// is never executed and a fresh script begins at slot 1.
        /// </summary>
        int curLine = 0;
        /// <summary>
        /// Time left before execution resumes, counted down by Game1.FrameTime on each call.
        /// </summary>
        float waiting = 0f;
        public bool IsReading = false;
        /// <summary>
        /// Per-script flags used by SetFlag, IfTrueGoto and IfFalseGoto; the Global variants and
        /// level completion use map.GlobalFlags instead.
        /// </summary>
        public MapFlags Flags;

        public MapScript(Map map)
        {
            this.map = map;
            Flags = new MapFlags(32);

            // Fixed capacity of 128 lines; null slots are skipped both when executing and when
            // searching for tags.
            Lines = new MapScriptLine[128];
        }

        public void DoScript(Character[] c)
        {
            if (waiting > 0)
            {
                // The call that finishes a wait only clamps it to zero, so the next line runs on
                // the following call, not in this one.
                waiting -= Game1.FrameTime;

                if (waiting < 0) waiting = 0f;
            }
            else
            {
                // Keeps executing lines until a Wait or Stop sets done; running past the last of
                // the 128 slots ends the script as a Stop does.
                bool done = false;
                while(done == false)
                {
                    // Advancing first means the line the cursor rests on, such as the last Wait or
                    // a tag reached through GotoTag, is not run again.
                    curLine++;
                    if (curLine >= Lines.Length)
                    {
                        IsReading = false;
                        break;
                    }

                    // Empty slots are passed over without ending the pass.
                    if (Lines[curLine] != null)
                    {
                        switch (Lines[curLine].Command)
                        {
                            case MapComands.Fog:
                                map.Fog = true;
                                // Each weather command enables its own effect but writes the
                                // single shared ParticleLevel, so a later weather line replaces
                                // the level set by an earlier one.
                                map.ParticleLevel = Lines[curLine].fParam;
                                break;

                            case MapComands.Mote:
                                map.Mote = true;
                                map.ParticleLevel = Lines[curLine].fParam;

                                // The four extra float parameters fill moteRGBA in order, from
                                // index 0 to index 3.
                                map.moteRGBA[0] = Lines[curLine].fParam2;
                                map.moteRGBA[1] = Lines[curLine].fParam3;
                                map.moteRGBA[2] = Lines[curLine].fParam4;
                                map.moteRGBA[3] = Lines[curLine].fParam5;

                                break;

                            case MapComands.Leaf:
                                map.SmallLeaf = true;
                                map.ParticleLevel = Lines[curLine].fParam;
                                break;

                            case MapComands.Snow:
                                map.Snow = true;
                                map.ParticleLevel = Lines[curLine].fParam;
                                break;

                            case MapComands.Monster:
                                // Takes the first free character slot; if every slot is full, no
                                // monster is created and nothing reports it.
                                for (int i = 0; i < c.Length; i++)
                                {
                                    if (c[i] == null)
                                    {
                                        // sParam[1] names the monster type, which
                                        // GetMonsterFromString turns into a charDefs index; an
                                        // unknown name gets the gnome definition.
                                        c[i] = new Character(Lines[curLine].vParam, Game1.charDefs[(GetMonsterFromString(Lines[curLine].sParam[1]))], i, 1);

                                        c[i].map = Game1.map;
                                        c[i].dropItem = Lines[curLine].bParam;

                                        // The optional fields are applied only when the line has
                                        // enough tokens: more than five for a name, more than six
                                        // for LedgeSticky and more than seven for the drop item
                                        // reference.
                                        if (Lines[curLine].sParam.Length > 5)
                                        {
                                            c[i].Name = Lines[curLine].sParam[5];
                                        }

                                        if (Lines[curLine].sParam.Length > 6)
                                        {
                                            c[i].LedgeSticky = Lines[curLine].bParam2;
                                        }

                                        if (Lines[curLine].sParam.Length > 7)
                                        {
                                            c[i].dropItemRef = Lines[curLine].iParam2;
                                        }

                                        // Leaving the loop after one placement means each line
                                        // creates at most one character.
                                        break;
                                    }
                                }
                                break;

                            case MapComands.AddLenny:
                                for (int i = 0; i < c.Length; i++)
                                {
                                    if (c[i] == null)
                                    {
                                        // Same slot search and optional fields as Monster, but
                                        // with a fixed definition from charDefs in place of a name
                                        // lookup, and 0 in place of 1 as the last constructor
                                        // argument.
                                        c[i] = new Character(Lines[curLine].vParam, Game1.charDefs[8], i, 0);

                                        c[i].map = Game1.map;
                                        c[i].dropItem = Lines[curLine].bParam;

                                        if (Lines[curLine].sParam.Length > 5)
                                        {
                                            c[i].Name = Lines[curLine].sParam[5];
                                        }

                                        if (Lines[curLine].sParam.Length > 6)
                                        {
                                            c[i].LedgeSticky = Lines[curLine].bParam2;
                                        }

                                        
                                        if (Lines[curLine].sParam.Length > 7)
                                        {
                                            c[i].dropItemRef = Lines[curLine].iParam2;
                                        }

                                        break;
                                    }
                                }
                                break;

                            case MapComands.MakeBucket:
                                // Replaces any bucket made earlier, so later AddBucket and
                                // IfNotBucketGoto lines act on the newest one; a MakeBucket line
                                // must run before either of them.
                                map.Bucket = new Bucket(Lines[curLine].iParam);
                                break;

                            case MapComands.AddBucket:
                                // The monster name in sParam[1] is stored as its type index rather
                                // than as text; unknown names become the gnome index.
                                map.Bucket.AddItem(Lines[curLine].vParam,
                                    GetMonsterFromString(Lines[curLine].sParam[1]), Lines[curLine].bParam);
                                break;

                            case MapComands.IfNotBucketGoto:
                                // The jump happens when the bucket reports itself empty, with
                                // sParam[1] as the target tag.
                                if (map.Bucket.IsEmpty == true)
                                    GotoTag(Lines[curLine].sParam[1]);
                                break;

                            case MapComands.Wait:
                                // iParam is in hundredths: a value of 150 sets a wait of 1.5, and
                                // done ends this pass so that nothing more runs until the wait has
                                // counted down.
                                waiting = Lines[curLine].iParam / 100f;
                                done = true;
                                break;

                            case MapComands.SetFlag:
                                Flags.SetFlag(Lines[curLine].sParam[1]);
                                break;

                            case MapComands.IfTrueGoto:
                                // Because GotoTag leaves the cursor on the tag and the loop
                                // advances before reading, execution continues in this same pass
                                // with the line after the tag.
                                if (Flags.GetFlag(Lines[curLine].sParam[1]))
                                    GotoTag(Lines[curLine].sParam[2]);
                                break;

                            case MapComands.IfFalseGoto:
                                if (Flags.GetFlag(Lines[curLine].sParam[1]) == false)
                                    GotoTag(Lines[curLine].sParam[2]);
                                break;

                            case MapComands.SetGlobalFlag:
                                map.GlobalFlags.SetFlag(Lines[curLine].sParam[1]);
                                break;

                            case MapComands.LevelComplete:
                                // Marks the level complete by setting a global flag named after
                                // map.Path; IsComplete below tests the same flag.
                                map.GlobalFlags.SetFlag(map.Path);
                                break;

                            case MapComands.TheMusic:
                                // An unknown music name falls back to GuffArea1 rather than
                                // keeping the previous track.
                                switch (Lines[curLine].sParam[1]) //[0] == COMMAND, [1] == VARIABLE
                                {
                                    case "guffmenu":
                                        Game1.TheCurrentMusic = "GuffMenu";
                                        break;
                                    case "guffarea1":
                                        Game1.TheCurrentMusic = "GuffArea1";
                                        break;
                                    case "guffarea2":
                                        Game1.TheCurrentMusic = "GuffArea2";
                                        break;
                                    case "guffarea3":
                                        Game1.TheCurrentMusic = "GuffArea3";
                                        break;
                                    case "guffarea4":
                                        Game1.TheCurrentMusic = "GuffArea4";
                                        break;
                                    default:
                                        Game1.TheCurrentMusic = "GuffArea1";
                                        break;
                                }
                                Game1.TheMusic = Game1.TheCurrentMusic;
                                break;

                            case MapComands.IsComplete:
                                if (map.GlobalFlags.GetFlag(map.Path))
                                    GotoTag(Lines[curLine].sParam[1]);
                                break;

                            case MapComands.CheckPoint:
                                // The game's save status is updated only while character 0 still
                                // has HP above zero.
                                if (Game1.Characters[0].HP > 0)
                                    Game1.UpdateGameSaveStatus();
                                break;

                            case MapComands.IfGlobalTrueGoto:
                                if (map.GlobalFlags.GetFlag(Lines[curLine].sParam[1]))
                                    GotoTag(Lines[curLine].sParam[2]);
                                break;

                            case MapComands.IfGlobalFalseGoto:
                                if (map.GlobalFlags.GetFlag(Lines[curLine].sParam[1]) == false)
                                    GotoTag(Lines[curLine].sParam[2]);
                                break;

                            case MapComands.Stop:
                                // Ends the pass now; with IsReading false, the script counts as
                                // finished.
                                IsReading = false;
                                done = true;
                                break;

                            case MapComands.Tag:
                                // Reaching a tag does nothing; tags only serve as targets for
                                // GotoTag.
                                break;

                            case MapComands.SetWaterLevel:
                                map.Water = Lines[curLine].fParam;
                                break;

                            case MapComands.SetGlowLevel:
                                Game1.Glow = Lines[curLine].fParam;
                                break;

                            case MapComands.SetFilterType:
                                map.FliterType = Lines[curLine].sParam[1];
                                break;

                            case MapComands.SetLeftExit:
                                map.TransitionDestination[(int)TransitionDirection.Left] = Lines[curLine].sParam[1];
                                // The direction flag is optional and read only when the line has
                                // more than two tokens.
                                if (Lines[curLine].sParam.Length > 2)
                                {
                                    map.leftDownToUp = Lines[curLine].bParam;
                                }
                                break;

                            case MapComands.SetRightExit:
                                map.TransitionDestination[(int)TransitionDirection.Right] = Lines[curLine].sParam[1];
                                if (Lines[curLine].sParam.Length > 2)
                                {
                                    map.RightDownToUp = Lines[curLine].bParam;
                                }
                                break;

                            case MapComands.SetDownExit:
                                map.TransitionDestination[(int)TransitionDirection.Down] = Lines[curLine].sParam[1];
                                map.SetDownYAndLetfX = Lines[curLine].vParam;
                                map.SetDownRightX = Lines[curLine].fParam;
                                break;

                            case MapComands.SetUpLeftExit:
                                map.TransitionDestination[(int)TransitionDirection.UpLeft] = Lines[curLine].sParam[1];
                                map.SetUpLeftVector = Lines[curLine].vParam;

                                // For the upward exits the flag is read only when the line has
                                // more than four tokens.
                                if (Lines[curLine].sParam.Length > 4)
                                {
                                    map.leftUpToDown = Lines[curLine].bParam;
                                }
                                break;

                            case MapComands.SetUpRightExit:
                                map.TransitionDestination[(int)TransitionDirection.UpRight] = Lines[curLine].sParam[1];
                                map.SetUpRightVector = Lines[curLine].vParam;

                                if (Lines[curLine].sParam.Length > 4)
                                {
                                    map.RightUpToDown = Lines[curLine].bParam;
                                }
                                break;

                            case MapComands.SetDownMinimum:
                                map.exitDownMinimum = Lines[curLine].fParam;
                                break;

                            case MapComands.AddViewable:
                                Game1.iManager.AddItem(new PririRex.ItemClasses.Viewable(map, Lines[curLine].vParam, Lines[curLine].bParam, Lines[curLine].iParam, Lines[curLine].vParam2));
                                break;

                            case MapComands.AddInfoViewable:
                                Game1.iManager.AddItem(new PririRex.ItemClasses.InfoScroll(map, Lines[curLine].vParam, Lines[curLine].bParam, Lines[curLine].iParam, Lines[curLine].vParam2));
                                break;

                            case MapComands.AddItem:
                                // An unknown item name still adds a skull pile at the given
                                // position.
                                switch (Lines[curLine].sParam[1])
                                {
                                    case "skullpile":
                                        Game1.iManager.AddItem(new PririRex.ItemClasses.SkullPile(map, Lines[curLine].vParam));
                                        break;
                                    case "door":
                                        Game1.iManager.AddItem(new PririRex.ItemClasses.Door(map, Lines[curLine].vParam, Lines[curLine].iParam));
                                        break;
                                    case "smashblock":
                                        Game1.iManager.AddItem(new PririRex.ItemClasses.SmashBlock(map, Lines[curLine].vParam, Lines[curLine].iParam));
                                        break;
                                    case "trolley":
                                        Game1.iManager.AddItem(new PririRex.ItemClasses.Trolley(map, Lines[curLine].vParam, Lines[curLine].iParam));
                                        break;
                                    case "key":
                                        Game1.iManager.AddItem(new PririRex.ItemClasses.Key(map, Lines[curLine].vParam));
                                        break;
                                    case "mine":
                                        Game1.iManager.AddItem(new PririRex.ItemClasses.Mine(map, Lines[curLine].vParam));
                                        break;
                                    case "hoppermine":
                                        Game1.iManager.AddItem(new PririRex.ItemClasses.HopperMine(map, Lines[curLine].vParam));
                                        break;
                                    case "floater":
                                        Game1.iManager.AddItem(new PririRex.ItemClasses.Floater(map, Lines[curLine].vParam));
                                        break;
                                    case "liftpad":
                                        Game1.iManager.AddItem(new PririRex.ItemClasses.LiftPad(map, Lines[curLine].vParam));
                                        break;
                                    case "flower":
                                        Game1.iManager.AddItem(new PririRex.ItemClasses.Flower(map, Lines[curLine].vParam, Lines[curLine].iParam));
                                        // Each of the four flower kinds adds one to
                                        // map.ThingsToDestroy; the other items leave that count
                                        // alone.
                                        map.ThingsToDestroy += 1;
                                        break;
                                    case "gemplant":
                                        Game1.iManager.AddItem(new PririRex.ItemClasses.GemPlant(map, Lines[curLine].vParam, Lines[curLine].iParam));
                                        break;
                                    case "fanflower":
                                        Game1.iManager.AddItem(new PririRex.ItemClasses.FanFlower(map, Lines[curLine].vParam, Lines[curLine].bParam));
                                        map.ThingsToDestroy += 1;
                                        break;
                                    case "updownfanflower":
                                        Game1.iManager.AddItem(new PririRex.ItemClasses.UpDownFanFlower(map, Lines[curLine].vParam, Lines[curLine].bParam));
                                        map.ThingsToDestroy += 1;
                                        break;
                                    case "shootflower":
                                        Game1.iManager.AddItem(new PririRex.ItemClasses.ShootFlower(map, Lines[curLine].vParam, Lines[curLine].iParam, Lines[curLine].bParam));
                                        map.ThingsToDestroy += 1;
                                        break;
                                    case "splodepod":
                                        Game1.iManager.AddItem(new PririRex.ItemClasses.SplodePod(map, Lines[curLine].vParam));
                                        break;
                                    case "trapplant":
                                        Game1.iManager.AddItem(new PririRex.ItemClasses.TrapPlant(map, Lines[curLine].vParam));
                                        break;
                                    case "piercer":
                                        Game1.iManager.AddItem(new PririRex.ItemClasses.Piercer(map, Lines[curLine].vParam));
                                        break;
                                    case "reminder":
                                        Game1.iManager.AddItem(new PririRex.ItemClasses.Reminder(map, Lines[curLine].vParam, Lines[curLine].iParam));
                                        break;
                                    default:
                                        Game1.iManager.AddItem(new PririRex.ItemClasses.SkullPile(map, Lines[curLine].vParam));
                                        break;
                                }
                                break;

                            case MapComands.AddCacheItem:
                                // Every name, known or not, caches a skull pile at Vector2.Zero;
                                // SpawnCacheItem gives it a real position later.
                                switch (Lines[curLine].sParam[1])
                                {
                                    case "skullpile":
                                        Game1.iManager.AddCacheItem(new PririRex.ItemClasses.SkullPile(map, Vector2.Zero));
                                        break;
                                    default:
                                        Game1.iManager.AddCacheItem(new PririRex.ItemClasses.SkullPile(map, Vector2.Zero));
                                        break;
                                }
                                break;

                            case MapComands.AddRandomDrops:
                                Game1.iManager.AddRandomCacheItems(Lines[curLine].iParam);
                                break;

                            case MapComands.SetParTime:
                                map.ParTime = Lines[curLine].iParam;
                                break;

                            case MapComands.SetName:
                                map.Name = FixScriptText(Lines[curLine].sParam[1]);

                                // Builds the high score table first if its first entry is missing,
                                // so that the write below finds a table in place.
                                if (Game1.HighscoreTable[0] == null)
                                    Game1.GenerateHighscoreTable(true);

                                // Only a level index below NumberOfLevels receives the name; an
                                // index out of range resets CurrentLevel to 0 and leaves the table
                                // unchanged.
                                if (Game1.CurrentLevel < Game1.NumberOfLevels)
                                {
                                    Game1.HighscoreTable[Game1.CurrentLevel].LevelName = map.Name;
                                }
                                else
                                {
                                    Game1.CurrentLevel = 0;
                                }
                                break;

                            case MapComands.SpawnCacheItem:
                                // iParam indexes the item cache; if that slot is empty, the line
                                // does nothing.
                                if (Game1.iManager.ItemCache[Lines[curLine].iParam] != null)
                                {
                                    Game1.iManager.ItemCache[Lines[curLine].iParam].MapLocation = Lines[curLine].vParam;
                                    Game1.iManager.ItemCache[Lines[curLine].iParam].spawnCacheItem();
                                }
                                break;

                            case MapComands.ActivateItem:
                                Game1.iManager.ActivateItem(Game1.iManager.ItemsArrayContains(Lines[curLine].sParam[1]), Lines[curLine].iParam);
                                break;

                            case MapComands.AddPlatform:
                                // Both branches build the same Platform from path iParam, ledge
                                // iParam2, speed fParam and user control bParam. The Platform
                                // constructor replaces the Vector2.Zero location with the path's
                                // first node.
                                switch (Lines[curLine].sParam[1])
                                {
                                    case "platform":
                                        Game1.iManager.AddPlatform(new PririRex.ItemClasses.Platform
                                            (map, Vector2.Zero, Lines[curLine].iParam, Lines[curLine].iParam2, Lines[curLine].fParam, Lines[curLine].bParam));
                                        break;
                                    default:
                                        Game1.iManager.AddPlatform(new PririRex.ItemClasses.Platform
                                            (map, Vector2.Zero, Lines[curLine].iParam, Lines[curLine].iParam2, Lines[curLine].fParam, Lines[curLine].bParam));
                                        break;
                                }
                                break;

                            case MapComands.SetBackground:
                                // The loop does not stop at a match, so if two textures share the
                                // name the later one is chosen; with no match the current
                                // background stays.
                                foreach (BackgroundTex tex in map.BackgroundTexInfo)
                                {
                                    if (tex.Name == Lines[curLine].sParam[1])
                                        map.CurrentBackTexture = tex.Index;
                                }
                                break;

                            case MapComands.SetLeftEntrance:
                                // Entrance lines act only when map.TransDir holds the matching
                                // value, Right for this left entrance. Resetting it to None
                                // afterwards stops any later entrance line from placing the player
                                // a second time.
                                if (map.TransDir == TransitionDirection.Right)
                                {
                                    c[0].Location = Lines[curLine].vParam;
                                    c[0].Face = CharDir.Right;
                                    c[0].SetAnim("fly");
                                    c[0].State = CharState.Air;
                                    // Character 0 starts airborne in its fly animation, moving
                                    // right at 200 units with no vertical speed.
                                    c[0].Trajectory = new Vector2(200f, 00f);
                                    map.TransDir = TransitionDirection.None;
                                }

                                break;

                            case MapComands.SetRightEntrance:
                                if (map.TransDir == TransitionDirection.Left)
                                {
                                    c[0].Location = Lines[curLine].vParam;
                                    c[0].Face = CharDir.Left;
                                    c[0].SetAnim("fly");
                                    c[0].State = CharState.Air;
                                    c[0].Trajectory = new Vector2(-200f, 00f);
                                    map.TransDir = TransitionDirection.None;
                                }
                                break;

                            case MapComands.SetIntroEntrance:
                                if (map.TransDir == TransitionDirection.Intro)
                                {
                                    c[0].Location = Lines[curLine].vParam;
                                    c[0].Face = CharDir.Right;
                                    c[0].SetAnim("fly");
                                    c[0].State = CharState.Air;
                                    // The intro entrance places the player with no starting
                                    // velocity at all.
                                    c[0].Trajectory = new Vector2(00f, 00f);
                                    map.TransDir = TransitionDirection.None;
                                }
                                break;

                            case MapComands.SetDownEntrance:
                                if (map.TransDir == TransitionDirection.Down)
                                {
                                    c[0].Location = Lines[curLine].vParam;
                                    c[0].Face = CharDir.Right;
                                    c[0].SetAnim("fly");
                                    c[0].State = CharState.Air;
                                    // This is the only entrance that gives vertical speed, 200
                                    // units along Y with no horizontal part.
                                    c[0].Trajectory = new Vector2(00f, 200f);
                                    map.TransDir = TransitionDirection.None;
                                }
                                break;

                            case MapComands.SetUpLeftEntrance:
                                // The up-left entrance answers an UpRight transition and the
                                // up-right entrance an UpLeft one, mirroring the left and right
                                // pair above.
                                if (map.TransDir == TransitionDirection.UpRight)
                                {
                                    c[0].Location = Lines[curLine].vParam;
                                    c[0].Face = CharDir.Right;
                                    c[0].SetAnim("fly");
                                    c[0].State = CharState.Air;
                                    c[0].Trajectory = new Vector2(200f, 00f);
                                    map.TransDir = TransitionDirection.None;
                                }
                                break;

                            case MapComands.SetUpRightEntrance:
                                if (map.TransDir == TransitionDirection.UpLeft)
                                {
                                    c[0].Location = Lines[curLine].vParam;
                                    c[0].Face = CharDir.Left;
                                    c[0].SetAnim("fly");
                                    c[0].State = CharState.Air;
                                    c[0].Trajectory = new Vector2(-200f, 00f);
                                    map.TransDir = TransitionDirection.None;
                                }
                                break;
                        }
                    }
                }
            }            
        }

        public bool GotoTag(string tag)
        {
            // Searches from slot 0 and takes the first Tag whose argument matches exactly, so a
            // duplicated tag always resolves to its earliest copy.
            for (int i = 0; i < Lines.Length; i++)
            {
                if (Lines[i] != null)
                {
                    if (Lines[i].Command == MapComands.Tag)
                    {
                        if (Lines[i].sParam[1] == tag)
                        {
                            curLine = i;
                            return true;
                        }
                    }
                }
            }
            // With no match curLine is left alone, so execution simply continues after the If
            // line; DoScript ignores this return value.
            return false;
        }

        public static int GetMonsterFromString(string m)
        {
            // Matching is exact and case-sensitive, so any other spelling, including a capitalised
            // form of a known name, maps to the gnome.
            switch (m)
            {
                case "gnome":
                    return (int)Monsters.Gnome;
                case "fairy":
                    return (int)Monsters.Fairy;
                case "gnomefork":
                    return (int)Monsters.GnomeFork;
                case "gnomespade":
                    return (int)Monsters.GnomeSpade;
                case "spidron":
                    return (int)Monsters.Spidron;
                case "faun":
                    return (int)Monsters.Faun;
                default:
                    return (int)Monsters.Gnome;
            }
        }

        private string FixScriptText(string textToFix)
        {
            char[] fixing = textToFix.ToCharArray();

            for (int i = 0; i < fixing.Length; i++)
            {
                // Each underscore becomes a space, so an argument written as Deep_Cave is stored
                // as the name Deep Cave.
                if (fixing[i] == '_')
                    fixing[i] = ' ';
            }

            return new string(fixing);
        }
    }
}
